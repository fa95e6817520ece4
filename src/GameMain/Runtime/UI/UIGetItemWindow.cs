/*
 * Shows a popup for one received item, with its icon, formatted count and description. It opens
 * with a pooled ShowParam that carries the item and an OK callback. OnOpen looks the item up in
 * the item table and fills the widgets. The OK button runs the callback, closes the window and
 * fires a close event. When the window closes, coin and diamond items fire a fly animation from
 * the icon's position.
 */
using Framework.Runtime;
using System;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public class UIGetItemWindow : Framework.Runtime.UI.UIWindow, UnityEngine.UI.IPointClick
    {
        private Action onOk;
        private GameMain.Runtime.Modules.Custom.ItemInfo itemInfo;

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            ShowParam data = context as ShowParam;
            if (data == null)
            {
                return;
            }
            // Null data or a null item returns here, leaving itemInfo and onOk as they were.
            if (data.info == null)
            {
                return;
            }
            // itemInfo is stored before the table lookup, so OnClose still fires its animation
            // event even if the lookup below returns null and the widgets stay unfilled.
            itemInfo = data.info;
            GameMain.Runtime.Table.Tab_Item displayData = GameEntry.Table.Item[data.info.ItemId];
            if (displayData == null)
            {
                return;
            }
            // The same formatted count feeds both the count text and the description.
            var count = Utility.Common.FormatNumber((decimal)data.info.ItemCount);
            // The description key is 406000 plus the item's table ID, so item 2 reads key 406002,
            // with the count as its argument.
            string desString = GameEntry.Table.Language.GetString(406000 + displayData.Id, count);
            UGUIAPI.LoadImageInAtlas(m_IconImage, displayData.Icon);
            UGUIAPI.SetLanguage(m_CountText, ELanguage.Common, count);
            UGUIAPI.SetText(m_DesText, desString);

            onOk = data.Ok_action;
            // Released after the item and callback are copied out. itemInfo keeps the ItemInfo
            // reference itself, not the param.
            ReferencePool.Release<ShowParam>(data);
        }

        protected override void OnClose()
        {
            base.OnClose();
            if (itemInfo == null)
            {
                return;
            }
            // Only IDs 1 and 2 animate. The count is cast to int and the animation starts at the
            // icon's world position.
            if (itemInfo.ItemId == 1)
            {
                GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, (int)itemInfo.ItemCount, this.m_IconImage.transform.position);
            }
            else if (itemInfo.ItemId == 2)
            {
                GameEntry.Event.Fire(this, UIEvent.FlyDiamondAnimation, (int)itemInfo.ItemCount, this.m_IconImage.transform.position);
            }
        }

        // 点击空白
        private void OnClickMaskBtn()
        {
        }

        // 点击关闭按钮
        private void OnClickCloseBtn()
        {
        }

        /// <summary>
        /// The mask and close handlers are empty, so OK is the only click that dismisses this
        /// popup. It runs the callback, then makes the close request, then fires the close event.
        /// </summary>
        private void OnClickOkBtn()
        {
            if (onOk != null)
            {
                onOk();
            }
            GameEntry.UI.CloseWindowInstance(this);
            GameEntry.Event.Fire(this, UIEvent.CloseUIGetItemWindow);
        }

        /// <summary>
        /// Pooled param. OnOpen releases it when it gets a valid item, so the caller should not
        /// keep it after opening.
        /// </summary>
        public static ShowParam GetParam()
        {
            return ReferencePool.Acquire<ShowParam>();
        }

        public class ShowParam : IReference
        {
            public Action Ok_action;
            public GameMain.Runtime.Modules.Custom.ItemInfo info;

            /// <summary>
            /// Drops both references so a pooled param does not keep the callback or the item
            /// alive.
            /// </summary>
            public void Clear()
            {
                Ok_action = null;
                info = null;
            }
        }

        //-------------------------------------------------
        protected UnityEngine.UI.Text m_CountText { get; private set; }
        protected UnityEngine.UI.Text m_DesText { get; private set; }
        protected UnityEngine.UI.Text m_OkText { get; private set; }
        protected UnityEngine.UI.Image m_IconImage { get; private set; }
        protected UnityEngine.UI.Button m_MaskBtn { get; private set; }
        protected UnityEngine.UI.Button m_CloseBtn { get; private set; }
        protected UnityEngine.UI.Button m_OkBtn { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_CountText = this.baseBridge.Texts[0];
            m_DesText = this.baseBridge.Texts[1];
            m_OkText = this.baseBridge.Texts[2];
            m_IconImage = this.baseBridge.Images[0];
            m_MaskBtn = this.baseBridge.Buttons[0];
            m_CloseBtn = this.baseBridge.Buttons[1];
            m_OkBtn = this.baseBridge.Buttons[2];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_CountText = null;
            m_DesText = null;
            m_OkText = null;
            m_IconImage = null;
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_OkBtn = null;
        }
        /// <summary>
        /// Dispatches by comparing the clicked object with each bound button. Unknown objects are
        /// ignored.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == this.m_MaskBtn.gameObject) { OnClickMaskBtn(); return; }
            if (button == this.m_CloseBtn.gameObject) { OnClickCloseBtn(); return; }
            if (button == this.m_OkBtn.gameObject) { OnClickOkBtn(); return; }
        }
        //-------------------------------------------------
    }
}
