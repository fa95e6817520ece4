/*
 * Shows a brief toast, either plain text or a money line with its background, and closes it after
 * a fixed timer. The caller fills a pooled ParamData through Init and opens the window with it.
 * OnOpen picks which group to show from the toast type, releases the param and schedules
 * OnTweenFinish to close the window.
 */
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public class UIToastWindow : UIWindow
    {
        public class ParamData : IReference
        {
            public EToastType ToastType { get; private set; }
            public string Content { get; private set; }
            public int ItemId { get; private set; }

            public void Init(EToastType eType, string content, int itemId = 0)
            {
                this.ToastType = eType;
                this.Content = content;
                this.ItemId = itemId;
            }

            /// <summary>
            /// Resets the type to None, which OnOpen treats as showing neither group.
            /// </summary>
            public void Clear()
            {
                ToastType = EToastType.None;
                Content = string.Empty;
                ItemId = 0;
            }
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            var data = context as ParamData;
            // A missing param returns before the close timer is scheduled, so the window then
            // stays open until something else closes it.
            if (data == null)
            {
                return;
            }
            
            // All three elements are hidden first, so a None type shows an empty toast and a
            // reused window keeps nothing from its last type.
            Utility.UnityAPI.SetActive(m_NormalObj,false);
            Utility.UnityAPI.SetActive(m_ItemObj,false);
            Utility.UnityAPI.SetActive(m_ItemBGImage,false);
            switch (data.ToastType)
            {
                // Normal writes the content into the plain text. Money writes it into the coin
                // text and also shows the item background.
                case EToastType.Normal: 
                    Utility.UGUIAPI.SetText(m_ContentText,data.Content);
                    Utility.UnityAPI.SetActive(m_NormalObj,true);
                    break;
                case EToastType.Money:
                    Utility.UGUIAPI.SetText(m_CoinText,data.Content);
                    Utility.UnityAPI.SetActive(m_ItemObj, true);
                    Utility.UnityAPI.SetActive(m_ItemBGImage, true);
                    break;
            }
            
            ReferencePool.Release(data);
            // When the 2000 timer fires, OnTweenFinish closes the window. The toast's lifetime
            // comes from this timer, not from a tween event.
            GameEntry.Timer.AddTimer(this, 2000, OnTweenFinish);
        }

        private void OnTweenFinish()
        {
            GameEntry.UI.CloseWindowInstance(this);

        }

        //-------------------------------------------------
        protected UnityEngine.UI.Text m_ContentText { get; private set; }
        protected UnityEngine.UI.Text m_CoinText { get; private set; }
        protected UnityEngine.UI.Image m_CoinImage { get; private set; }
        protected UnityEngine.UI.Image m_ItemBGImage { get; private set; }
        protected UnityEngine.GameObject m_NormalObj { get; private set; }
        protected UnityEngine.GameObject m_ItemObj { get; private set; }
        protected DG.Tweening.DOTweenAnimation m_ContentTween { get; private set; }

        /// <summary>
        /// Each index must match the entry order in baseBridge.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            m_ContentText = this.baseBridge.Texts[0];
            m_CoinText = this.baseBridge.Texts[1];
            m_CoinImage = this.baseBridge.Images[0];
            m_ItemBGImage = this.baseBridge.Images[1];
            m_NormalObj = this.baseBridge.ChildObjects[0];
            m_ItemObj = this.baseBridge.ChildObjects[1];
            m_ContentTween = this.baseBridge.DOTweenAnimations[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_ContentText = null;
            m_CoinText = null;
            m_CoinImage = null;
            m_ItemBGImage = null;
            m_NormalObj = null;
            m_ItemObj = null;
            m_ContentTween = null;
        }
        //-------------------------------------------------
    }
}
