/*
 * Binds six texts, one image and the reward button by fixed index from the bridge's lists. The
 * index order must match the bridge's lists, or each field points at the wrong widget. OnClick
 * compares the clicked GameObject by reference and forwards only reward-button clicks.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public partial class UIRoleRewardWindow : UIWindow, IPointClick
    {
        protected Text m_TitleText { get; private set; }
        protected Text m_DescText { get; private set; }
        protected Text m_MoneyText { get; private set; }
        protected Text m_FreeText { get; private set; }
        protected Text m_ContinueText { get; private set; }
        protected Text m_NameText { get; private set; }
        protected Image m_MoneyImage { get; private set; }
        protected Button m_RewardBtn { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_TitleText = baseBridge.Texts[0];
            m_DescText = baseBridge.Texts[1];
            m_MoneyText = baseBridge.Texts[2];
            m_FreeText = baseBridge.Texts[3];
            m_ContinueText = baseBridge.Texts[4];
            m_NameText = baseBridge.Texts[5];
            m_MoneyImage = baseBridge.Images[0];
            m_RewardBtn = baseBridge.Buttons[0];
        }

        /// <summary>
        /// Runs base cleanup first and then clears every bound widget, so no field points at a
        /// destroyed object.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_TitleText = null;
            m_DescText = null;
            m_MoneyText = null;
            m_FreeText = null;
            m_ContinueText = null;
            m_NameText = null;
            m_MoneyImage = null;
            m_RewardBtn = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_RewardBtn.gameObject)
            {
                OnClickRewardBtn();
                return;
            }
        }
    }
}
