/*
 * Holds one pooled download request. Init sets a try limit of three, and AddCallback merges later
 * callers onto the same request. AddFailed and Reset move the failed-try count, and Finish reports
 * the result with UserData to every merged callback. Clear empties the object for the reference
 * pool.
 */
using System;

namespace Framework.Runtime.Download
{
    /// <summary>
    /// One queued download: where from, where to, and every caller waiting for it. Current counts
    /// the failed tries against MaxConnect.
    /// </summary>
    public class DownloadInfo : IReference
    {
        private const int DefaultMaxConnect = 3;

        private Action<bool, object> m_Callback;

        public string WebUrl { get; private set; }

        public string SavePath { get; private set; }

        public int Priority { get; private set; }

        public object UserData { get; private set; }

        public int Current { get; private set; }

        public int MaxConnect { get; private set; }

        public void Init(string webUrl, string savePath, int priority, object userData, Action<bool, object> callback)
        {
            WebUrl = webUrl;
            SavePath = savePath;
            Priority = priority;
            UserData = userData;
            Current = 0;
            MaxConnect = DefaultMaxConnect;
            m_Callback = callback;
        }

        public void AddCallback(Action<bool, object> callback)
        {
            // Delegates combine, so Finish calls every added callback in the order it was added;
            // adding null changes nothing.
            m_Callback += callback;
        }

        public void AddFailed()
        {
            // Current only grows here, and comparing it with MaxConnect is left to the caller:
            // after three AddFailed calls, Current equals MaxConnect 3.
            Current++;
        }

        public void Reset()
        {
            Current = 0;
        }

        public void Finish(bool success)
        {
            if (m_Callback != null)
            {
                m_Callback(success, UserData);
            }
        }

        public void Clear()
        {
            WebUrl = null;
            SavePath = null;
            Priority = 0;
            UserData = null;
            Current = 0;
            MaxConnect = 0;
            m_Callback = null;
        }
    }
}
