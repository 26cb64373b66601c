/*
 * Plays the audio source while the path has at least two points and stops it otherwise, acting
 * only when the point count changes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundElectro : MonoBehaviour {

    public MonoBehaviour sourcePath;
    I_Path path;

    [SerializeField]
    AudioSource audioSource;
    /// <summary>
    /// Starts at -1, so the first Update always applies the state.
    /// </summary>
    int previewCountPoints = -1;
	
    void Awake()
    {
        // sourcePath must implement I_Path; otherwise path is null.
        path = sourcePath as I_Path;
    }
	void Update () 
    {
        if(path.PointsPath.Length != previewCountPoints)
        {
            if(path.PointsPath.Length >= 2)
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }
            previewCountPoints = path.PointsPath.Length;
        }
	}
}
