/*
 * Lists the skills of the current role using a fixed pool of 80 items built once in OnInit.
 * Opening the window and every RefreshRole event both go through RefreshSkill. That method hides
 * the pool, then fills items in order from the SkillModel entries for the current role id. Closing
 * hides all items, and guide mask events freeze scrolling and layout while the mask is up.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Utility;

namespace GameMain.Runtime.UI
{
    /// <summary>
    /// 战机技能列表界面
    /// </summary>
    public class UIMainSkillListWindow : UIWindow
    {
        /// <summary>
        /// Both models are cached in OnInit, so RefreshSkill depends on OnInit having run first.
        /// </summary>
        private GameModel m_GameModel;
        private SkillModel m_SkillModel;
        #region 变量
        private List<GameObject> m_SkillPrefabList;
        /// <summary>
        /// Index-aligned with m_SkillPrefabList, so skill i is always drawn by item i.
        /// </summary>
        private List<UISkillItemBehaviour> m_SkillItemList;

        protected ScrollRect m_SkillScrollScrollRect { get; private set; }

        protected GameObject m_SkillContentObj { get; private set; }

        protected GameObject m_SkillItemObj { get; private set; }
        #endregion

        protected override void InitWidget()
        {
            base.InitWidget();

            // All three widgets come from index 0 of the bridge lists.
            m_SkillScrollScrollRect = baseBridge.ScrollRects[0];
            m_SkillContentObj = baseBridge.ChildObjects[0];
            m_SkillItemObj = baseBridge.Prefabs[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_SkillScrollScrollRect = null;
            m_SkillContentObj = null;
            m_SkillItemObj = null;
        }
        #region 初始化窗体
        protected override void OnInit()
        {
            base.OnInit();
            m_GameModel = GameEntry.Model.GetModel<GameModel>();
            m_SkillModel = GameEntry.Model.GetModel<SkillModel>();
            GameObject skillObj = null;
            m_SkillPrefabList = new List<GameObject>();
            m_SkillItemList = new List<UISkillItemBehaviour>();
            // The pool of 80 caps how many skills can be shown, and each item starts hidden.
            for (int i = 0; i < 80; i++)
            {
                skillObj = UnityAPI.AddChild(m_SkillContentObj.transform, m_SkillItemObj);
                // Zero-padded index, e.g. i = 5 gives SkillItem_05.
                skillObj.name = "SkillItem_" + i.ToString("00");
                m_SkillPrefabList.Add(skillObj);
                UISkillItemBehaviour itemBehaviour = UnityAPI.GetBehaviour<UISkillItemBehaviour>(skillObj);
                itemBehaviour.HideUI();
                m_SkillItemList.Add(itemBehaviour);
            }
            // The guide is given the third pooled item, so the pool must hold at least three.
            GameEntry.Model.GetModel<GuideModel>().RegisterGuide(this, m_SkillPrefabList[2]);
        }

        /// <summary>
        /// 接收打开界面消息
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            RefreshSkill();
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Items are hidden on close, and OnOpen refills them through RefreshSkill.
            foreach (var item in m_SkillItemList)
            {
                item.HideUI();
            }
        }
        #endregion

        #region 订阅与处理事件

        /// <summary>
        /// 订阅事件（在打开时订阅，关闭时取消订阅）
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.RefreshRole, RefreshRole);
            GameEntry.Event.Subscribe(UIEvent.GuideMaskStart, OnGuideMaskStart);
            GameEntry.Event.Subscribe(UIEvent.GuideMaskEnd, OnGuideMaskEnd);
        }

        /// <summary>
        /// 取消事件订阅（在关闭界面时）
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.RefreshRole, RefreshRole);
            GameEntry.Event.Unsubscribe(UIEvent.GuideMaskStart, OnGuideMaskStart);
            GameEntry.Event.Unsubscribe(UIEvent.GuideMaskEnd, OnGuideMaskEnd);
        }

        /// <summary>
        /// 刷新角色属性
        /// </summary>
        private void RefreshRole(object sender, GameEventArgs eventArgs)
        {
            // Any role refresh rebuilds the whole skill list; the event arguments are not read.
            RefreshSkill();
        }
        /// <summary>
        /// 开始引导遮罩响应
        /// </summary>
        private void OnGuideMaskStart(object sender, GameEventArgs eventArgs)
        {
            // Disabling both keeps item positions fixed while the guide mask is shown.
            // OnGuideMaskEnd restores them in reverse order.
            UnityAPI.SetEnabled(m_SkillScrollScrollRect, false);
            VerticalLayoutGroup group = m_SkillContentObj.GetComponent<VerticalLayoutGroup>();
            UnityAPI.SetEnabled(group, false);
        }

        /// <summary>
        /// 结束引导遮罩响应
        /// </summary>
        private void OnGuideMaskEnd(object sender, GameEventArgs eventArgs)
        {
            VerticalLayoutGroup group = m_SkillContentObj.GetComponent<VerticalLayoutGroup>();
            UnityAPI.SetEnabled(group, true);
            UnityAPI.SetEnabled(m_SkillScrollScrollRect, true);
        }
        #endregion

        #region 刷新技能列表信息

        /// <summary>
        /// 刷新技能列表
        /// </summary>
        private void RefreshSkill()
        {
            // 隐藏所有技能物体
            foreach (var item in m_SkillItemList)
            {
                item.HideUI();
            }
            // The returned list must hold no more than 80 entries, the pool size. An empty list
            // leaves every item hidden.
            List<SkillData> skillDatas = m_SkillModel.GetSkillsByRoleId(m_GameModel.CurrentRole.Id);
            for (int i = 0, skillCount = skillDatas.Count; i < skillCount; i++)
            {
                m_SkillItemList[i].ShowUI(skillDatas[i]);
            }
        }
        #endregion
    }
}
