// Stand-in for Unity's UnityEngine.Debug: writes to the console and keeps every line in Debug.Logs for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> Logs = new List<string>();

        static void Write(string prefix, object message)
        {
            var line = prefix + (message == null ? "Null" : message.ToString());
            Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>
        /// The context is ignored here; Unity uses it to select that object when the Console entry
        /// is clicked.
        /// </summary>
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }
}
