/*
 * Shows a time-travel gain popup filled from a pooled ShowParam. The caller gets the parameter
 * from GetParam, fills it and passes it as the open context. OnOpen copies the values and releases
 * the parameter back to the pool, and closing fires a coin-fly event from the icon's position.
 */
using DG.Tweening;
using Framework.Runtime;
using UnityEngine;
using Utility;
using System;

namespace GameMain.Runtime.UI
{
    public partial class UITimeTravelGetWindow
    {
        /// <summary>
        /// A pooled argument for opening the window; Clear resets each field so a reused instance
        /// carries nothing over.
        /// </summary>
        public class ShowParam : IReference
        {
            public Action Ok_action;
            public ulong time;
            public ulong add;
            public void Clear()
            {
                Ok_action = null;
                time = 0;
                add = 0;
            }

        }
        private Action onOk;
        private ulong itemCount;
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            ShowParam param = context as ShowParam;
            // A missing or wrong-typed context returns before any field is set, so itemCount and
            // onOk keep the values from the previous open.
            if (param == null) return;
            itemCount = param.add;
            string add = Utility.Common.FormatNumber((double)param.add);  
            UGUIAPI.SetLanguage(m_CountText, 402010, add);
            UGUIAPI.SetLanguage(m_DesText, 402009, param.time);
            var item = GameEntry.Table.Item[1];
            UGUIAPI.LoadImageInAtlas(m_IconImage, item.Icon);
            onOk = param.Ok_action;
            // The parameter goes back to the pool here, so the caller must not touch it after
            // opening the window.
            ReferencePool.Release(param);
        }

        protected override void OnClose()
        {
            base.OnClose();
            // The ulong count is cast to int; in unchecked code, values above int.MaxValue wrap
            // around.
            GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, (int)itemCount, m_IconImage.transform.position);
        }
        /// <summary>
        /// The mask and close buttons do nothing, so only OK closes this popup.
        /// </summary>
        private void OnClickMaskBtn()
        {
        }
        private void OnClickCloseBtn()
        {

        }
        private void OnClickOkBtn()
        {
            // The callback runs while the window is still open, before the close fires the
            // coin-fly event.
            onOk?.Invoke();
            GameEntry.UI.CloseWindowInstance(this);
        }

        public static ShowParam GetParam()
        {
            return ReferencePool.Acquire<ShowParam>();
        }
    }
}
