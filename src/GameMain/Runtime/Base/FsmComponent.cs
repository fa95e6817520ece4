/*
 * Gives an Inspector-facing view of the global state machine service, forwarding the machine count
 * and the full machine list without holding state of its own.
 */
using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// 有限状态机组件。
    /// </summary>
    public class FsmComponent : MonoBehaviour
    {
        /// <summary>
        /// 获取有限状态机数量。
        /// </summary>
        public int Count
        {
            get { return GameEntry.FSM.Count; }
        }

        /// <summary>
        /// 获取所有有限状态机。
        /// </summary>
        /// <returns>所有有限状态机。</returns>
        public FsmBase[] GetAllFsms()
        {
            return GameEntry.FSM.GetAllFsms();
        }
    }
}
