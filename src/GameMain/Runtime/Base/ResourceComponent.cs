/*
 * Passes the Inspector resource mode to the resource service on Awake; this component does not
 * forward later changes made with SetResourceMode.
 */
using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// 资源组件。
    /// </summary>
    public class ResourceComponent : MonoBehaviour
    {
        [SerializeField] 
        private EResourceMode m_ResourceMode;

        private void Awake() { GameEntry.Resource.Initialize(m_ResourceMode); }

        public void SetResourceMode(EResourceMode resourceMode)
        {
            m_ResourceMode = resourceMode;
        }
    }
}
