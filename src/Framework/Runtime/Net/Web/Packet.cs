/*
 * Describes one web request, which subclasses fill in through the protected setters: URL, method,
 * body, timeout, retry limit, priority and a callback. Clear restores defaults (priority 100,
 * everything else zero, empty, null or false) but leaves Method as it was. Current counts failed
 * attempts through AddFailed and goes back to 0 on Reset or Clear.
 */
using System;

namespace Framework.Runtime.Net.Web
{
    public class Packet : IReference 
    {
        public Packet()
        {
        }

        /// <summary>
        /// 加载优先级，数值越大优先级越高，引擎内置优先级：低优先 0，中等优先级 100;
        /// </summary>
        public int Priority
        {
            protected set;
            get;
        }

        /// <summary>
        /// 超时时间  秒
        /// </summary>
        public int TimeOut
        {
            protected set;
            get;
        }

        /// <summary>
        /// 最大尝试次数
        /// </summary>
        public int MaxConnect
        {
            protected set;
            get;
        }

        public string WebUrl
        {
            protected set;
            get;
        }
        /// <summary>
        /// get post
        /// </summary>
        public string Method
        {
            protected set;
            get;
        }

        public string SendMsg
        {
            protected set;
            get;
        }

        public bool ShowLoading
        {
            protected set;
            get;
        }

        public object UserData
        {
            protected set;
            get;
        }

        public Action<string, object> Callback
        {
            protected set;
            get;
        }

        public bool IsHerat
        {
            protected set;
            get;
        }

        /// <summary>
        /// Only this class changes Current, through AddFailed, Reset and Clear.
        /// </summary>
        public int Current
        {
            private set;
            get;
        }

        public void Clear()
        {
            Priority = 100;
            TimeOut = 0;
            MaxConnect = 0;
            Current = 0;
            WebUrl = string.Empty;
            SendMsg = string.Empty;
            IsHerat = false;
            UserData = null;
            Callback = null;
            ShowLoading = false;
        }

        public void AddFailed() {
            Current++;
        }
        public void Reset() {
            Current = 0;
        }

        /// <summary>
        /// Hands the response text and UserData to Callback; with no callback set, the response is
        /// dropped.
        /// </summary>
        public virtual void Finish(string data)
        {
            if (Callback != null)
                Callback(data, UserData);
        }

    }
}
