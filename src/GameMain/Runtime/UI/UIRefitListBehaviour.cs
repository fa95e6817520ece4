/*
 * Builds a fixed pool of 30 refit items plus one trailing empty-prefab child under the content
 * object in OnInit, after InitWidget has read the content object and both prefabs from baseBridge.
 * ShowUI hides the whole pool, then fills slots in order from RefitModel's refits for the current
 * role's Id. It stops with everything hidden when there is no current role. ResetPosition returns
 * the content to local y 0.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIRefitListBehaviour : UIMainPartBase
    {
        protected GameObject m_ContentObj { get; private set; }
        protected GameObject m_UiRefitItemBehaviourObj { get; private set; }
        protected GameObject m_EmptyPrefabObj { get; private set; }
        /// <summary>
        /// Slots indexed by display order and reused across shows; the name is shared with the part
        /// list even though it holds refit items.
        /// </summary>
        private UIRefitItemBehaviour[] m_PartItemList;
        private RoleData roleData;

        protected override void OnInit()
        {
            base.OnInit();
            // Fixed pool size: a role with more than 30 refits shows only its first 30.
            m_PartItemList = new UIRefitItemBehaviour[30];
            GameObject uiPartItemBehaviourObj = null;
            for (int i = 0, length = m_PartItemList.Length; i < length; i++)
            {
                uiPartItemBehaviourObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_UiRefitItemBehaviourObj);
                // The two-digit format gives Part_00 through Part_29.
                uiPartItemBehaviourObj.name = Utility.TextAPI.Format("Part_{0}", i.ToString("00"));
                m_PartItemList[i] = Utility.UnityAPI.GetBehaviour<UIRefitItemBehaviour>(uiPartItemBehaviourObj);
            }
            // The empty prefab goes in last, named from the pool length as Part_30, so it follows
            // every item slot.
            uiPartItemBehaviourObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_EmptyPrefabObj);
            uiPartItemBehaviourObj.name = Utility.TextAPI.Format("Part_{0}", m_PartItemList.Length.ToString("00"));
        }

        public override void ShowUI()
        {
            base.ShowUI();
            // All slots are hidden before the role check, so a missing role leaves an empty list
            // rather than stale items.
            foreach (var item in m_PartItemList)
            {
                item.HideUI();
            }
            roleData = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            if (null == roleData)
            {
                return;
            }
            List<RefitData> list = GameEntry.Model.GetModel<RefitModel>().GetRefitsByRoleId(roleData.Id);
            // The bound is the smaller of the refit count and the pool length; for example, 35
            // refits fill slots 0 to 29.
            for (int i = 0, length = Mathf.Min(list.Count, m_PartItemList.Length); i < length; i++)
            {
                m_PartItemList[i].ShowUI(list[i]);
            }
        }

        public override void ResetPosition()
        {
            base.ResetPosition();
            RectTransform rectTransform = m_ContentObj.GetComponent<RectTransform>();
            if (null != rectTransform)
            {
                // Keeps x and z and zeroes only the vertical offset of the content.
                rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, 0f, rectTransform.localPosition.z);
            }
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_ContentObj = baseBridge.ChildObjects[0];
            m_UiRefitItemBehaviourObj = baseBridge.Prefabs[0];
            m_EmptyPrefabObj = baseBridge.Prefabs[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_ContentObj = null;
            m_UiRefitItemBehaviourObj = null;
            m_EmptyPrefabObj = null;
        }
    }
}
