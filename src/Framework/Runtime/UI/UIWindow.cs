/*
 * Abstract base for window logic held in a plain object and driven by a UGUIWindow host, with
 * virtual hooks for subclasses to fill in.
 */
using UnityEngine;
using UnityEngine.Assertions;


namespace Framework.Runtime.UI
{
    public abstract class UIWindow
    {
        /// <summary>
        /// 窗口基类
        /// </summary>
        public UGUIWindow baseWindow
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 绑定物体
        /// </summary>
        public UGUIBridge baseBridge
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 窗口信息
        /// </summary>
        public UIPathData pathData
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 窗口物体
        /// </summary>
        public GameObject gameObject
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 窗口Transform
        /// </summary>
        public Transform transform
        {
            get;
            private set;
        }

        #region 生命周期

        /// <summary>
        /// Copies the host's bridge, GameObject and Transform before any hook runs, so InitWidget
        /// and then OnInit can use them; widgets are always set up before OnInit.
        /// </summary>
        public void Init(UGUIWindow window)
        {
            baseWindow = window;
            baseBridge = window.Bridge;
            gameObject = window.gameObject;
            transform = window.transform;
            InitWidget();
            OnInit();
        }
        
        /// <summary>
        /// Tears down in the same order: DestroyWidget first, then OnDestroy.
        /// </summary>
        public void Destroy()
        {
            DestroyWidget();
            OnDestroy();
        }

        /// <summary>
        /// pathData stays null until this runs, and UIManager's close path reads its LayerType and
        /// Id.
        /// </summary>
        public void WindowInfo(UIPathData pathData)
        {
            this.pathData = pathData;
        }

        /// <summary>
        /// Open and Close only forward to OnOpen and OnClose, with no state change of their own.
        /// </summary>
        public void Open(object context)
        {
            OnOpen(context);
        }

        public void Close()
        {
            OnClose();
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        protected virtual void InitWidget()
        {
        }

        protected virtual void DestroyWidget()
        {
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnOpen(object context)
        {
        }

        protected virtual void OnClose()
        {
        }

        #endregion
    }
}
