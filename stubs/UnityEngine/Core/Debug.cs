// Stand-in for Unity's Debug: logging to the console; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// The context object is ignored in this stub, while Unity links the logged message to it.
        /// </summary>
        public static void Log(object message, Object context) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
        {
        }
    }
}
