/*
 * Shows the parts of one system as a scrolling list built from a fixed pool of 20 items, which are
 * created once in OnInit and reused on every refresh. Opening with a ParamData context, or
 * receiving a ShowSystemParts event, both lead to RefreshRoleParts. That method hides the whole
 * pool, fills items in order from SystemModel, then scrolls so the requested part index is in
 * view. While a guide mask is active, scrolling and layout are frozen. The first scroll change
 * after the tip timer fires closes the unlock tip window.
 */
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    /// <summary>
    ///     组件部件（主界面栏）
    /// </summary>
    public class UIMainPartListWindow : UIWindow
    {
        /// <summary>
        /// Pooled item objects in creation order. Element 0 is handed to the guide system, so the
        /// pool must never be empty.
        /// </summary>
        private List<GameObject> m_PartPrefabList;

        /// <summary>
        /// Behaviours of the same pooled objects, index-aligned with m_PartPrefabList, so part i is
        /// always drawn by item i.
        /// </summary>
        private List<UIPartItemBehaviour> m_PartItemList;

        #region 变量

        private float m_LastUnlockTime;
        /// <summary>
        /// Set by each refresh to the system whose parts are on screen.
        /// </summary>
        private int m_CurrentSystemId;
        /// <summary>
        /// Asks the next ResetScrollPosition to show the tip on the selected part. It is cleared
        /// after every reposition, so one request serves one refresh only.
        /// </summary>
        private bool m_IsShowTip;
        /// <summary>
        /// Becomes true when the tip timer fires and is consumed by the first scroll change after
        /// that. OnClose clears it so a pending close does not carry over to the next opening.
        /// </summary>
        private bool m_IsCloseTip;

        protected ScrollRect m_ScrollScrollRect { get; private set; }

        protected GameObject m_ContentObj { get; private set; }

        protected GameObject m_PartItemObj { get; private set; }

        #endregion

        #region 初始化UI组件

        protected override void InitWidget()
        {
            base.InitWidget();

            // All three widgets come from index 0 of the bridge lists, so the bound view must
            // supply at least one scroll rect, one child object and one prefab.
            m_ScrollScrollRect = baseBridge.ScrollRects[0];
            m_ContentObj = baseBridge.ChildObjects[0];
            m_PartItemObj = baseBridge.Prefabs[0];
        }
        #endregion

        #region 销毁UI组件

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_ScrollScrollRect = null;
            m_ContentObj = null;
            m_PartItemObj = null;
        }
        #endregion

        #region 初始化窗体

        protected override void OnInit()
        {
            base.OnInit();
            GameObject partObj = null;
            m_PartPrefabList = new List<GameObject>();
            m_PartItemList = new List<UIPartItemBehaviour>();
            // The pool size of 20 caps how many parts a system can display. Items start hidden
            // until a refresh fills them.
            for (int i = 0; i < 20; i++)
            {
                partObj = UnityAPI.AddChild(m_ContentObj.transform, m_PartItemObj);
                // Zero-padded index, e.g. i = 7 gives RolePart_07.
                partObj.name = Utility.TextAPI.Format("RolePart_{0}", i.ToString("00"));
                m_PartPrefabList.Add(partObj);
                UIPartItemBehaviour itemBehaviour = UnityAPI.GetBehaviour<UIPartItemBehaviour>(partObj);
                itemBehaviour.HideUI();
                m_PartItemList.Add(itemBehaviour);
            }
            GameEntry.Model.GetModel<GuideModel>().RegisterGuide(this, m_PartPrefabList[0]);
        }

        /// <summary>
        /// 接收打开界面消息, systemId = 分系统Id,partId = 部件Id
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            // The listener is removed again in OnClose, so each open window holds one
            // registration.
            m_ScrollScrollRect.onValueChanged.AddListener(OnScrollRect);
            m_LastUnlockTime = 0;
            // The context must be a ParamData; any other value leaves data null before its fields
            // are read.
            var data = context as ParamData;
            RefreshRoleParts(data.SystemId, data.PartIndex);
            GameEntry.Event.Fire(this, UIEvent.GuideStart);
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_IsCloseTip = false;
            m_ScrollScrollRect.onValueChanged.RemoveListener(OnScrollRect);
        }
        #endregion

        #region 订阅与处理事件

        /// <summary>
        /// 订阅事件（在打开时订阅，关闭时取消订阅）
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.ShowSystemParts, RefreshSystemParts);
            GameEntry.Event.Subscribe(UIEvent.RefreshPartUnlock, OnPartUnlockMessage);
            GameEntry.Event.Subscribe(UIEvent.GuideMaskStart, OnGuideMaskStart);
            GameEntry.Event.Subscribe(UIEvent.GuideMaskEnd, OnGuideMaskEnd);
        }
        /// <summary>
        /// 取消事件订阅（在关闭界面时）
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.ShowSystemParts, RefreshSystemParts);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshPartUnlock, OnPartUnlockMessage);
            GameEntry.Event.Unsubscribe(UIEvent.GuideMaskStart, OnGuideMaskStart);
            GameEntry.Event.Unsubscribe(UIEvent.GuideMaskEnd, OnGuideMaskEnd);
        }

        /// <summary>
        /// 刷新分系统的部件列表
        /// </summary>
        private void RefreshSystemParts(object sender, GameEventArgs eventArgs)
        {
            // Both checks log and return without touching the list, so a malformed event keeps the
            // current display.
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ShowSystemParts);
                return;
            }
            EventData<int, int> eventData = eventArgs as EventData<int, int>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.ShowSystemParts);
                return;
            }
            // DataT carries the system id and DataK the part index to scroll to.
            RefreshRoleParts(eventData.DataT, eventData.DataK);
        }

        /// <summary>
        /// 刷新分系统部件解锁进度
        /// </summary>
        private void OnPartUnlockMessage(object sender, GameEventArgs eventArgs)
        {
        }

        /// <summary>
        /// 开始引导遮罩响应
        /// </summary>
        private void OnGuideMaskStart(object sender, GameEventArgs eventArgs)
        {
            // Scrolling and the layout group are both disabled so item positions stay fixed under
            // the guide mask. OnGuideMaskEnd re-enables them in reverse order.
            UnityAPI.SetEnabled(m_ScrollScrollRect, false);
            VerticalLayoutGroup component = m_ContentObj.GetComponent<VerticalLayoutGroup>();
            UnityAPI.SetEnabled(component, false);
        }

        /// <summary>
        /// 结束引导遮罩响应
        /// </summary>
        private void OnGuideMaskEnd(object sender, GameEventArgs eventArgs)
        {
            VerticalLayoutGroup component = m_ContentObj.GetComponent<VerticalLayoutGroup>();
            UnityAPI.SetEnabled(component, true);
            UnityAPI.SetEnabled(m_ScrollScrollRect, true);
        }
        #endregion

        #region 刷新分系统的部件列表
        /// <summary>
        /// 刷新分系统的部件列表
        /// </summary>
        private void RefreshRoleParts(int systemId, int partIndex)
        {
            m_CurrentSystemId = systemId;
            // 隐藏所有部件物体
            foreach (var item in m_PartItemList)
            {
                item.HideUI();
            }

            SystemModel systemModel = GameEntry.Model.GetModel<SystemModel>();
            List<PartsData> partDatas = systemModel.GetParts(systemId);
            // Items are filled from index 0. The list must hold no more than the 20 pooled items,
            // and an empty list leaves every item hidden.
            for (int i = 0, partCount = partDatas.Count; i < partCount; i++)
            {
                // 显示分系统的部件
                m_PartItemList[i].ShowUI(partDatas[i]);
            }
            ResetScrollPosition(partIndex, partDatas);
        }

        /// <summary>
        /// 设置滚动位置
        /// </summary>
        private void ResetScrollPosition(int partIndex, List<PartsData> PartList)
        {
            // Indexes below 1 snap the content back to the top.
            if (partIndex < 1)
            {
                UnityAPI.SetLocalPosition(m_ScrollScrollRect.content, Vector3.zero);
            }
            else if (partIndex > PartList.Count - 5)
            {
                // Near the end, the offset is clamped to Count - 4 rows so the list does not
                // scroll past its last items. With 10 parts, index 7 exceeds 5 and gives 6 * 280 =
                // 1680, while index 3 takes the next branch and gives 3 * 280 = 840.
                Vector3 position = Vector3.up * (PartList.Count - 4) * 280;
                UnityAPI.SetLocalPosition(m_ScrollScrollRect.content, position);
            }
            else
            {
                Vector3 position = Vector3.up * partIndex * 280;
                UnityAPI.SetLocalPosition(m_ScrollScrollRect.content, position);
            }
            // The bound check keeps the tip off indexes that have no filled item.
            if (m_IsShowTip && PartList.Count > partIndex)
            {
                m_PartItemList[partIndex].ShowPartTip();
                // Once the timer fires, the next scroll change is allowed to close the tip window.
                GameEntry.Timer.AddTimer(this, 500, () => m_IsCloseTip = true);
            }
            m_IsShowTip = false;
        }
        /// <summary>
        /// 拖动界面时，关闭小贴纸
        /// </summary>
        private void OnScrollRect(Vector2 delta)
        {
            // Scroll changes are ignored until the tip timer has set the flag. Clearing it first
            // limits this to one close attempt per tip.
            if (!m_IsCloseTip)
            {
                return;
            }
            m_IsCloseTip = false;
            if (GameEntry.UI.IsUIShow(UIInfo.UIPartUnlockTipWindow))
            {
                GameEntry.UI.CloseWindow(UIInfo.UIPartUnlockTipWindow);
            }
        }
        #endregion

        #region 参数数据

        /// <summary>
        /// 类来储存需要传入这个界面显示的参数
        /// </summary>
        public class ParamData : IReference
        {
            public int SystemId { get; private set; }
            /// <summary>
            /// Position of the part in the system's list, used for scrolling. Values below 1 show
            /// the list from the top.
            /// </summary>
            public int PartIndex { get; private set; }
            public void Init(int systemId, int partIdx)
            {
                SystemId = systemId;
                PartIndex = partIdx;
            }
            public void Clear()
            {
                SystemId = 0;
                PartIndex = 0;
            }
        }
        #endregion
    }
}
