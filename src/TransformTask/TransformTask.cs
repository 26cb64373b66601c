/*
 * Runs a per-frame task on a transform. A Setup call stores a target transform or point and a
 * callback, then enables the component. Each Update refreshes the target position, calls Work with
 * delta time from the chosen clock, and tests conditionOnComplete. When the task completes, it
 * stops, disables itself, and runs the callback once. Subclasses supply Work and usually their own
 * completion test. Cancel stops the task without calling back.
 */
using System;
using UnityEngine;

/// <summary>
/// Задача над трансформом (движение, поворот...): работает после Setup, пока включена, и по завершении вызывает callBack
/// </summary>
public abstract class TransformTask : MonoBehaviour
{
    [SerializeField] private Transform controlTransform;
    [SerializeField] private float speed = 1f;
    [SerializeField] protected TypeTime typeTime = TypeTime.GameTime;

    [Tooltip("Значение, при котором задача выполнена (например расстояние до цели)")]
    public float valueCompletedAction = 0.1f;

    public event Action<float> OnChangeSpeed;
    public event Action OnDestroyTarget;

    private Action callBack;
    private bool isWorking;
    private bool isComplete;
    private bool hasTarget;

    public Transform CurrentTarget { get; private set; }
    public Vector3 TargetPosition { get; private set; }

    public virtual Transform ControlTransform
    {
        // With no assigned transform, the task acts on its own object.
        get => controlTransform != null ? controlTransform : transform;
        set => controlTransform = value;
    }

    public float Speed
    {
        get => speed;
        set
        {
            speed = value;
            if (OnChangeSpeed != null)
                OnChangeSpeed(value);
        }
    }

    public virtual bool conditionOnComplete
    {
        get => isComplete;
        set => isComplete = value;
    }

    protected float DeltaTime => PauseManager.DeltaTime(typeTime);

    public virtual void Setup(Transform target)
    {
        Setup(target, null);
    }

    public virtual void Setup(Transform target, Action newCallBack)
    {
        CurrentTarget = target;
        hasTarget = target != null;
        // A null target makes the task aim at the current position, so distance-based tasks finish
        // almost at once.
        TargetPosition = hasTarget ? target.position : ControlTransform.position;
        Begin(newCallBack);
    }

    public virtual void Setup(Vector3 newTargetPoint)
    {
        Setup(newTargetPoint, null);
    }

    public virtual void Setup(Vector3 newTargetPoint, Action newCallBack)
    {
        CurrentTarget = null;
        hasTarget = false;
        TargetPosition = newTargetPoint;
        Begin(newCallBack);
    }

    public virtual void Cancel()
    {
        isWorking = false;
        callBack = null;
        enabled = false;
    }

    private void Begin(Action newCallBack)
    {
        callBack = newCallBack;
        // Cleared on every Setup, so a new run never starts already complete.
        isComplete = false;
        isWorking = true;
        enabled = true;
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
        if (!isWorking)
            return;

        // A destroyed Unity object compares equal to null, so this branch catches the destruction
        // of a target that was set, and TargetPosition keeps its last value.
        if (CurrentTarget != null)
        {
            TargetPosition = CurrentTarget.position;
        }
        else if (hasTarget)
        {
            hasTarget = false;                                                     // цель уничтожена - идем к последней ее позиции
            if (OnDestroyTarget != null)
                OnDestroyTarget();
        }

        Work(DeltaTime);

        // isWorking is rechecked in case the task was cancelled during this frame.
        if (isWorking && conditionOnComplete)
        {
            isWorking = false;
            enabled = false;
            // The callback is cleared before it runs, so a callback that calls Setup again keeps
            // its new callback.
            Action completed = callBack;
            callBack = null;
            if (completed != null)
                completed();
        }
    }

    /// <summary>
    /// Шаг работы задачи за кадр
    /// </summary>
    protected virtual void Work(float deltaTime)
    {
    }
}
