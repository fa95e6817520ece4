/*
 * Binds the reward popup's texts, icon and three buttons by fixed index from the bridge's lists.
 * The index order must match the bridge's lists. OnClick checks the mask, close and OK buttons in
 * that order, compares GameObjects by reference and stops at the first match.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public partial class UITimeTravelGetWindow : UIWindow, IPointClick
    {
        protected Text m_CountText { get; private set; }
        protected Text m_DesText { get; private set; }
        protected Text m_OkText { get; private set; }
        protected Image m_IconImage { get; private set; }
        protected Button m_MaskBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_OkBtn { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_CountText = baseBridge.Texts[0];
            m_DesText = baseBridge.Texts[1];
            m_OkText = baseBridge.Texts[2];
            m_IconImage = baseBridge.Images[0];
            m_MaskBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_OkBtn = baseBridge.Buttons[2];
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

        public void OnClick(GameObject button)
        {
            if (button == m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            if (button == m_OkBtn.gameObject)
            {
                OnClickOkBtn();
                return;
            }
        }
    }
}
