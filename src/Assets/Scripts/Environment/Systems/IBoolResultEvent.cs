using System;

/// <summary>
/// Источник ответа да/нет
/// </summary>
public interface IBoolResultEvent
{
    event Action<bool> OnReceirvedResult;
}
