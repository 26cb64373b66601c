using UnityEngine;

public class Flask_boss_6 : MonoBehaviour
{
    /// <summary>
    /// Only carries data; this class never reads isLeft.
    /// </summary>
    public bool isLeft;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
