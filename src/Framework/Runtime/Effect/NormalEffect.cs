/*
 * Pooled effect object that, each time it is enabled, schedules OnFinish through the timer module
 * after m_Duration seconds.
 */
using Framework.Runtime.Pool;
using UnityEngine;

namespace Framework.Runtime.Effect
{
    /// <summary>
    /// 逻辑层表现类
    /// </summary>
    public class NormalEffect:PoolObjectBase
    {
        /// <summary>
        /// Seconds; zero or less schedules nothing, and 1.5 becomes a 1500 ms timer.
        /// </summary>
        [SerializeField] private float m_Duration = 1f;
        
        private void OnEnable()
        {
            if (m_Duration > 0)
            {
                GameEntry.Timer.AddTimer(this,(uint)(m_Duration*1000), OnFinish);
            }
        }
    }
}
