// Stand-in for the Unity engine: Debug (log to standard output), LogType
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("GAME_RELEASE") != "1"; } }

        static void Write(LogType type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + text);
                Console.Out.Flush();
            }
            // For exceptions this passes the current call stack, not the exception's own trace as
            // Unity does.
            Application.RaiseLog(text, type == LogType.Exception ? Environment.StackTrace : "", type);
        }

        public static void Log(object message) { Write(LogType.Log, "", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, "[Warning] ", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, "[Error] ", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, "[Error] ", exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
