/*
 * A collision-driven projectile that hits only objects its search strategy currently reports. On
 * Start it attaches a pooled effect as a trail. When a collider or trigger it touches is among the
 * found targets, and no hit has happened yet while the component is enabled, it records that
 * object. It then applies its impact, raises OnExcuteAction and destroys itself if configured.
 * After that it spawns the impact effect and sets a flag that blocks every later contact.
 */
using System.Linq;
using UnityEngine;

public class Projectile: MonoBehaviour
{
    [SerializeField] private TypeParticleSystem typeFxAfterApplyImpact;

    public event System.Action OnExcuteAction;
    [SerializeField] private SearchTargets.SearchBase searchTargets;

    [SerializeField] private bool destroyAfterAction = true;
    [SerializeField] private TypeParticleSystem fxProjectile;
    /// <summary>
    /// Pooled trail effect created in Start and released in OnDestroy.
    /// </summary>
    private FxGroup fxProjectileInstance;
    /// <summary>
    /// One-shot flag set by MakeFx; subclasses also read and set it.
    /// </summary>
    protected bool isActionWasExecuted;
    protected GameObject target;

    [SerializeField] private ActionToTargetsBase impact;

    protected virtual void Awake()
    {
        if (impact == null)
        {
            // Falls back to an impact component on this object or its children when none is
            // assigned.
            impact = this.GetComponentInChildren<ActionToTargetsBase>();
        }

        if (impact == null)
        {
            Debug.LogError("в инспекторе не назначено воздействие");
        }
    }

    protected virtual void Start()
    {
        if (fxProjectile != TypeParticleSystem.None)
        {
            fxProjectileInstance = BuilderFXAsPool.MakeByType(fxProjectile);
            fxProjectileInstance.transform.parent = transform;
            fxProjectileInstance.transform.localPosition = Vector3.zero;
            fxProjectileInstance.transform.localRotation = Quaternion.identity;
            fxProjectileInstance.SetEmission(true);
        }
    }

    private void OnDestroy()
    {
        if (fxProjectile != TypeParticleSystem.None)
        {
            // The effect is stopped and detached before the projectile is gone, so the pooled
            // instance is not destroyed along with it.
            fxProjectileInstance.SetEmission(false);
            fxProjectileInstance.transform.parent = null;
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (OnAnyColliderEnterToch(collision.gameObject))
        {
            MakeFx();
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (OnAnyColliderEnterToch(other.gameObject))
        {
            MakeFx();
        }
    }

    private void MakeFx()
    {
        BuilderFXAsPool.MakeByType(typeFxAfterApplyImpact, transform.position, transform.rotation);
        isActionWasExecuted = true;
    }
    
    private bool OnAnyColliderEnterToch(GameObject obj)
    {
        var targets = searchTargets.Find();

        // A contact counts only if the touched GameObject is one of the strategy's current
        // results.
        var isSearchedTarget = targets.Any(a => a.target == obj);

        // The enabled check means a subclass that disables this component also stops contact hits.
        var actionWasNotExecuted = isSearchedTarget && !isActionWasExecuted && enabled;

        if (actionWasNotExecuted)
        {
            target = obj;

            TryExecuteActionOverTarget();
        }

        return actionWasNotExecuted;
    }

    /// <summary>
    /// Returns true when the stored target still exists; if it was destroyed in flight, the
    /// projectile destroys itself and returns false.
    /// </summary>
    protected virtual bool TryExecuteActionOverTarget()
    {
        var found = false;

        if (target != null)
        {
            ExcuteAction();

            found = true;
        }
        else
        {
            Debug.Log("цель уничтожена раньше чем снаряд успел долететь");
            Destroy(gameObject);
            found = false;
        }

        if (destroyAfterAction)
        {
            Destroy(gameObject);
        }

        return found;
    }

    protected void ExcuteAction()
    {
        ApplyImpact();

        if (OnExcuteAction != null)
            OnExcuteAction();
    }

    private void ApplyImpact()
    {
        // Find is queried again here, so the impact reaches every target the strategy reports now,
        // not only the touched object.
        var targets = searchTargets.Find();

        impact.ApplyImpactToTargets(targets);
    }


    protected void ExecuteActionOverObject(GameObject obj)
    {
        impact.ApplyImpactToTargets(new TargetInfo(obj, 1));
    }

    private void ExecuteActionOverObject(params TargetInfo[] targetInfo)
    {
        impact.ApplyImpactToTargets(targetInfo);
    }
}
