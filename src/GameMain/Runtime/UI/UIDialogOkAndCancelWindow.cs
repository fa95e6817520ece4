/*
 * Shows a two-choice or single-choice confirmation dialog set up by a pooled ShowParam. A caller
 * takes a param from GetParam, fills in texts, callbacks and type, and passes it as the open
 * context. OnOpen copies what it needs into the window and its widgets, then returns the param to
 * the pool. Button clicks arrive through OnClick, run the stored callback and close the window.
 * OnClose then drops the callbacks and fires a fly animation event for each listed reward item.
 */
using Framework.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public class UIDialogOkAndCancelWindow : Framework.Runtime.UI.UIWindow, UnityEngine.UI.IPointClick
    {
        private Action leftAction;
        private Action rightAction;
        private List<GameMain.Runtime.Modules.Custom.ItemInfo> itemInfos;

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            // A missing or wrongly typed context leaves the window's fields and widgets as they
            // were.
            ShowParam data = context as ShowParam;
            if (data == null)
            {
                return;
            }

            // userData is optional. Anything other than a list of ItemInfo becomes null here, and
            // then closing fires no reward animations.
            itemInfos = data.userData as List<GameMain.Runtime.Modules.Custom.ItemInfo>;
            // The OK button reuses the right button's text key, and the OK click also runs the
            // right callback, so OkOnly acts like the right choice.
            UGUIAPI.SetLanguage(m_OkText, data.rightText);
            UGUIAPI.SetLanguage(m_LeftText, data.leftText);
            UGUIAPI.SetLanguage(m_RightText, data.rightText);

            UGUIAPI.SetText(m_TitleText, data.title);
            UGUIAPI.SetText(m_ContentText, data.content);

            // A null or empty title hides the title text instead of showing a blank line.
            bool isShowTitle = !string.IsNullOrEmpty(data.title);
            UnityAPI.SetActive(m_TitleText, isShowTitle);
            UnityAPI.SetActive(m_CloseBtn, data.showCloseBtn);

            leftAction = data.leftAction;
            rightAction = data.rightAction;
            // OkAndCancel hides the OK button; OkOnly shows only the OK button.
            switch (data.type)
            {
                case EType.OkAndCancel:
                    UnityAPI.SetActive(m_OkBtn, false);
                    UnityAPI.SetActive(m_LeftBtn, true);
                    UnityAPI.SetActive(m_RightBtn, true);
                    break;
                case EType.OkOnly:
                    UnityAPI.SetActive(m_OkBtn, true);
                    UnityAPI.SetActive(m_LeftBtn, false);
                    UnityAPI.SetActive(m_RightBtn, false);
                    break;
            }
            // The param is released only after every value has been copied out, since it can be
            // handed to another caller once it is back in the pool.
            ReferencePool.Release<ShowParam>(data);
        }

        // 点击空白
        private void OnClickMaskBtn()
        {
        }

        // 点击关闭按钮
        private void OnClickCloseBtn()
        {
            // Closing with the close button runs neither callback.
            GameEntry.UI.CloseWindowInstance(this);
        }

        //点击左边置灰按钮
        private void OnClickLeftBtn()
        {
            if (leftAction != null)
            {
                // The callback runs first and the close request follows, whether or not a callback
                // was set.
                leftAction();
            }
            GameEntry.UI.CloseWindowInstance(this);
        }

        //点击右边功能按钮
        private void OnClickRightBtn()
        {
            if (rightAction != null)
            {
                rightAction();
            }
            GameEntry.UI.CloseWindowInstance(this);
        }

        // 点击确定按钮
        private void OnClickOkBtn()
        {
            // The OK button has no callback of its own and runs the right callback, like the right
            // button.
            if (rightAction != null)
            {
                rightAction();
            }
            GameEntry.UI.CloseWindowInstance(this);
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Callbacks are dropped on close so the window holds no reference to the caller's
            // delegates afterwards.
            leftAction = null;
            rightAction = null;
            if (itemInfos != null)
            {
                foreach (var info in itemInfos)
                {
                    // Item 1 fires the coin animation with its count, item 2 the diamond animation
                    // with its count, and item 101 the coin animation with a fixed 10000. Other
                    // IDs fire nothing. Counts are cast to int, and every event starts from this
                    // window's position.
                    switch (info.ItemId)
                    {
                        case 1:
                            GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, (int)info.ItemCount, this.transform.position);
                            break;
                        case 2:
                            GameEntry.Event.Fire(this, UIEvent.FlyDiamondAnimation, (int)info.ItemCount, this.transform.position);
                            break;
                        case 101:
                            GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, 10000, this.transform.position);
                            break;
                    }
                }
            }
            itemInfos = null;
        }

        /// <summary>
        /// Takes a ShowParam from the pool. OnOpen gives it back, so callers must not keep or reuse
        /// it after opening the window.
        /// </summary>
        public static ShowParam GetParam()
        {
            return ReferencePool.Acquire<ShowParam>();
        }

        public class ShowParam : IReference
        {
            public int leftText;
            public int rightText;
            public string title;
            public string content;
            public bool showCloseBtn;
            public Action leftAction;
            public Action rightAction;
            public EType type;
            public object userData;

            /// <summary>
            /// The constructor calls Clear, so a new instance already has the defaults: both text
            /// keys, empty title and content, OkAndCancel and the close button shown.
            /// </summary>
            public ShowParam()
            {
                Clear();
            }
            public void Clear()
            {
                // These two numbers are the text keys OnOpen passes to SetLanguage for the left
                // and right button texts.
                this.leftText = 403001;
                this.rightText = 403000;
                this.title = string.Empty;
                this.content = string.Empty;
                this.leftAction = null;
                this.rightAction = null;
                this.type = EType.OkAndCancel;
                this.showCloseBtn = true;
                this.userData = null;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public enum EType
        {
            OkAndCancel = 0,
            OkOnly = 1,
        }
        //-------------------------------------------------
        protected UnityEngine.UI.Text m_TitleText { get; private set; }
        protected UnityEngine.UI.Text m_ContentText { get; private set; }
        protected UnityEngine.UI.Text m_LeftText { get; private set; }
        protected UnityEngine.UI.Text m_RightText { get; private set; }
        protected UnityEngine.UI.Text m_OkText { get; private set; }
        protected UnityEngine.UI.Button m_MaskBtn { get; private set; }
        protected UnityEngine.UI.Button m_CloseBtn { get; private set; }
        protected UnityEngine.UI.Button m_LeftBtn { get; private set; }
        protected UnityEngine.UI.Button m_RightBtn { get; private set; }
        protected UnityEngine.UI.Button m_OkBtn { get; private set; }

        /// <summary>
        /// Each index must match the entry order in baseBridge. A shifted entry binds the wrong
        /// widget without raising an error.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            m_TitleText = this.baseBridge.Texts[0];
            m_ContentText = this.baseBridge.Texts[1];
            m_LeftText = this.baseBridge.Texts[2];
            m_RightText = this.baseBridge.Texts[3];
            m_OkText = this.baseBridge.Texts[4];
            m_MaskBtn = this.baseBridge.Buttons[0];
            m_CloseBtn = this.baseBridge.Buttons[1];
            m_LeftBtn = this.baseBridge.Buttons[2];
            m_RightBtn = this.baseBridge.Buttons[3];
            m_OkBtn = this.baseBridge.Buttons[4];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_TitleText = null;
            m_ContentText = null;
            m_LeftText = null;
            m_RightText = null;
            m_OkText = null;
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_LeftBtn = null;
            m_RightBtn = null;
            m_OkBtn = null;
        }
        /// <summary>
        /// Dispatches a click by comparing the clicked object with each button in turn. The first
        /// match handles it, unknown objects are ignored, and the mask button does nothing.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == this.m_MaskBtn.gameObject) { OnClickMaskBtn(); return; }
            if (button == this.m_CloseBtn.gameObject) { OnClickCloseBtn(); return; }
            if (button == this.m_LeftBtn.gameObject) { OnClickLeftBtn(); return; }
            if (button == this.m_RightBtn.gameObject) { OnClickRightBtn(); return; }
            if (button == this.m_OkBtn.gameObject) { OnClickOkBtn(); return; }
        }
        //-------------------------------------------------
    }
}
