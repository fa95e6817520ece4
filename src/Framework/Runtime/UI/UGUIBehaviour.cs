/*
 * Binds an inspector-filled set of UGUI references to a plain module object that is created by
 * reflection. It then relays Unity lifecycle calls and pointer input to that module. UGUIBridge
 * holds the widgets and assets, and the module reads them through Bridge. UGUIBehaviour turns
 * m_ModuleName into a type, instantiates it, calls Init with itself, stretches each bridged Canvas
 * to full screen and caches the module's optional click, select and press interfaces. OnEnable,
 * OnDisable and OnDestroy are passed on to the module, and each event method passes its event on
 * only when the module implements the matching interface.
 */
using Framework.Runtime.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utility;
using IPointClick = UnityEngine.UI.IPointClick;
using IPointSelect = UnityEngine.UI.IPointSelect;


namespace Framework.Runtime.UI
{
    /// <summary>
    /// Serializable so Unity can store these lists with the component that owns them; every list
    /// starts out empty.
    /// </summary>
    [Serializable]
    public class UGUIBridge
    {
        public List<Text> Texts = new List<Text>();
        public List<Image> Images = new List<Image>();
        public List<Button> Buttons = new List<Button>();
        public List<RawImage> RawImages = new List<RawImage>();
        public List<Toggle> Toggles = new List<Toggle>();
        public List<Slider> Sliders = new List<Slider>();
        public List<Scrollbar> Scrollbars = new List<Scrollbar>();
        public List<Dropdown> Dropdowns = new List<Dropdown>();
        public List<InputField> InputFields = new List<InputField>();
        public List<ScrollRect> ScrollRects = new List<ScrollRect>();
        public List<GameObject> ChildObjects = new List<GameObject>();
        public List<ToggleGroup> ToggleGroups = new List<ToggleGroup>();
        public List<CanvasGroup> CanvasGroups = new List<CanvasGroup>();
        public List<GridLayoutGroup> GridLayoutGroups = new List<GridLayoutGroup>();
        public List<VerticalLayoutGroup> VerticalLayoutGroups = new List<VerticalLayoutGroup>();
        public List<HorizontalLayoutGroup> HorizontalLayoutGroups = new List<HorizontalLayoutGroup>();
        public List<Canvas> Canvas = new List<Canvas>();
        public List<Font> Fonts = new List<Font>();
        public List<Shader> Shaders = new List<Shader>();
        public List<GameObject> Prefabs = new List<GameObject>();
        public List<UnityEngine.U2D.SpriteAtlas> SpriteAtlas = new List<UnityEngine.U2D.SpriteAtlas>();
        public List<DG.Tweening.DOTweenAnimation> DOTweenAnimations = new List<DG.Tweening.DOTweenAnimation>();
    }

    public class UGUIBehaviour : MonoBehaviour, IPointClick, IPointSelect
    {
        [SerializeField] private UGUIBridge m_Bridge;
        [SerializeField] private string m_GroupName = string.Empty;
        [SerializeField] private string m_ModuleName;
        [SerializeField] private LayerType m_LayerType = LayerType.VIEWLayer;
        [SerializeField] private InstanceType m_InstanceType;
        
        public UGUIBridge Bridge => m_Bridge;
        
        /// <summary>
        /// Cached casts of the module, set at the end of Awake; each one stays null when the module
        /// lacks that interface, which makes the matching event method do nothing.
        /// </summary>
        private UnityEngine.UI.IPointClick pointClick;
        private UnityEngine.UI.IPointSelect pointSelect;
        private IPointPress pointPress;
        
        #region 模块
        
        private UIBehaviour m_ModuleInstance = null;
        
        /// <summary>
        /// Creates the module on first read. While creation keeps failing, the getter returns null
        /// and tries again, logging again, on every later read, including the null checks in
        /// OnEnable, OnDisable and OnDestroy.
        /// </summary>
        public UIBehaviour UIModuleInstance
        {
            get
            {
                if (m_ModuleInstance == null)
                {
                    CreateMoudleInstane();
                }

                return m_ModuleInstance;
            }
        }

        /// <summary>
        /// Guards Awake so its body runs once, whether Unity calls it or CreateMoudleInstane does.
        /// </summary>
        private bool m_IsAwake = false;
        
        private void Awake()
        {
            if (m_IsAwake)
            {
                return;
            }
            
            m_IsAwake = true;
            
            // The getter may create the module here; CreateMoudleInstane then calls Awake again,
            // which returns at once because m_IsAwake is already set, so Init runs only on this
            // line.
            UIModuleInstance.Init(this);

            foreach (var canvas in Bridge.Canvas)
            {
                UGUIAPI.SetFullScreen(canvas.GetComponent<RectTransform>());
            }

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
        
        /// <summary>
        /// Builds the type name from only the last dot-separated part of m_ModuleName under a fixed
        /// namespace, so "Foo.Bar.LoginView" becomes "GameMain.Runtime.UI.LoginView". Type.GetType
        /// with no assembly name searches only the calling assembly and the core library.
        /// </summary>
        private void CreateMoudleInstane()
        {
            if (m_ModuleInstance != null)
            {
                return;
            }
            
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
            
            // The as cast yields null when the created type does not derive from UIBehaviour, and
            // that case is logged below.
            m_ModuleInstance = Activator.CreateInstance(moduleType) as UIBehaviour;
            if (m_ModuleInstance == null)
            {
                Debug.LogErrorFormat("{0} create failed!", moduleName);
                return;
            }
            
            // Lets a module created by an early getter read, before Unity's Awake, still get Init,
            // full-screen canvases and cached interfaces; Unity's own Awake later returns early.
            // If Unity's Awake is what triggered creation, this call returns at once.
            Awake();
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
        /// Sends a press with pointerEnter, the object under the pointer, as the target; nothing is
        /// sent when the module has no IPointPress.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData != null)
            {
                if (pointPress != null)
                {
                    OnPress(eventData.pointerEnter, true);
                }
            }
        }
        
        /// <summary>
        /// Pairs with OnPointerDown; pointerEnter at release can be a different object from the one
        /// pressed if the pointer has moved.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (eventData != null)
            {
                if (pointPress != null)
                {
                    OnPress(eventData.pointerEnter, false);
                }
            }
        }
        
        #endregion
    }
}
