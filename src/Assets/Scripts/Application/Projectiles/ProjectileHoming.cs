using UnityEngine;

[RequireComponent(typeof(MoveTask))]
public class ProjectileHoming: Projectile
{
    [SerializeField] private TimeInitiatorAction timerChekRelevantTarget;
    [SerializeField] protected TransformTask moveBehaviour;
    private Vector3 lastVectorMove;
    private bool needChangeTarget = true;

    protected virtual void OnEnable()
    {
        moveBehaviour.OnDestroyTarget += OnDestroyTarget;
        timerChekRelevantTarget.OnAction += ChekRelevanceTarget;
    }

    protected virtual void OnDisable()
    {
        moveBehaviour.OnDestroyTarget -= OnDestroyTarget;
        timerChekRelevantTarget.OnAction -= ChekRelevanceTarget;
    }

    protected override void Start()
    {
        base.Start();

        // Setup must assign target before Start runs, because target.transform is read here.
        moveBehaviour.Setup(target.transform, OnCompleteMoveToTarget);
    }

    protected virtual void Update()
    {
        timerChekRelevantTarget.Update();
    }

    /// <summary>
    /// Invoke calls MoveToForward by name after 0.01 s, so renaming that method breaks this without
    /// a compile error.
    /// </summary>
    private void OnDestroyTarget()
    {
        Invoke("MoveToForward", 0.01f);
    }

    /// <summary>
    /// Unsubscribes first so a later loss of the target cannot redirect the flight again; exits if
    /// a collision already acted.
    /// </summary>
    private void OnCompleteMoveToTarget()
    {
        moveBehaviour.OnDestroyTarget -= OnDestroyTarget;
        if (isActionWasExecuted)
        {
            return;
        }
        var found = TryExecuteActionOverTarget();

        if (!found)
        {
            Invoke("MoveToForward", 0.01f);
        }
    }

    /// <summary>
    /// По сути решает вопрос не долетая до цели пойти в ее предпологаемом ефекте или перенаправиться на другую цель,
    /// поэтому также эта ссылка необходима в преследующей снаряде.
    /// </summary>
    protected virtual void ChekRelevanceTarget()
    {
        // Если цель была уничтожена до того как снаряд был сменен на свободное направление
        if (target == null && needChangeTarget)
        {
            // Disabling stops Update and the timer, so this branch runs once, and later collisions
            // are ignored because OnAnyColliderEnterToch requires enabled.
            enabled = false;
            needChangeTarget = false;

            // Лететь с точно таким же направлением как и при последней иттерации
            MoveToForward();
        }
        else
        {
            // Каждый раз обновлять вектор полета на цель, для того чтобы никуда небыло пролета мимо цели.
            lastVectorMove = target.transform.position - transform.position;
        }
    }

    private void MoveToForward()
    {
        // Flies 15 units along the last aimed direction, then destroys itself. If lastVectorMove
        // is still zero, normalized is zero and the point is the current position.
        var distanceFly = 15.0f;
        var targetPosition = transform.position + lastVectorMove.normalized * distanceFly;

        moveBehaviour.Setup(targetPosition, DestroyMe);
    }

    private void DestroyMe()
    {
        Destroy(gameObject);
    }

    public void Setup(GameObject newTarget)
    {
        target = newTarget;
    }
}
