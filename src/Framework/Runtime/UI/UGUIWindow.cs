/*
 * Hosts a UIWindow module on a GameObject. Awake turns the configured module name into a type,
 * instantiates it and stretches the bridged canvases, then calls Init, so the module starts with
 * its layout already in place. Unity lifecycle calls and pointer, click, select and tween-finish
 * events are then passed to the module, each only when the module exists and implements the
 * matching interface.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utility;

namespace Framework.Runtime.UI
{
    public class UGUIWindow : MonoBehaviour, IPointClick, IPointSelect
    {
        [SerializeField] private UGUIBridge m_Bridge;
        [SerializeField] private string m_GroupName = string.Empty;
        [SerializeField] private string m_ModuleName;
        [SerializeField] private LayerType m_LayerType = LayerType.VIEWLayer;
        [SerializeField] private InstanceType m_InstanceType;

        public UGUIBridge Bridge => m_Bridge;

        /// <summary>
        /// Set once in Awake; each stays null when the module lacks that interface, so the matching
        /// handler does nothing.
        /// </summary>
        private IPointClick pointClick;
        private IPointSelect pointSelect;
        private IPointPress pointPress;

        #region 模块

        public UIWindow UIModuleInstance { get; private set; }

        /// <summary>
        /// Creation happens only here, so UIModuleInstance stays null until Awake runs, and stays
        /// null for good if any step fails; after that every forwarder below does nothing. Only the
        /// segment after the last dot is used, so "A.B.ShopWindow" and "ShopWindow" both resolve to
        /// GameMain.Runtime.UI.ShopWindow.
        /// </summary>
        private void Awake()
        {
            if (string.IsNullOrEmpty(m_ModuleName))
            {
                Debug.LogError("ModuleName is empty!");
                return;
            }

            string[] names = m_ModuleName.Split('.');
            string moduleName = string.Format("GameMain.Runtime.UI.{0}", names[names.Length - 1]);

            var moduleType = Type.GetType(moduleName);
            if (moduleType == null)
            {
                Debug.LogErrorFormat("{0} not find.", moduleName);
                return;
            }

            UIModuleInstance = Activator.CreateInstance(moduleType) as UIWindow;
            if (UIModuleInstance == null)
            {
                Debug.LogErrorFormat("{0} create failed!", moduleName);
                return;
            }

            // Canvases are stretched before Init, so the module's setup already sees full-screen
            // rects.
            foreach (var canvas in Bridge.Canvas)
            {
                UGUIAPI.SetFullScreen(canvas.GetComponent<RectTransform>());
            }

            UIModuleInstance.Init(this);

            pointClick = UIModuleInstance as IPointClick;
            pointSelect = UIModuleInstance as IPointSelect;
            pointPress = UIModuleInstance as IPointPress;
        }

        private void OnEnable()
        {
            if (UIModuleInstance != null)
            {
                UIModuleInstance.OnEnable();
            }
        }

        private void OnDisable()
        {
            if (UIModuleInstance != null)
            {
                UIModuleInstance.OnDisable();
            }
        }

        private void OnDestroy()
        {
            if (UIModuleInstance != null)
            {
                UIModuleInstance.Destroy();
            }
        }

        #endregion

        #region 按钮事件

        public void OnClick(GameObject gameObject)
        {
            if (pointClick != null)
            {
                pointClick.OnClick(gameObject);
            }
        }

        public void OnSelect(GameObject gameObject, bool value)
        {
            if (pointSelect != null)
            {
                pointSelect.OnSelect(gameObject, value);
            }
        }

        public void OnPress(GameObject gameObject, bool isPress)
        {
            if (pointPress != null)
            {
                pointPress.OnPress(gameObject, isPress);
            }
        }

        /// <summary>
        /// The ITweenPlayFinish cast is made on every call instead of being cached in Awake like
        /// the other interfaces.
        /// </summary>
        public void OnTweenPlayFinish(GameObject gameObject)
        {
            if (UIModuleInstance == null)
            {
                return;
            }

            var finishExecute = UIModuleInstance as ITweenPlayFinish;
            if (finishExecute != null)
            {
                finishExecute.OnPlayTweenFinish(gameObject);
            }
        }

        /// <summary>
        /// Takes BaseEventData so it can be bound from an EventTrigger entry; events that are not
        /// PointerEventData are ignored.
        /// </summary>
        public void OnPointerDown(BaseEventData eventData)
        {
            var _pointEvntData = eventData as PointerEventData;
            if (_pointEvntData != null)
            {
                if (pointPress != null)
                {
                    OnPress(_pointEvntData.pointerEnter, true);
                }
            }
        }

        public void OnPointerUp(BaseEventData eventData)
        {
            var _pointEventData = eventData as PointerEventData;
            if (_pointEventData != null)
            {
                if (pointPress != null)
                {
                    OnPress(_pointEventData.pointerEnter, false);
                }
            }
        }
        #endregion
    }
}
