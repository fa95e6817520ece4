/*
 * Builds a list of role cards under a content object and fills it from the role model each time
 * the part is shown. OnInit creates one card per row of the role table plus a trailing empty
 * prefab. ShowUI hides every card, then fills the leading ones with the model's roles in order.
 * OnEnable and OnDisable keep the unlock-sound handler subscribed only while the part is enabled.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.UI;
using UnityEngine;

namespace GameMain.Runtime.UI
{
    public class UICarListBehaviour : UIMainPartBase
    {
        private UIRoleItemBehaviour[] m_PartItemList;

        #region Widget Region

        protected GameObject m_ContentObj { get; private set; }
        protected GameObject m_UiCarItemBehaviourObj { get; private set; }
        protected GameObject m_EmptyPrefabObj { get; private set; }
        protected override void InitWidget()
        {
            base.InitWidget();
            // Slot indices follow the bridge's configured order: child 0 is the content parent,
            // prefab 0 the card template and prefab 1 the trailing filler.
            m_ContentObj = baseBridge.ChildObjects[0];
            m_UiCarItemBehaviourObj = baseBridge.Prefabs[0];
            m_EmptyPrefabObj = baseBridge.Prefabs[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_ContentObj = null;
            m_UiCarItemBehaviourObj = null;
            m_EmptyPrefabObj = null;
        }

        #endregion

        #region Logic Region

        protected override void OnInit()
        {
            base.OnInit();
            // Cards are created once here, so ShowUI only toggles and refills them. With 3 table
            // rows the cards are named Part_00 to Part_02 and the filler Part_03, so the filler
            // sorts last.
            int count = GameEntry.Table.Role.GetCount();
            m_PartItemList = new UIRoleItemBehaviour[count];
            GameObject go = null;
            for (int i = 0, max = m_PartItemList.Length; i < max; i++)
            {
                go = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_UiCarItemBehaviourObj);
                go.name = Utility.TextAPI.Format("Part_{0}", i.ToString("00"));
                m_PartItemList[i] = Utility.UnityAPI.GetBehaviour<UIRoleItemBehaviour>(go);
            }

            go = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_EmptyPrefabObj);
            go.name = Utility.TextAPI.Format("Part_{0}", m_PartItemList.Length.ToString("00"));
        }

        public override void ShowUI()
        {
            base.ShowUI();

            // Hiding every card first keeps cards past the model's count hidden. The loop below
            // indexes cards by model position, so the model must not return more roles than the
            // table has rows.
            foreach (var item in m_PartItemList)
            {
                item.HideUI();
            }

            var list = GameEntry.Model.GetModel<RoleModel>().GetAll();
            for (int i = 0, max = list.Count; i < max; i++)
            {
                m_PartItemList[i].ShowUI(list[i]);
            }
        }

        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.RoleUnlockSuccess, OnRoleUnlockSuccess);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.RoleUnlockSuccess, OnRoleUnlockSuccess);
        }

        public override void ResetPosition()
        {
            base.ResetPosition();
            RectTransform rect = m_ContentObj.GetComponent<RectTransform>();
            if (null != rect)
            {
                // Only y is reset to 0; x and depth are kept.
                rect.localPosition = new Vector3(rect.localPosition.x, 0, rect.localPosition.z);
            }
        }

        private void OnRoleUnlockSuccess(object sender, GameEventArgs eventArgs)
        {
            SoundManagerExtend.PlaySound(GameEntry.Sound, SoundDefine.NewRoleUnLock);
        }
        #endregion
    }
}
