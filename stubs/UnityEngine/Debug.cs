// Stand-in for Unity's UnityEngine.Debug: each log is one line on standard output
// ("[LogWarning] " / "[LogError] " prefixes) and is passed to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = "";
            if (type == LogType.Warning) prefix = "[LogWarning] ";
            else if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) prefix = "[LogError] ";
            Console.Out.WriteLine(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            // Log, LogWarning and LogError hand an empty stack trace to logMessageReceived here,
            // while Unity passes the caller's stack trace by default.
            Write(LogType.Log, Text(message), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), "");
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
            Console.Out.WriteLine(exception.ToString());
        }
    }
}
