/*
 * Builds one sorted canvas layer per LayerType and opens windows, either from a pool of hidden
 * instances or by loading their prefab asynchronously. On close it hides each window and queues it
 * for reuse. Initialize must be called first, since it takes the root, EventSystem and layer
 * template from the IUIManager host and then builds all state. Pending loads are counted both
 * globally, which disables the EventSystem while any load is outstanding, and per window id, which
 * lets a single-instance window be refused while it is loading. Windows that share a group name
 * are tracked in UIGroup objects that close with their root window, and the host is told about
 * each open and close.
 */
using System.Collections.Generic;
using Framework.Runtime.Resource;
using Framework.Runtime.UI.Base;
using Framework.Runtime.UI.Layer;
using Framework.Runtime.UI.Path;
using UnityEngine;
using UnityEngine.EventSystems;
using Utility;

namespace Framework.Runtime.UI
{
    public sealed class UIManager : GameModule
    {
        /// <summary>
        /// Parent of hidden pooled windows; taken from m_IdleRoot in Init.
        /// </summary>
        private Transform m_IdleUIRoot;
        private Dictionary<LayerType, UILayer> m_UILayers = null;
        /// <summary>
        /// Idle windows keyed by UIPathData.Id and reused in first-in, first-out order.
        /// </summary>
        private Dictionary<int, Queue<UILayerData>> m_IdleUIList = null;
        private Dictionary<string, UIGroup> m_GroupList = null;
        
        private ResourceManager Resource;
        private GameObject m_IdleRoot;

        /// <summary>
        /// Nesting count for OpenLoading and CloseLoading.
        /// </summary>
        public int LoadingCount
        {
            get;
            private set;
        }

        public float ScreenWidth
        {
            get;
            private set;
        }

        public float ScreenHeight
        {
            get;
            private set;
        }

        /// <summary>
        /// Order matters: Init reads m_IdleRoot, and InitLayers reads m_Transform and m_CloneLayer
        /// through OnCloneLayer, so all of them are set before Init. Idle windows end up parented
        /// under the layer template object itself.
        /// </summary>
        public void Initialize(IUIManager uiManager)
        {
            m_UIManager = uiManager;
            m_Transform = uiManager.GetRoot();
            m_EventSystem = uiManager.GetEventSystem();
            m_CloneLayer = uiManager.GetCloneLayer();
            m_IdleRoot = m_CloneLayer;
            m_ListLayer = new List<GameObject>();

            Init();

            // ScreenWidth and ScreenHeight stay 0 until this timer fires and copies the root
            // rect's size.
            GameEntry.Timer.AddTimer(this, 100, () =>
            {
                var trans = m_Transform.GetComponent<RectTransform>();
                if (trans != null )
                {
                    ScreenWidth = trans.sizeDelta.x;
                    ScreenHeight = trans.sizeDelta.y;
                }
            });
        }

        private void Init()
        {
            Resource = GameEntry.Resource;
            m_UIInLoadingDict = new Dictionary<int, int>();

            m_UILayers = new Dictionary<LayerType, UILayer>();
            m_GroupList = new Dictionary<string, UIGroup>();

            m_IdleUIList = new Dictionary<int, Queue<UILayerData>>();
            m_IdleUIRoot = m_IdleRoot.transform;

            InitLayers();
        }

        public void OpenWindow(UIPathData pathData)
        {
            OpenWindow(pathData, null, null);
        }

        /// <summary>
        /// A window whose instance type is InstanceIndependence is refused while one is showing or
        /// loading; other instance types may open several copies. A pooled instance with the same
        /// id is reused when one is queued, otherwise an asynchronous load starts.
        /// </summary>
        public void OpenWindow(UIPathData pathData, object userData, System.Action callback = null)
        {
            if (pathData.InstanceType == InstanceType.InstanceIndependence)
            {
                if (IsUIShowOrLoading(pathData))
                {
                    GameEntry.Logger.Warning("Instance already loading or showing for ui info name {0}, whose instance type is single.", pathData.Name);
                    return;
                }
            }

            OpenGroup(pathData);

            var go = GetFromIdleUIList(pathData);
            if (go != null)
            {
                ReUseUI(pathData, go, callback, userData);
            }
            else
            {
                BeginLoadUI(pathData, callback, userData);
            }
        }

        /// <summary>
        /// Closes every open instance with this name in its layer, then notifies the host once;
        /// group state is left as it is here, whereas CloseWindowInstance handles it.
        /// </summary>
        public void CloseWindow(UIPathData pathData)
        {
            var layer = m_UILayers[pathData.LayerType];
            var windows = layer.GetWindowList(pathData.Name);

            foreach (var item in windows)
            {
                DoCloseWindow(item);
            }

            if (m_UIManager != null)
            {
                m_UIManager.CloseWindow();
            }
        }

        public void CloseWindowInstance(UIWindow window)
        {
            // CloseGroup acts only when this window is the root of its group.
            CloseGroup(window);
            DoCloseWindow(window);

            if (m_UIManager != null)
            {
                m_UIManager.CloseWindow();
            }
        }

        public bool IsUIShow(UIPathData pathData)
        {
            UILayer layer = null;
            if (!m_UILayers.TryGetValue(pathData.LayerType,out layer))
            {
                return false;
            }

            return layer.Exist(pathData.Name);
        }

        /// <summary>
        /// True only while at least one load for this id is counted in m_UIInLoadingDict.
        /// </summary>
        public bool IsUILoading(UIPathData pathData)
        {
            int count = 0;
            if (!m_UIInLoadingDict.TryGetValue(pathData.Id, out count) || count < 1)
            {
                return false;
            }

            return true;
        }

        public bool IsUIShowOrLoading(UIPathData pathData)
        {
            return IsUIShow(pathData) || IsUILoading(pathData);
        }

        /// <summary>
        /// A pooled instance also counts as loaded, but only the head of each idle queue is
        /// compared, using ==.
        /// </summary>
        public bool IsUILoaded(UIPathData pathData)
        {
            if (IsUILoading(pathData) || IsUIShow(pathData))
            {
                return true;
            }

            foreach (var item in m_IdleUIList)
            {
                if (item.Value.Count > 0 && item.Value.Peek().pathData == pathData)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing for a layer that is missing or failed to build; for CloseUI, userData must
        /// be a UIPathData, and anything else is passed on as null.
        /// </summary>
        public void HandleLayerFunction(LayerType layerType, LayerFunctionType functionType, object userData = null)
        {
            UILayer layer = GetLayer(layerType);
            if (layer == null)
            {
                return;
            }

            switch (functionType)
            {
                case LayerFunctionType.CloseAllUI:
                    layer.CloseAllUI();
                    break;
                case LayerFunctionType.CloseUI:
                    layer.CloseUI(userData as UIPathData);
                    break;
                case LayerFunctionType.HideLayer:
                    layer.HideLayer();
                    break;
                case LayerFunctionType.ShowLayer:
                    layer.ShowLayer();
                    break;
            }
        }

        /// <summary>
        /// Pre-fills the pool by cloning go, hiding the clone under the idle root and queueing it,
        /// unless this window is already loading, shown or pooled. If go is active, the clone's
        /// UGUIWindow runs Awake during Instantiate, so its module is created before the clone is
        /// deactivated.
        /// </summary>
        public void AddToIdleList(GameObject go, UIPathData pathData)
        {
            if (go == null)
            {
                return;
            }

            if (IsUILoaded(pathData))
            {
                return;
            }

            GameObject clone = GameObject.Instantiate(go);
            var uiWindow = clone.GetComponent<UGUIWindow>();

            UILayerData data = ReferencePool.Acquire<UILayerData>();
            data.Init(clone, pathData, uiWindow);

            UnityAPI.SetParent(m_IdleUIRoot, clone.transform);

            UGUIAPI.SetFullScreen(clone.GetComponent<RectTransform>());

            UnityAPI.SetActive(clone, false);

            AddToIdleUIList(pathData, uiWindow);
        }

        /// <summary>
        /// Reports whether any window is shown in a layer whose enum value is 5 or more, skipping
        /// POPGroupLayer.
        /// </summary>
        public bool IsUIShow()
        {
            foreach (var pair in m_UILayers)
            {
                if ((int)pair.Value.layerType < 5 || pair.Value.layerType == LayerType.POPGroupLayer)
                {
                    continue;
                }

                if (pair.Value.ShowUICount() > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks only the layers with enum values 5, 6 and 7 and stops at the first one that shows
        /// a window.
        /// </summary>
        public bool IsShowPop()
        {
            bool isPop = false;
            UILayer layer = null;
            for (int i = 5; i < 8; i++)
            {
                LayerType type = (LayerType)i;
                if (m_UILayers.TryGetValue(type, out layer))
                {
                    if (layer.ShowUICount() > 0)
                    {
                        isPop = true;
                        break;
                    }
                }
            }

            return isPop;
        }

        /// <summary>
        /// Goes through GameEntry.UI rather than this instance and covers the seven layers named
        /// here; any other layer keeps its windows.
        /// </summary>
        public void CloseAllUI()
        {
            GameEntry.UI.HandleLayerFunction(LayerType.VIEWLayer, LayerFunctionType.CloseAllUI, null);
            GameEntry.UI.HandleLayerFunction(LayerType.VIEWGroupLayer, LayerFunctionType.CloseAllUI, null);
            GameEntry.UI.HandleLayerFunction(LayerType.POPLayer, LayerFunctionType.CloseAllUI, null);
            GameEntry.UI.HandleLayerFunction(LayerType.POPGroupLayer, LayerFunctionType.CloseAllUI, null);
            GameEntry.UI.HandleLayerFunction(LayerType.TIPLayer, LayerFunctionType.CloseAllUI, null);
            GameEntry.UI.HandleLayerFunction(LayerType.GUIDELayer, LayerFunctionType.CloseAllUI, null);
            GameEntry.UI.HandleLayerFunction(LayerType.NETLayer, LayerFunctionType.CloseAllUI, null);
        }

        /// <summary>
        /// VIEWLayer, VIEWGroupLayer and POPGroupLayer get a UIMutexLayer, and every other type
        /// gets a plain UILayer; returns null when the layer canvas could not be cloned.
        /// </summary>
        private UILayer CreateUILayer(LayerType layerType)
        {
            GameObject go = CreateLayer((int)layerType);
            if (go == null)
            {
                return null;
            }

            UnityAPI.SetActive(go, true);
            UILayer layer = null;
            switch (layerType)
            {
                case LayerType.VIEWLayer:
                case LayerType.VIEWGroupLayer:
                case LayerType.POPGroupLayer:
                    layer = new UIMutexLayer(layerType, go.transform, this);
                    break;
                default:
                    layer = new UILayer(layerType, go.transform, this);
                    break;
            }

            return layer;
        }

        /// <summary>
        /// Builds layers for enum values 1 to 9 in ascending order, which CreateLayer relies on,
        /// since the k-th clone is stored at list index k-1. A layer that failed to build is stored
        /// as null.
        /// </summary>
        private void InitLayers()
        {
            LayerType layerType;
            for (int i = 1, max = 10; i < max; i++)
            {
                layerType = (LayerType)i;
                m_UILayers[layerType] = CreateUILayer(layerType);
            }
        }

        /// <summary>
        /// Returns the window to the pool: it is removed from its layer and its Close hook runs,
        /// then it is hidden, reparented under the idle root and queued by id. The window's
        /// pathData must already be set, since its LayerType and Id are read here.
        /// </summary>
        private void DoCloseWindow(UIWindow window)
        {
            if (window == null)
            {
                return;
            }
            
            UILayer layer = m_UILayers[window.pathData.LayerType];
            layer.Remove(window);
            window.Close();

            UnityAPI.SetActive(window.gameObject, false);
            UnityAPI.SetParent(m_IdleUIRoot, window.gameObject.transform);
            AddToIdleUIList(window.pathData, window.baseWindow);
        }

        private UILayer GetLayer(LayerType layerType)
        {
            UILayer layer = null;
            m_UILayers.TryGetValue(layerType, out layer);
            return layer;
        }

        /// <summary>
        /// Creates the queue for an id the first time it is used; each entry is a pooled
        /// UILayerData that points at the window's GameObject.
        /// </summary>
        private void AddToIdleUIList(UIPathData pathData, UGUIWindow window)
        {
            Queue<UILayerData> queue = null;
            if (!m_IdleUIList.TryGetValue(pathData.Id, out queue))
            {
                queue = new Queue<UILayerData>();
                m_IdleUIList.Add(pathData.Id, queue);
            }

            UILayerData data = ReferencePool.Acquire<UILayerData>();
            data.Init(window.gameObject, pathData, window);
            queue.Enqueue(data);
        }

        /// <summary>
        /// Returns null for an unknown id or an empty queue, otherwise the oldest idle instance.
        /// </summary>
        private GameObject GetFromIdleUIList(UIPathData pathData)
        {
            Queue<UILayerData> queue = null;
            if (!m_IdleUIList.TryGetValue(pathData.Id, out queue) || queue.Count < 1)
            {
                return null;
            }
            return queue.Dequeue().gameObject;
        }

        /// <summary>
        /// Pooled windows open synchronously, so the callback and the host notification follow
        /// straight away.
        /// </summary>
        private void ReUseUI(UIPathData pathData, GameObject uiObj, System.Action callback, object userData)
        {
            m_UILayers[pathData.LayerType].DoOpenWindow(pathData, uiObj, userData);

            if (callback != null)
            {
                callback();
            }

            if (m_UIManager != null)
            {
                m_UIManager.OpenWindow(pathData);
            }
        }

        /// <summary>
        /// A finished load whose id is no longer counted is dropped without running the callback. A
        /// null uiObj from a failed load is not shown, but the callback and host notification still
        /// run.
        /// </summary>
        private void DoAddUI(UIPathData pathData, GameObject uiObj, System.Action callback, object userData)
        {
            if (!m_UIInLoadingDict.ContainsKey(pathData.Id))
            {
                return;
            }
            
            ReduceUILoadingCount(pathData.Id);

            if (uiObj != null)
            {
                m_UILayers[pathData.LayerType].ShowUI(pathData, uiObj, userData);
            }

            if (callback != null)
            {
                callback();
            }

            if (m_UIManager != null)
            {
                m_UIManager.OpenWindow(pathData);
            }
        }

        /// <summary>
        /// Counts the load before starting it, which disables the EventSystem; the pooled context
        /// carries DoAddUI as the continuation that LoadFinish will call.
        /// </summary>
        private void BeginLoadUI(UIPathData pathData, System.Action callback, object userData)
        {
            IncreaseUILoadingCount(pathData.Id);
            var loadingContext = ReferencePool.Acquire<LoadAssetContext>();
            loadingContext.Init(pathData, DoAddUI, callback, userData);
            Resource.LoadAsset(pathData.Path, loadingContext, LoadFinish);
        }

        /// <summary>
        /// Fields are copied out before the context goes back to the pool, so the continuation
        /// never reads a pooled object that may already be in use again. A non-null asset that is
        /// not a GameObject makes the cast throw.
        /// </summary>
        private void LoadFinish(object resObj, object userdata)
        {
            LoadAssetContext loadingContext = userdata as LoadAssetContext;
            if (loadingContext == null)
            {
                return;
            }

            object param = loadingContext.param;
            System.Action callback = loadingContext.callback;
            UIPathData pathData = loadingContext.pathData;
            LoadAssetContext.LoadUIFinish loadUIFinish = loadingContext.loadUIFinish;

            GameObject go = null;

            if (resObj != null)
            {
                go = (GameObject)resObj;
            }

            ReferencePool.Release(loadingContext);

            loadUIFinish(pathData, go, callback, param);
        }

        /// <summary>
        /// Creates the group the first time any of its windows opens. The window whose Name equals
        /// GroupName is the group's root and is not added as a member; every other window is.
        /// </summary>
        private void OpenGroup(UIPathData pathData)
        {
            if (string.IsNullOrEmpty(pathData.GroupName))
            {
                return;
            }

            UIGroup group = GetGroup(pathData.GroupName);
            if (group == null)
            {
                group = ReferencePool.Acquire<UIGroup>();
                group.Init(pathData.GroupName, this);
                m_GroupList.Add(pathData.GroupName, group);
            }

            if (pathData.GroupName != pathData.Name)
            {
                group.Add(pathData);
            }
        }

        /// <summary>
        /// Only the root window, whose Name equals GroupName, tears the group down: Close is
        /// called, the group goes back to the pool and it is removed from the map.
        /// </summary>
        private void CloseGroup(UIWindow window)
        {
            if (window.pathData.Name != window.pathData.GroupName)
            {
                return;
            }

            UIGroup group = GetGroup(window.pathData.GroupName);
            if (group == null)
            {
                return;
            }

            group.Close();
            ReferencePool.Release(group);
            m_GroupList.Remove(window.pathData.GroupName);
        }

        private UIGroup GetGroup(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                return null;
            }

            UIGroup group = null;
            m_GroupList.TryGetValue(groupName, out group);
            return group;
        }

        #region 参数

        private Transform m_Transform;
        private GameObject m_CloneLayer;
        private EventSystem m_EventSystem;
        private int m_WaitCount;

        #endregion

        #region 接口、IUImanager扩展
        
        private List<GameObject> m_ListLayer;
        private Dictionary<int, int> m_UIInLoadingDict;
        private IUIManager m_UIManager = null;
        
        /// <summary>
        /// Returns the cached layer object at index layerType-1 when the list already has that many
        /// entries, otherwise clones a new one and appends it. For example, with 3 entries
        /// CreateLayer(2) returns entry 1, while CreateLayer(4) clones a new one. A failed clone is
        /// not appended.
        /// </summary>
        public GameObject CreateLayer(int layerType)
        {
            if (m_ListLayer.Count >= layerType)
            {
                return m_ListLayer[layerType - 1];
            }

            var trans = OnCloneLayer(layerType);

            if (trans != null)
            {
                m_ListLayer.Add(trans);
                UnityAPI.SetActive(trans, true);
            }

            return trans;
        }
        
        /// <summary>
        /// m_WaitCount counts every pending load, and while it is above zero the EventSystem is
        /// disabled, so input is blocked. Ids of 0 or below are counted only in the global count.
        /// For example, two loads of id 7 give m_WaitCount 2 and m_UIInLoadingDict[7] = 2.
        /// </summary>
        public void IncreaseUILoadingCount(int id = 0)
        {
            m_WaitCount++;
            if (m_WaitCount > 0)
            {
                UnityAPI.SetEnabled(m_EventSystem, false);
            }

            if (id <= 0)
            {
                return;
            }

            if (m_UIInLoadingDict.ContainsKey(id))
            {
                m_UIInLoadingDict[id]++;
            }
            else
            {
                m_UIInLoadingDict.Add(id, 1);
            }
        }

        /// <summary>
        /// Mirrors IncreaseUILoadingCount: the EventSystem comes back once m_WaitCount reaches 0,
        /// and an id's entry is removed when its count reaches 0. An id with no entry logs a
        /// warning after the global count has already dropped.
        /// </summary>
        public void ReduceUILoadingCount(int id = 0)
        {
            m_WaitCount--;
            if (m_WaitCount <= 0)
            {
                UnityAPI.SetEnabled(m_EventSystem, true);
            }

            if (id <= 0)
            {
                return;
            }

            if (!m_UIInLoadingDict.ContainsKey(id))
            {
                GameEntry.Logger.Warning("uidata id = {0} load error !", id);
                return;
            }

            m_UIInLoadingDict[id]--;
            if (m_UIInLoadingDict[id] <= 0)
            {
                m_UIInLoadingDict.Remove(id);
            }
        }

        /// <summary>
        /// Nested: the host's OpenLoading runs on every call, but CloseLoading reaches the host
        /// only when the count falls below 1. So Open, Open, Close, Close closes it on the last
        /// call only.
        /// </summary>
        public void OpenLoading()
        {
            LoadingCount++;
            m_UIManager?.OpenLoading();
        }

        public void CloseLoading()
        {
            LoadingCount--;
            if (LoadingCount < 1 && m_UIManager != null)
            {
                m_UIManager.CloseLoading();
            }
        }

        /// <summary>
        /// Clones the template under the root, names it after the LayerType and sets its Canvas
        /// sortingOrder to the enum value, so higher values draw on top; a clone without a Canvas
        /// yields null.
        /// </summary>
        private GameObject OnCloneLayer(int layerType)
        {
            var trans = UnityAPI.AddChild(m_Transform, m_CloneLayer);
            if (null == trans)
            {
                return null;
            }

            UGUIAPI.SetFullScreen(trans.GetComponent<RectTransform>());
            trans.name = ((LayerType)layerType).ToString();
            var comp = trans.GetComponent<Canvas>();
            if (null == comp)
            {
                return null;
            }

            comp.sortingOrder = layerType;
            return trans;
        }

        #endregion
    }
}
