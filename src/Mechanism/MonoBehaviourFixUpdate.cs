using UnityEngine;

/// <summary>
/// Поведение, работающее на фиксированном обновлении в выбранном времени
/// </summary>
public abstract class MonoBehaviourFixUpdate : MonoBehaviour
{
    [SerializeField] protected TypeTime typeTime = TypeTime.GameTime;

    protected void FixedUpdate()
    {
        Fixed_Update();
    }

    protected virtual void Fixed_Update()
    {
    }
}
