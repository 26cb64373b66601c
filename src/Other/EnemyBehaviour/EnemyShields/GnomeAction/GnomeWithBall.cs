/*
 * Carries a gnome that flies in holding balls, in addition to the cart behaviour inherited from
 * GnomeWithCart. It starts high above the ground and ignores impacts while it holds the balls. On
 * reaching its target, or when OnDeathBalls is called, it releases or loses them. ToFlyGnome then
 * re-enables impacts, applies a fly effect and turns off ground magnetism.
 */
using UnityEngine;

public class GnomeWithBall : GnomeWithCart
{
    [SerializeField]
    TransformTask ballsMoveTask;

    [SerializeField]
    GameObject balls;
    [SerializeField]
    MagnetToGround magnetToGround;
    [SerializeField]
    Impacts.ImpactReceivedBase gnomeImpactsRecerved;

    /// <summary>
    /// Distance to ground kept by MagnetToGround while the balls are carried.
    /// </summary>
    private const float heightFly = 4;
    /// <summary>
    /// Spawn height; Awake lifts the gnome to this y, keeping x and z.
    /// </summary>
    private const float startingHeightFly = 12;

    protected override void Awake()
    {
        base.Awake();
        transform.position = new Vector3(transform.position.x, startingHeightFly, transform.position.z);
        magnetToGround.maxDistanceToGround = heightFly;
        // The gnome is immune to impacts until ToFlyGnome enables this receiver.
        gnomeImpactsRecerved.enabled = false;
    }


    protected override void OnCompleteMoveToTarget()
    {
        // While holding balls, reaching the target only drops them; the inherited cart and
        // inventory handling runs only once balls is null.
        if (balls != null)
        {
            DisconnectBalls();
        }
        else
        {
            base.OnCompleteMoveToTarget();
        }
    }

    protected override void ToMoveState()
    {
        if (balls != null)
        {
            State = GnomeState.FlyWithBalls;
        }
        else
        {
            base.ToMoveState();
        }
    }

    private void DisconnectBalls()
    {
        if (balls != null)
        {
            // A local copy is captured because the field is cleared below, before the move
            // callback runs.
            GameObject instanceBalls = balls;
            // Sends the balls to a point offset by 15 on every axis, e.g. (0,0,0) becomes
            // (15,15,15), and destroys them on arrival.
            Vector3 pivotMove = ballsMoveTask.transform.position + Vector3.one * 15;
            ballsMoveTask.Setup(pivotMove, () =>
            {
                if (instanceBalls != null)
                    Destroy(instanceBalls);
            });
            balls.transform.parent = null;
            balls = null;
        }
        ToFlyGnome();
    }

    private void ToFlyGnome()
    {
        gnomeImpactsRecerved.enabled = true;
        Impacts.EffectFly effectFly = new Impacts.EffectFly(gameObject, Vector3.zero);
        effectFly.Enter();
        // Zero distance plus a disabled magnet leave the gnome under the fly effect alone.
        magnetToGround.maxDistanceToGround = 0;
        magnetToGround.enabled = false;
    }

    public void OnDeathBalls()
    {
        ToFlyGnome();
    }
}
