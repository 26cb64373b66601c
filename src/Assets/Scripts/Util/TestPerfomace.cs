using System;
using System.Diagnostics;

public static class TestPerfomace
{
    /// <summary>
    /// Выполняет метод и возвращает время его выполнения в миллисекундах
    /// </summary>
    public static float TestTimeMetod(Action metod)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        metod();
        stopwatch.Stop();
        return (float)stopwatch.Elapsed.TotalMilliseconds;
    }
}
