/*
 * Lists roles in a scrolling window. OnInit clones one item object per role table row under the
 * content object. OnOpen hides every item and then fills the first ones with the role model's
 * data, and OnClose hides them again. While enabled, the window listens for the
 * role-unlock-success event, which closes it and plays a sound; the close and back buttons also
 * just close it.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIRoleListWindow : UIWindow, IPointClick
    {
        protected UnityEngine.UI.Button m_CloseBtn { get; private set; }

        protected UnityEngine.UI.Button m_BackBtn { get; private set; }

        protected UnityEngine.UI.ScrollRect m_ScrollScrollRect { get; private set; }

        protected UnityEngine.GameObject m_ContentObj { get; private set; }

        protected UnityEngine.GameObject m_RoleItemObj { get; private set; }
        /// <summary>
        /// Item objects and their behaviours are added in the same loop step, so index i of both
        /// lists refers to the same item.
        /// </summary>
        List<GameObject> rolePrefabList;
        List<UIRoleItemBehaviour> roleScriptList;

        /// <summary>
        /// Builds the items once for the window's life and reuses them on every open; it reads
        /// m_ContentObj and m_RoleItemObj, so these must already be bound. With 4 table rows, 4
        /// items are created.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            rolePrefabList = new List<GameObject>();
            roleScriptList = new List<UIRoleItemBehaviour>();
            int roleNum = GameEntry.Table.Role.GetCount();
            GameObject roleObj = null;
            for (int i = 0; i < roleNum; i++)
            {
                roleObj = Utility.UnityAPI.AddChild(m_ContentObj.transform, m_RoleItemObj);
                rolePrefabList.Add(roleObj);
                UIRoleItemBehaviour behaviour = Utility.UnityAPI.GetBehaviour<UIRoleItemBehaviour>(roleObj);
                roleScriptList.Add(behaviour);
            }
        }
        /// <summary>
        /// Hiding everything first clears items left over from an earlier open; then item i shows
        /// role i. The model list must have no more entries than the items built from the table, or
        /// roleScriptList[i] is out of range.
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            foreach(UIRoleItemBehaviour script in roleScriptList)
            {
                script.HideUI();
            }
            List<RoleData> roleDataList =  GameEntry.Model.GetModel<RoleModel>().GetAll();
            int roleCount = roleDataList.Count;
            for(int i = 0; i < roleCount; i++)
            {
                roleScriptList[i].ShowUI(roleDataList[i]);
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            foreach (UIRoleItemBehaviour script in roleScriptList)
            {
                script.HideUI();
            }
        }

        /// <summary>
        /// The handler is subscribed here and unsubscribed in OnDisable, so it is registered only
        /// while the window is enabled.
        /// </summary>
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
        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        private void OnClickBackBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        /// <summary>
        /// Closes before playing the unlock sound; the event is handled whichever window or sender
        /// fired it.
        /// </summary>
        private void OnRoleUnlockSuccess(object sender, GameEventArgs eventArgs)
        {
            GameEntry.UI.CloseWindowInstance(this);
            SoundManagerExtend.PlaySound(GameEntry.Sound, SoundDefine.NewRoleUnLock);
        }
        #region Designer

        protected override void InitWidget()
        {
            base.InitWidget();

            this.m_CloseBtn = baseBridge.Buttons[0];

            this.m_BackBtn = baseBridge.Buttons[1];

            this.m_ScrollScrollRect = baseBridge.ScrollRects[0];

            this.m_ContentObj = baseBridge.ChildObjects[0];

            this.m_RoleItemObj = baseBridge.Prefabs[0];
        }

        /// <summary>
        /// Releases the widget references only; the item objects and behaviour lists built in
        /// OnInit stay in place.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            this.m_CloseBtn = null;

            this.m_BackBtn = null;

            this.m_ScrollScrollRect = null;

            this.m_ContentObj = null;

            this.m_RoleItemObj = null;
        }

        /// <summary>
        /// Routes a click to the close or back handler by comparing GameObjects; both handlers
        /// close the window, and any other object is ignored.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == this.m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            if (button == this.m_BackBtn.gameObject)
            {
                OnClickBackBtn();
                return;
            }
        }
        #endregion
    }
}
