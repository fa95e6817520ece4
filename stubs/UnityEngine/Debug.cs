// Stand-in for the Unity engine: Debug (log to the console), LogType and UnityException.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert with value 1, which this stub leaves out.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        // Host-side switch: false keeps plain Log lines off the console (warnings and errors still print).
        public static bool ShowLogs { get; set; } = true;

        internal static void Write(LogType type, string message)
        {
            lock (s_Lock)
            {
                switch (type)
                {
                    case LogType.Log:
                        if (ShowLogs)
                        {
                            Console.Out.WriteLine(message);
                        }
                        break;
                    case LogType.Warning:
                        Console.Out.WriteLine("[Warning] " + message);
                        break;
                    default:
                        Console.Error.WriteLine("[Error] " + message);
                        break;
                }
            }
        }

        static string Str(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Str(message));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Str(message));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Str(message));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
    }
}

namespace UnityEngine.Assertions
{
    // The game names this namespace in a using directive; nothing in it is called.
    public static class Assert
    {
    }
}
