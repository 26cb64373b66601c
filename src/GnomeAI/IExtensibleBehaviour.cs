using System;
using UnityEngine;

/// <summary>
/// Поведение, о котором важно знать тем, кто на него нацелен: уход, появление, критические изменения
/// </summary>
public interface IExtensibleBehaviour
{
    event Action OnExit;
    event Action OnEnter;
    event Action OnCriticalChanges;
}

public interface IReceivedImpactFly
{
    void ApplyFly(Vector3 force, Action callBack);
}

public interface IreceivedImpactChangeSpeed
{
    void ApplyChangeSpeed(float coeff);
}
