// Stand-in for UnityEngine.Debug: log lines go to the console; warnings and errors say so at the start.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + Text(exception));
        }

        // Unity prints a null message as "Null".
        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
