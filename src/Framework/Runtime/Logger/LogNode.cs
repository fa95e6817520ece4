/*
 * Pooled record of one log entry, filled by LoggerManager on the thread that logs it and printed
 * later from Update. Clear resets the level to Debug and both texts to empty, but leaves LogTime
 * as it was.
 */
using System;

namespace Framework.Runtime.Logger
{
    public class LogNode : IReference
    {
        public LogNode()
        {
        }

        public LoggerLevel LogType { get; private set; }

        public string Message { get; private set; }

        public string StackTrace { get; private set; }

        public DateTime LogTime { get; private set; }

        public void Init(LoggerLevel logType, string message, string stackTrace)
        {
            LogType    = logType;
            Message    = message;
            StackTrace = stackTrace;
            // The time is taken when the entry is queued, not when Update prints it.
            LogTime    = DateTime.Now;
        }

        public void Clear()
        {
            LogType    = LoggerLevel.Debug;
            Message    = string.Empty;
            StackTrace = string.Empty;
        }
    }
}
