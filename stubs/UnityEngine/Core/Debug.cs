// Stand-in for UnityEngine.Debug (not Unity's code): every log line is printed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Print(Convert.ToString(message)); }
        public static void LogWarning(object message) { Engine.Print("warning: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
        public static void LogException(Exception exception) { Engine.Print("exception: " + exception); }
    }
}
