// Stand-in for Unity's engine, not Unity: Debug, logging to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, where release player builds give false.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
