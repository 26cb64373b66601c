using UnityEngine;
using UnityEngine.UI;

public class UIProgressLocation : MonoBehaviour
{

    /// <summary>
    /// Filled every frame; the Image clamps fillAmount to the range 0 to 1.
    /// </summary>
    [SerializeField] Image progressBar;


    // Update is called once per frame
    void Update()
    {
        // постоянное изменение прогресса сцены
        progressBar.fillAmount = GameDataManager.ProgressLocation;
    }
}
