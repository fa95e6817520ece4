/*
 * Builds a fixed pool of 30 part items and one trailing empty-prefab child under the content
 * object once, in OnInit. Each ShowUI hides the whole pool, then fills slots in order from the
 * parts SystemModel returns for the first entry of the current role's SystemList. OnInit uses the
 * content object and the two prefabs that InitWidget reads from baseBridge, so InitWidget must
 * have run first. After filling the slots it fires GuideStart. While enabled, it resets the
 * content's vertical position whenever GuideMaskStart arrives.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIPartListBehaviour : UIMainPartBase
    {
        protected GameObject m_ContentObj { get; private set; }
        protected GameObject m_UiPartItemBehaviourObj { get; private set; }
        protected GameObject m_EmptyPrefabObj { get; private set; }
        /// <summary>
        /// Item views indexed by display order, created once in OnInit and reused by every ShowUI.
        /// </summary>
        private UIPartItemBehaviour[] m_PartItemList;
        private RoleData roleData;

        protected override void OnInit()
        {
            base.OnInit();
            // The pool size is fixed here, and ShowUI writes list entry i into slot i, so the part
            // list it shows is bounded by these 30 slots.
            m_PartItemList = new UIPartItemBehaviour[30];
            GameObject uiPartItemBehaviourObj = null;
            for (int i = 0, length = m_PartItemList.Length; i < length; i++)
            {
                uiPartItemBehaviourObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_UiPartItemBehaviourObj);
                // The two-digit format gives the names Part_00 through Part_29.
                uiPartItemBehaviourObj.name = Utility.TextAPI.Format("Part_{0}", i.ToString("00"));
                m_PartItemList[i] = Utility.UnityAPI.GetBehaviour<UIPartItemBehaviour>(uiPartItemBehaviourObj);
                // Only slot 0 is registered with RegisterGuide, so it is the first displayed part
                // that takes part in the guide.
                if (0 == i)
                {
                    m_PartItemList[i].RegisterGuide();
                }
            }
            // Added after the loop, so the empty prefab is the last child; it is named from the
            // pool length, giving Part_30.
            uiPartItemBehaviourObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_EmptyPrefabObj);
            uiPartItemBehaviourObj.name = Utility.TextAPI.Format("Part_{0}", m_PartItemList.Length.ToString("00"));
        }

        public override void ShowUI()
        {
            base.ShowUI();
            // Hiding every slot first clears items from an earlier show that the new, possibly
            // shorter, list does not overwrite.
            foreach (var item in m_PartItemList)
            {
                item.HideUI();
            }
            roleData = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            var list = GameEntry.Model.GetModel<SystemModel>().GetParts(roleData.SystemList[0]);
            for (int i = 0, length = list.Count; i < length; i++)
            {
                m_PartItemList[i].ShowUI(list[i]);
            }
            // Fired only after the slots are filled, so anything reacting to GuideStart sees the
            // populated list.
            GameEntry.Event.FireNow(this, UIEvent.GuideStart);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Subscribed in OnEnable and removed in OnDisable, so position resets happen only
            // while this list is active.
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
                // Only y is set to 0; x and z are kept, so just the vertical offset of the content
                // is undone.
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
            m_UiPartItemBehaviourObj = baseBridge.Prefabs[0];
            m_EmptyPrefabObj = baseBridge.Prefabs[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_ContentObj = null;
            m_UiPartItemBehaviourObj = null;
            m_EmptyPrefabObj = null;
        }
    }
}
