/*
 * Builds a fixed pool of 60 skill items plus one trailing empty-prefab child under the content
 * object in OnInit, and caches GameModel and SkillModel there. ShowUI hides the whole pool, then
 * fills slots in order from SkillModel's skills for the current role's Id. After filling, it fires
 * GuideStart. While enabled, a GuideMaskStart event resets the content's vertical position. OnInit
 * needs the content object and prefabs that InitWidget reads from baseBridge.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIUpgradeListBehaviour : UIMainPartBase
    {
        protected GameObject m_ContentObj { get; private set; }
        protected GameObject m_UiSkillItemBehaviourObj { get; private set; }
        protected GameObject m_EmptyPrefabObj { get; private set; }
        /// <summary>
        /// Skill item slots indexed by display order, created once and reused for every ShowUI.
        /// </summary>
        private UISkillItemBehaviour[] m_PartItemList;
        private GameModel m_GameModel;
        private SkillModel m_SkillModel;

        protected override void OnInit()
        {
            base.OnInit();
            // Twice the part list's size; ShowUI writes skill i into slot i, so the skills shown
            // are bounded by these 60 slots.
            m_PartItemList = new UISkillItemBehaviour[60];
            // Both models are cached once here and reused by every ShowUI.
            m_GameModel = GameEntry.Model.GetModel<GameModel>();
            m_SkillModel = GameEntry.Model.GetModel<SkillModel>();
            GameObject uiPartItemBehaviourObj = null;
            for (int i = 0, length = m_PartItemList.Length; i < length; i++)
            {
                uiPartItemBehaviourObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_UiSkillItemBehaviourObj);
                // The two-digit format gives Part_00 through Part_59.
                uiPartItemBehaviourObj.name = Utility.TextAPI.Format("Part_{0}", i.ToString("00"));
                m_PartItemList[i] = Utility.UnityAPI.GetBehaviour<UISkillItemBehaviour>(uiPartItemBehaviourObj);
                // Only the third slot, index 2, is registered with RegisterGuide.
                if (2 == i)
                {
                    m_PartItemList[i].RegisterGuide();
                }
            }
            // Added last, so the empty prefab follows every slot; it is named from the pool length
            // as Part_60.
            uiPartItemBehaviourObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_EmptyPrefabObj);
            uiPartItemBehaviourObj.name = Utility.TextAPI.Format("Part_{0}", m_PartItemList.Length.ToString("00"));
        }

        public override void ShowUI()
        {
            base.ShowUI();
            // Every slot is hidden first, so items from an earlier, longer skill list do not stay
            // visible.
            foreach (var item in m_PartItemList)
            {
                item.HideUI();
            }
            var list = m_SkillModel.GetSkillsByRoleId(m_GameModel.CurrentRole.Id);
            for (int i = 0, length = list.Count; i < length; i++)
            {
                m_PartItemList[i].ShowUI(list[i]);
            }
            // Fired after the slots are filled, so the slot registered for the guide already holds
            // its skill.
            GameEntry.Event.FireNow(this, UIEvent.GuideStart);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Listening only while enabled means GuideMaskStart resets the position only when this
            // list is active.
            GameEntry.Event.Subscribe(UIEvent.GuideMaskStart, OnGuideMaskStart);
        }
        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.GuideMaskStart, OnGuideMaskStart);
        }

        public override void ResetPosition()
        {
            base.ResetPosition();
            RectTransform rectTransform = m_ContentObj.GetComponent<RectTransform>();
            if (null != rectTransform)
            {
                // Zeroes only the vertical offset and keeps x and z.
                rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, 0f, rectTransform.localPosition.z);
            }
        }

        private void OnGuideMaskStart(object sender, GameEventArgs eventArgs)
        {
            ResetPosition();
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_ContentObj = baseBridge.ChildObjects[0];
            m_UiSkillItemBehaviourObj = baseBridge.Prefabs[0];
            m_EmptyPrefabObj = baseBridge.Prefabs[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_ContentObj = null;
            m_UiSkillItemBehaviourObj = null;
            m_EmptyPrefabObj = null;
        }
    }
}
