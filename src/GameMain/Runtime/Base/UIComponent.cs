using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// The scene's UI: hands UIManager its root, event system and layer template, and shows the
    /// loading window while UIManager counts loads.
    /// </summary>
    [DisallowMultipleComponent]
    public class UIComponent : MonoBehaviour, IUIManager
    {
        [SerializeField] private Transform m_UIRoot;
        [SerializeField] private EventSystem m_EventSystem;
        [SerializeField] private GameObject m_CloneLayer;

        private void Awake()
        {
            GameEntry.UI.Initialize(this);
        }

        public Transform GetRoot()
        {
            return m_UIRoot;
        }

        public EventSystem GetEventSystem()
        {
            return m_EventSystem;
        }

        public GameObject GetCloneLayer()
        {
            return m_CloneLayer;
        }

        public void OpenWindow(UIPathData pathData)
        {
            GameEntry.Logger.Debug("UI open {0}", pathData.Name);
        }

        public void CloseWindow()
        {
        }

        /// <summary>
        /// UILoadingWindow closes itself once UIManager.LoadingCount is back to zero.
        /// </summary>
        public void OpenLoading()
        {
            if (!GameEntry.UI.IsUIShowOrLoading(UIInfo.UILoadingWindow))
            {
                GameEntry.UI.OpenWindow(UIInfo.UILoadingWindow);
            }
        }

        public void CloseLoading()
        {
        }
    }
}
