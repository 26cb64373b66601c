/*
 * Shows stars as Toggles and plays a clip from the required AudioSource each time a star turns on
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class UIStartsResultBattle : MonoBehaviour
{

    [SerializeField]
    private AudioClip clipAddStar;

    [SerializeField]
    private Toggle[] stars;

    private AudioSource _audioSource;

    protected void Awake()
    {
        this._audioSource = GetComponent<AudioSource>();
        // Cleared in Awake, before OnEnable adds the listeners, so the reset plays no sound.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].isOn = false;
        }
    }

    protected void OnEnable()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].onValueChanged.AddListener(OnChangeStarValue);
        }
    }

    protected void OnDisable()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].onValueChanged.RemoveListener(OnChangeStarValue);
        }
    }


    /// <summary>
    /// Turns on the first count stars, clamped to the array. It never turns stars off, and a Toggle
    /// already on raises no change, so each star sounds once. Example: count 5 with three stars
    /// lights all three.
    /// </summary>
    public void SetCountStartActive(int count)
    {
        int capacity = Mathf.Clamp(count, 0, stars.Length);
        for (int i = 0; i < capacity; i++)
        {
            stars[i].isOn = true;
        }
    }

    private void OnChangeStarValue(bool newVal)
    {

        if (newVal)
        {
            _audioSource.clip = this.clipAddStar;
            _audioSource.Play();
        }
    }
}
