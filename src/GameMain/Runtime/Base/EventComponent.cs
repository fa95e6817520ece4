/*
 * Exposes the handler and event counts of the shared event manager, which is captured in Awake;
 * both properties need Awake to have run first.
 */
using UnityEngine;
using Framework.Runtime;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// 事件组件。
    /// </summary>

    [DisallowMultipleComponent]
    public class EventComponent : MonoBehaviour
    {
        private EventManager eventManager;

        /// <summary>
        /// 获取事件处理函数的数量。
        /// </summary>
        public int EventHandlerCount
        {
            get { return eventManager.EventHandlerCount; }
        }

        /// <summary>
        /// 获取事件数量。
        /// </summary>
        public int EventCount
        {
            get { return eventManager.EventCount; }
        }
        
        private void Awake()
        {
            eventManager = GameEntry.Event;
        }
    }
}
