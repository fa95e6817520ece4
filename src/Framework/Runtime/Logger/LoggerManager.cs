/*
 * Writes log lines to the Unity console and buffers each one for a timestamped file under the logs
 * folder. Main-thread calls go straight to PrintLog. ThreadInfo and ThreadError instead queue a
 * pooled LogNode under a lock, and Update drains that queue each frame. The buffer is appended to
 * the file once it holds more than 100 lines, or when Clear is called. Init must run first to set
 * LogPath; until then nothing is flushed and the buffer keeps growing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Framework.Runtime.Logger
{
    public class LoggerManager : GameModule
    {
        public bool IsOn { get { return true; } }

        /// <summary>
        /// Shared between threads that enqueue and the Update loop that dequeues; Enqueue and
        /// Dequeue are both locked on the queue object itself.
        /// </summary>
        private Queue<LogNode> threadLog = new();

        private string        LogPath    = string.Empty;
        private StringBuilder LogBuilder = new StringBuilder();
        
        /// <summary>
        /// 日志计数, 控制日志限制
        /// </summary>
        private int LogCount = 0;

        public void Init()
        {
            if (!System.IO.Directory.Exists(FilePath.LogsSavePath))
            {
                System.IO.Directory.CreateDirectory(FilePath.LogsSavePath);
            }

            // One file is made per Init call, named by the second it ran, so two Init calls within
            // the same second share one file.
            LogPath = FilePath.LogsSavePath + "Common_ " +
                      DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss")
                      + ".log";

            // An empty file is created up front so it exists even before the first flush.
            if (!System.IO.File.Exists(LogPath))
            {
                var stream = System.IO.File.Create(LogPath);
                stream.Dispose();
                stream.Close();
            }
        }

        public override void Update(float deltaTime, float unscaledDeltaTime)
        {
            base.Update(deltaTime, unscaledDeltaTime);
            while (threadLog.Count > 0)
            {
                LogNode node;
                lock (threadLog)
                {
                    node = threadLog.Dequeue();
                }
                // The stack trace is added after a newline only when one was captured.
                if (string.IsNullOrEmpty(node.StackTrace))
                {
                    PrintLog(node.LogType, node.Message);
                }
                else
                {
                    PrintLog(node.LogType, string.Format("{0}\n{1}", node.Message, node.StackTrace));
                }
            }
        }

        public void Clear()
        {
            // Needs Init to have run, because File.AppendAllText throws on an empty path. The
            // buffer and the counter are reset only after the append succeeds.
            System.IO.File.AppendAllText(LogPath, LogBuilder.ToString());
            LogBuilder.Length = 0;
            LogCount = 0;
        }

        public void Debug(object message)
        {
            // The object overloads call ToString, so a null message throws NullReferenceException.
            PrintLog(LoggerLevel.Debug, message.ToString());
        }

        public void Debug(string message)
        {
            PrintLog(LoggerLevel.Debug, message);
        }

        public void Debug(string format, params object[] args)
        {
            // The format overloads go through string.Format, so braces in the format text must be
            // doubled to appear literally.
            PrintLog(LoggerLevel.Debug, string.Format(format, args));
        }

        public void Info(object message)
        {
            PrintLog(LoggerLevel.Info, message.ToString());
        }

        public void Info(string message)
        {
            PrintLog(LoggerLevel.Info, message);
        }

        public void Info(string format, params object[] args)
        {
            PrintLog(LoggerLevel.Info, string.Format(format, args));
        }

        public void Warning(object message)
        {
            PrintLog(LoggerLevel.Warn, message.ToString());
        }

        public void Warning(string message)
        {
            PrintLog(LoggerLevel.Warn, message);
        }

        public void Warning(string format, params object[] args)
        {
            PrintLog(LoggerLevel.Warn, string.Format(format, args));
        }

        public void Error(object message)
        {
            PrintLog(LoggerLevel.Error, message.ToString());
        }

        public void Error(string message)
        {
            PrintLog(LoggerLevel.Error, message);
        }

        public void Error(string format, params object[] args)
        {
            PrintLog(LoggerLevel.Error, string.Format(format, args));
        }

        public void Fatal(object message)
        {
            PrintLog(LoggerLevel.Fatal, message.ToString());
        }

        public void Fatal(string message)
        {
            PrintLog(LoggerLevel.Fatal, message);
        }

        public void Fatal(string format, params object[] args)
        {
            PrintLog(LoggerLevel.Fatal, string.Format(format, args));
        }

        public void ThreadInfo(string message, string stackTrace)
        {
            // Uses Info level with the caller's stack trace; the node is printed on the next
            // Update.
            LogNode node = ReferencePool.Acquire<LogNode>();
            node.Init(LoggerLevel.Info, message, stackTrace);
            lock (threadLog)
            {
                threadLog.Enqueue(node);
            }
        }

        public void ThreadError(string message, string stackTrace)
        {
            LogNode node = ReferencePool.Acquire<LogNode>();
            node.Init(LoggerLevel.Error, message, stackTrace);
            lock (threadLog)
            {
                threadLog.Enqueue(node);
            }
        }
        

        private void PrintLog(LoggerLevel level, string log)
        {
            LogCount++;
            // Each buffered line is the time in brackets, then the level name, then the message
            // with no separator, for example "[14:03:07:250]:WarnDisk low".
            LogBuilder.AppendLine($"{DateTime.Now.ToString("[HH:mm:ss:fff]:")}{level.ToString()}{log}");
            
            // The 101st buffered line triggers a flush and resets the count to 0, so the next
            // flush comes after another 101 lines. While LogPath is empty, no flush happens.
            if (LogCount > 100 && !string.IsNullOrEmpty(LogPath))
            {
                Clear();
            }
            
            switch (level)
            {
                case LoggerLevel.Debug:
                case LoggerLevel.Info:
                    UnityEngine.Debug.Log(log);
                    break;
                case LoggerLevel.Warn:
                    UnityEngine.Debug.LogWarning(log);
                    break;
                case LoggerLevel.Error:
                    UnityEngine.Debug.LogError(log);
                    break;
                // Fatal goes to the console as a plain error; only the file line keeps the Fatal
                // level name.
                case LoggerLevel.Fatal:
                    UnityEngine.Debug.LogError(log);
                    break;
            }
        }
    }
}
