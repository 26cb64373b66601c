/*
 * Pushes a 2D physics body sideways with the A and D keys and makes it jump with Space, reading
 * input every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Rigidbody2D))]
public class CharacterController2D : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve accelerationSpeedDependence;
    [SerializeField]
    private float speed = 1;
    [SerializeField]
    private float speedJump = 10;
    [SerializeField]
    private float maxSpeed = 50;
    private Rigidbody2D _rigidBody;

    private void Awake()
    {
        _rigidBody = GetComponent<Rigidbody2D>();  
    }

    private void Update()
    {
        Excute();
    }

    private void FixedUpdate() 
    {  
    }

    private void Excute()
    {
        // Ratio of horizontal speed to maxSpeed: a velocity.x of -25 with a maxSpeed of 50 gives
        // 0.5. The ratio goes above 1 when the body moves faster than maxSpeed.
        float coeffCurrentSpeed = new Vector2(_rigidBody.velocity.x, 0).magnitude / maxSpeed;
        float coeffAcceleration = accelerationSpeedDependence.Evaluate(coeffCurrentSpeed);
        // Scales the force by frame length relative to the physics step, so at a deltaTime of 0.01
        // and a fixedDeltaTime of 0.02 each frame pushes half as hard.
        float currentAccelerationSpeed = coeffAcceleration * speed * Time.deltaTime / Time.fixedDeltaTime;
        
        if (Input.GetKey(KeyCode.D))
        {
            _rigidBody.AddForce(new Vector3(currentAccelerationSpeed,0, 0));
            transform.rotation= Quaternion.Euler(0, 0, 0);
        }

        if (Input.GetKey(KeyCode.A))
        {
            _rigidBody.AddForce(new Vector3(-currentAccelerationSpeed, 0, 0));
            // A 180-degree turn about y mirrors the body to face left. Holding both keys cancels
            // the forces and leaves the body facing left.
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        if (Input.GetKeyDown(KeyCode.Space))
            _rigidBody.AddForce(new Vector3(0, speedJump, 0), ForceMode2D.Impulse);
    }
}
