using System;

/// <summary>
/// Поведение с состоянием: номер состояния и событие его смены
/// </summary>
public interface I_StateOfBehaviour
{
    event Action<int> OnChange;
    int GetState();
}
