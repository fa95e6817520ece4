// Stand-in for the Unity engine: Debug (log to the console), LogType and UnityException.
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

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class MissingComponentException : Exception
    {
        public MissingComponentException(string message) : base(message)
        {
        }
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        // Host-side switch: false keeps plain Log lines off the console (warnings and errors still print).
        public static bool ShowLogs { get; set; } = true;

        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static bool developerConsoleVisible { get; set; }

        internal static void Write(LogType type, string message, string stackTrace)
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
            Application.RaiseLog(message, stackTrace ?? string.Empty, type);
        }

        static string Str(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Str(message), null);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, Str(message), null);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), null);
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Str(message), null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, Str(message), null);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), null);
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Str(message), Environment.StackTrace);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, Str(message), Environment.StackTrace);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), Environment.StackTrace);
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), Environment.StackTrace);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace,
                  exception.StackTrace);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void LogAssertion(object message)
        {
            Write(LogType.Assert, Str(message), Environment.StackTrace);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", Environment.StackTrace);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, Str(message), Environment.StackTrace);
            }
        }

        public static void Break()
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : UnityException
    {
        public AssertionException(string message, string userMessage) : base(userMessage ?? message)
        {
        }
    }

    public static class Assert
    {
        public static bool raiseExceptions = true;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions)
            {
                throw new AssertionException(message, userMessage);
            }
            Debug.LogAssertion(userMessage ?? message);
        }

        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                Fail("Value was False", message);
            }
        }

        public static void IsFalse(bool condition, string message = null)
        {
            if (condition)
            {
                Fail("Value was True", message);
            }
        }

        public static void IsNull(object value, string message = null)
        {
            Object o = value as Object;
            bool isNull = o is null ? value == null : o == null;
            if (!isNull)
            {
                Fail("Value was not Null", message);
            }
        }

        public static void IsNotNull(object value, string message = null)
        {
            Object o = value as Object;
            bool isNull = o is null ? value == null : o == null;
            if (isNull)
            {
                Fail("Value was Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!Equals(expected, actual))
            {
                Fail("Values are not equal. Expected: " + expected + " Actual: " + actual, message);
            }
        }

        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (Equals(expected, actual))
            {
                Fail("Values are equal: " + actual, message);
            }
        }
    }
}
