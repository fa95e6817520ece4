/*
 * Passes this object's transform to the shared coroutine service during Awake.
 */
using UnityEngine;

namespace GameMain.Runtime.Base.Component
{
    /// <summary>
    /// 协程组件。
    /// </summary>
    public class CoroutineComponent : MonoBehaviour
    {
        //内存中可以存活的协程数量
        [SerializeField] private int m_MaxCount;

        //当前正在使有的协程数量
        [SerializeField] private int m_UsedCount;

        //当前空闲中的协程数量
        [SerializeField] private int m_FreeCount;


        private void Awake() { GameEntry.Coroutine.Initialize(transform); }
    }
}
