/*
 * Manages one UI layer: a parent transform holding opened window instances, tracked in addedUIs as
 * pooled UILayerData entries in the order they were opened. ShowUI clones a prefab, and
 * DoOpenWindow activates it, reparents it, stretches it full screen, records it, then calls the
 * window module's WindowInfo and Open. Closing goes through UIManager.CloseWindowInstance, while
 * Remove unlinks entries and returns them to ReferencePool. The parent is hidden at construction,
 * shown on every open, and hidden again by a timer after CloseUI if no window remains.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Runtime.UI.Layer
{
    public class UILayer
    {
        public UILayer(LayerType layerType, Transform attachParent, UIManager manager)
        {
            this.layerType = layerType;
            this.attachedParent = attachParent;
            this.UIManager = manager;
            // Sort-order base per layer: a layer value of 1 gives 0 and a value of 3 gives 20000,
            // leaving a band of 10000 per layer.
            displayOrders = ((int) layerType - 1) * 10000;
            // The layer starts hidden until a window is opened on it.
            HideLayer();
        }

        public LinkedList<UILayerData> addedUIs { get; private set; } = new LinkedList<UILayerData>();
        
        public Transform attachedParent { get; private set; }

        public LayerType layerType { get; private set; }

        public int displayOrders { get; private set; }

        protected UIManager UIManager { get; }

        public virtual bool DoOpenWindow(UIPathData pathData, GameObject uiObj, object userData)
        {
            var isOpen = false;
            UGUIWindow uiWindow = null;
            // The layer is shown even when uiObj is null and nothing is added.
            ShowLayer();
            if (null != uiObj)
            {
                Utility.UnityAPI.SetActive(uiObj, true);
                Utility.UnityAPI.SetParent(attachedParent, uiObj.transform);
                Utility.UGUIAPI.SetFullScreen(uiObj.GetComponent<RectTransform>());
                // The entry comes from the reference pool; Remove releases it back.
                var data = ReferencePool.Acquire<UILayerData>();
                uiWindow = uiObj.GetComponent<UGUIWindow>();
                data.Init(uiObj, pathData, uiWindow);
                addedUIs.AddLast(data);
                isOpen = true;
            }

            // Module callbacks run after the entry has been added, so code inside Open already
            // finds the window through Exist and GetUIInfo.
            if (uiWindow != null && uiWindow.UIModuleInstance != null)
            {
                uiWindow.UIModuleInstance.WindowInfo(pathData);
                uiWindow.UIModuleInstance.Open(userData);
            }

            return isOpen;
        }

        /// <summary>
        /// 实例化面板
        /// </summary>
        public bool ShowUI(UIPathData pathData, GameObject uiObj, object userData)
        {
            // Each call creates a new instance, so calling it twice with the same path opens two
            // copies.
            var obj = Object.Instantiate(uiObj);
            return DoOpenWindow(pathData, obj, userData);
        }

        //关闭某一个面板
        public void CloseUI(UIPathData pathData)
        {
            if (pathData == null)
            {
                return;
            }
            
            // Matching is by name, so every open instance with that name is closed; the next node
            // is taken before the close call, so the walk continues even if the close unlinks the
            // current node.
            var cur = addedUIs.First;
            while (cur != null)
            {
                if (cur.Value.pathData.Name == pathData.Name)
                {
                    var tempNext = cur.Next;
                    UIManager.CloseWindowInstance(cur.Value.window.UIModuleInstance);
                    cur = tempNext;
                }
                else
                {
                    cur = cur.Next;
                }
            }
            
            
            // Hiding is deferred and rechecked when the timer fires, so a window opened in the
            // meantime keeps the layer visible.
            GameEntry.Timer.AddTimer(this, 1000, () =>
            {
                if (addedUIs.Count < 1) 
                    HideLayer();
            });
        }
        
        //显示容器
        public void ShowLayer()
        {
            Utility.UnityAPI.SetActive(attachedParent, true);
        }

        //隐藏容器
        public void HideLayer()
        {
            Utility.UnityAPI.SetActive(attachedParent, false);
        }

        //是否已经有面板
        public bool Exist(string uiName)
        {
            return GetUIInfo(uiName) != null;
        }
        
        //获取指定面板
        public UILayerData GetUIInfo(string uiName)
        {
            foreach (UILayerData t in addedUIs)
            {
                if (t.pathData.Name == uiName)
                {
                    return t;
                }
            }

            return null;
        }

        /// <summary>
        /// Gathers the module of every entry sharing the name, so windows opened more than once
        /// yield several items.
        /// </summary>
        public List<UIWindow> GetWindowList(string uiName)
        {
            var list = new List<UIWindow>();
            foreach (UILayerData t in addedUIs)
            {
                if (t.pathData.Name == uiName)
                {
                    list.Add(t.window.UIModuleInstance);
                }
            }

            return list;
        }
        
        //关闭所有面板
        public void CloseAllUI()
        {
            var cur = addedUIs.First;
            while (cur != null)
            {
                var tempNext = cur.Next;
                UIManager.CloseWindowInstance(cur.Value.window.UIModuleInstance);
                cur = tempNext;
            }
        }
        
        //移除指定的面板
        public void Remove(UIWindow window)
        {
            var cur = addedUIs.First;
            while (cur != null)
            {
                // Matches by window component rather than by name, so only the entries of that one
                // instance are removed.
                if (cur.Value.window == window.baseWindow)
                {
                    // The next node is saved before unlinking, because Remove detaches the current
                    // node.
                    var tempNext = cur.Next;
                    addedUIs.Remove(cur.Value);
                    ReferencePool.Release(cur.Value);
                    cur = tempNext;
                }
                else
                {
                    cur = cur.Next;
                }
            }
        }

        //获取面板数量
        public int ShowUICount()
        {
            return addedUIs.Count;
        }

        protected List<UIWindow> GetAllUI()
        {
            var list = new List<UIWindow>();
            foreach (var data in addedUIs)
            {
                list.Add(data.window.UIModuleInstance);
            }

            return list;
        }
    }
}
