/*
 * Shows a short text, optionally with a coin or diamond icon, at the on-screen position of a given
 * source transform. It closes when its tween reports that it has finished. Callers fill a pooled
 * ParamData with Init and pass it as the open context. OnOpen places the content and releases the
 * param.
 */
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UITextWindow : UIWindow, ITweenPlayFinish
    {
        public class ParamData : IReference
        {
            /// <summary>
            /// 来源
            /// </summary>
            public Transform m_Source  { get; private set; }

            public string m_Content { get; private set; }

            public EMoneyType MoneyType { get; private set; }
            
            /// <summary>
            /// Init always writes MoneyType, with None as the default, so a reused param carries no
            /// old icon choice as long as Init is called before opening.
            /// </summary>
            public void Init(Transform source , string content, EMoneyType moneyType = EMoneyType.None)
            {
                m_Source = source;
                m_Content = content;
                MoneyType = moneyType;
            }

            public void Clear()
            {
                m_Source = null;
                m_Content = null;
            }
        }

        private bool IsFirst = true;

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            // 移动到指定的来源
            var paramData = context as ParamData;
            // Without a valid param the window closes at once instead of showing empty text.
            if (paramData == null)
            {
                GameEntry.UI.CloseWindowInstance(this);
                return;
            }
            
            // Both icons are hidden first, so None shows neither and at most one can be visible.
            Utility.UnityAPI.SetActive(m_CoinImage,false);
            Utility.UnityAPI.SetActive(m_DiamondImage,false);
            switch (paramData.MoneyType)
            {
                case EMoneyType.Coin:
                    Utility.UnityAPI.SetActive(m_CoinImage,true);
                    break;
                case EMoneyType.Diamond:
                    Utility.UnityAPI.SetActive(m_DiamondImage,true);
                    break;
            }

            // The source's world position is converted into this window's local space and used as
            // m_RootObj's local position. The two line up when m_RootObj sits directly under this
            // transform. m_Source must not be null.
            Vector3 position = this.transform.InverseTransformPoint(paramData.m_Source.position);
            Utility.UnityAPI.SetLocalPosition(m_RootObj.transform,position);
            Utility.UGUIAPI.SetText(m_ContentText,paramData.m_Content);

            ReferencePool.Release(paramData);
        }

        /// <summary>
        /// Closing is driven by this tween callback, not a timer, so the window stays open until
        /// the tween reports completion.
        /// </summary>
        public void OnPlayTweenFinish(GameObject gameObject)
        {
            GameEntry.UI.CloseWindowInstance(this);
        }


        //-------------------------------------------------
        protected UnityEngine.UI.Text m_ContentText { get; private set; }
        protected UnityEngine.UI.Image m_CoinImage { get; private set; }
        protected UnityEngine.UI.Image m_DiamondImage { get; private set; }
        protected GameObject m_RootObj { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_ContentText = this.baseBridge.Texts[0];
            m_CoinImage = this.baseBridge.Images[0];
            m_DiamondImage = this.baseBridge.Images[1];
            m_RootObj = this.baseBridge.ChildObjects[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_ContentText = null;
            m_CoinImage = null;
            m_DiamondImage = null;
            m_RootObj = null;
        }
        //-------------------------------------------------
    }
}
