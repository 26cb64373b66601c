/*
 * Moves a gnome with inventory in continuous vertical bounces. Each frame gravity lowers a
 * vertical speed, a downward raycast against maskGround detects contact, and contact resets the
 * speed to a fixed impulse. Impulse and gravity are derived from a target height and jump time.
 * The jump is low by default and after leaving the output location, and high after reaching the
 * input location. Update computes the speed and LateUpdate applies it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GnomeJumper:GnomeWithInventory  {
    #region Inspector fields
    [Header("Низкий прыжок")]
    [SerializeField]
    private float minHeight = 1f;
    [SerializeField]
    private float minTimeOfJump = 0.5f;
    [Header("Высокий прыжок")]
    [SerializeField]
    private float maxHeight = 5f;
    [SerializeField]
    private float maxTimeOfJump = 1f;

    [Header("Технические настройки")]
    [SerializeField]
    private LayerMask maskGround;
    [SerializeField]
    private float distanceTouchGround = 0.1f;
    #endregion
    #region Variables
    /// <summary>
    /// Overwritten in Start; 10 and 1 hold only until then.
    /// </summary>
    private float velocityImpulse = 10f;
    private float gravity = 1f;
    private float currentVelocity_Y;

    [SerializeField]
    private UnityEvent OnHitGroundEvent;
    private bool previousIsTouchGround;
    #endregion
    #region Properties
    #endregion
    #region Events
    #endregion
    #region Variables
    #endregion
    #region Multiton
    #endregion
    #region Unity API
    protected override void Start()
    {
        base.Start();

        // Half the jump time is the rise. With minTimeOfJump 0.5 and minHeight 1, velocityImpulse
        // = 2·1/0.25 = 8 and gravity = 8/0.25 = 32, so the peak is 8²/(2·32) = 1 unit after 0.25
        // s.
        velocityImpulse = CalculateStartVelosityByTime_Distance(minTimeOfJump / 2, minHeight);
        gravity = CalculateAccelerationMiddle(velocityImpulse, minTimeOfJump / 2);
    }

    // Update is called once per frame
    void Update()
    {
        currentVelocity_Y -= gravity * Time.deltaTime;
        // Casting down from 100 units above finds the ground even when the gnome has sunk slightly
        // below it; Ray normalizes the direction, and the cast reaches 500 units.
        Ray ray = new Ray(transform.position + Vector3.up * 100, Vector3.down * 500);
        RaycastHit hit = new RaycastHit();
        bool findHit = false;
        if (Physics.Raycast(ray, out hit, 500, maskGround))
        {
            // Grounded when the gnome is at or below distanceTouchGround above the hit point.
            findHit = transform.position.y <= distanceTouchGround + hit.point.y;
        }
        if (findHit)
        {
            // Contact immediately relaunches the gnome at full impulse. OnHitGroundEvent fires
            // only on the first grounded frame, not while contact lasts.
            currentVelocity_Y = velocityImpulse;
            if (!previousIsTouchGround)
            {
                OnHitGroundEvent.Invoke();
            }
        }

        previousIsTouchGround = findHit;
    }
    void LateUpdate()
    {
        transform.position += new Vector3(0, currentVelocity_Y * Time.deltaTime, 0);
    }
    #endregion
    #region Methods
    #region Extends
    protected override void OnCompleteMoveToInputLocation()
    {
        base.OnCompleteMoveToInputLocation();
        // With maxTimeOfJump 1 and maxHeight 5, velocity is 2·5/0.5 = 20, gravity is 20/0.5 = 40,
        // and the peak is 400/80 = 5.
        velocityImpulse = CalculateStartVelosityByTime_Distance(maxTimeOfJump / 2, maxHeight);
        gravity = CalculateAccelerationMiddle(velocityImpulse, maxTimeOfJump / 2);
    }
    protected override void OnCompleteMoveToOutputLocation()
    {
        base.OnCompleteMoveToOutputLocation();
        velocityImpulse = CalculateStartVelosityByTime_Distance(minTimeOfJump / 2, minHeight);
        gravity = CalculateAccelerationMiddle(velocityImpulse, minTimeOfJump / 2);
    }


    /// <summary>
    /// Editor aid: draws the probe ray from 50 units above, the ground hit in red and the contact
    /// threshold in yellow.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position + new Vector3(0, 50, 0), 1);
        Gizmos.color = Color.blue;
        Ray ray = new Ray(transform.position + new Vector3(0, 50, 0), new Vector3(0, -100, 0));
        Gizmos.DrawLine(ray.GetPoint(0), ray.GetPoint(100));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, maskGround))
        {

            Gizmos.color = Color.red;
            Gizmos.DrawSphere(hit.point, 1);
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(hit.point + new Vector3(0, distanceTouchGround, 0), 1);
        }
    }
    #endregion

    float GetStartVelocityByMaxHeight(float maxHeiht)
    {
        return Mathf.Sqrt(maxHeiht * (2 * gravity));
    }


    /// <summary>
    /// Under constant deceleration to zero, average speed is distance/time and the start speed is
    /// twice that.
    /// </summary>
    public static float CalculateStartVelosityByTime_Distance(float time, float distance)
    {
        float middleVelocity = distance / time;
        return middleVelocity * 2;
    } // Конец метода 

    /// <summary>
    /// The deceleration that brings velocity to zero in exactly time.
    /// </summary>
    public static float CalculateAccelerationMiddle(float velocity, float time)
    {

        return velocity / time;
    } // Конец метода
    #endregion
}
