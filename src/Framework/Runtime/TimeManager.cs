/*
 * Wraps Unity's Time values and keeps a server clock estimate: a server time in seconds plus the
 * real time that has passed since that time was recorded. Update refreshes TotalSeconds and
 * TotalMilliseconds once per frame, so readers see the value from the latest update.
 */
using UnityEngine;

namespace Framework.Runtime
{
    public class TimeManager : GameModule
    {
        private uint gameTime;

        private uint m_ServerSyncTime;
        private float m_SerevrSyncClientTime;
        private bool m_StartUp;

        public TimeManager()
        {
            // The server time starts at 0 and the reference point is construction time, so the
            // estimate counts the seconds since this manager was created.
            m_ServerSyncTime = 0;
            m_SerevrSyncClientTime = Time.realtimeSinceStartup;
            m_StartUp = true;
        }

        /// <summary>
        ///     表示以秒为单位，完成上一帧所用的时间  返回float
        /// </summary>
        public float deltaTime
        {
            get { return Time.deltaTime; }
        }

        /// <summary>
        ///     以秒为单位的自启动游戏以来的时间（只读）返回float
        /// </summary>
        public float fixedTime
        {
            get { return Time.fixedTime; }
        }

        /// <summary>
        ///     表示不考虑时间缩放，以秒为单位，完成上一帧所用的时间。返回float
        /// </summary>
        public float unscaledDeltaTime
        {
            get { return Time.unscaledDeltaTime; }
        }

        /// <summary>
        ///     从游戏开始到现在所经过的真实时间
        /// </summary>
        public float RealTimeSinceStartup
        {
            get { return Time.realtimeSinceStartup; }
        }

        /// <summary>
        ///     当前服务器的时间/秒
        /// </summary>
        public uint TotalSeconds { get; private set; }

        /// <summary>
        ///     当前服务器的时间/毫秒
        /// </summary>
        public uint TotalMilliseconds { get; private set; }


        public override void Update(float deltaTime, float unscaledDeltaTime)
        {
            base.Update(deltaTime, unscaledDeltaTime);
            if (m_StartUp)
            {
                // Example: created at real time 2.0 s, now 5.25 s, server time 0. TotalSeconds
                // becomes 3 after the uint cast truncates, and TotalMilliseconds becomes 3250,
                // because the server seconds are added before multiplying by 1000.
                TotalSeconds = m_ServerSyncTime + (uint) (RealTimeSinceStartup - m_SerevrSyncClientTime);
                TotalMilliseconds = (uint) ((m_ServerSyncTime + RealTimeSinceStartup - m_SerevrSyncClientTime) * 1000);
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
        }

        /// <summary>
        ///     设置时间放缩
        /// </summary>
        /// <param name="timeScale"></param>
        public void SetTimeScale(float timeScale)
        {
            // Changes Unity's deltaTime and fixedTime but not realtimeSinceStartup, so the server
            // clock keeps real pace.
            Time.timeScale = timeScale;
        }
    }
}
