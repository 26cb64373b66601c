/*
 * Raises OnUpForce when the rigidbody's speed crosses maxSpeed from below while the audio source
 * is silent.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class SoundFromForce : MonoBehaviour
{
    [SerializeField]
    UnityEvent OnUpForce;

    [SerializeField]
    float maxSpeed = 10;

    Rigidbody _rigidBody;
    AudioSource _audioSource;

    /// <summary>
    /// Starts at -1, so a body already at or above maxSpeed triggers on the first frame.
    /// </summary>
    float previeVelocity = -1;
    void Awake()
    {
        _rigidBody = GetComponent<Rigidbody>();
        _audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {

    }
    void Update()
    {
        float speedMaganitude = _rigidBody.velocity.magnitude;
        // Example with maxSpeed 10: going from 9 to 11 fires, 11 to 12 does not; it fires again
        // only after the speed drops below 10.
        if (_rigidBody.velocity.magnitude >= maxSpeed && previeVelocity < maxSpeed && !_audioSource.isPlaying)
        {
            OnUpForce.Invoke();
        }
        previeVelocity = speedMaganitude;
    }
}
