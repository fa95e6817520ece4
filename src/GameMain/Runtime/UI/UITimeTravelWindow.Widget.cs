/*
 * Binds the description text, back, close and free buttons, and a bottom child object by fixed
 * index from the bridge's lists. OnClick forwards clicks on the three buttons in order and
 * compares by reference. m_BottomObj is bound but takes no part in click routing.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public partial class UITimeTravelWindow : UIWindow, IPointClick
    {
        protected Text m_DescText { get; private set; }
        protected Button m_BackBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_FreeBtn { get; private set; }
        protected GameObject m_BottomObj { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_DescText = baseBridge.Texts[0];
            m_BackBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_FreeBtn = baseBridge.Buttons[2];
            m_BottomObj = baseBridge.ChildObjects[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_DescText = null;
            m_BackBtn = null;
            m_CloseBtn = null;
            m_FreeBtn = null;
            m_BottomObj = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_BackBtn.gameObject)
            {
                OnClickBackBtn();
                return;
            }
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            if (button == m_FreeBtn.gameObject)
            {
                OnClickFreeBtn();
                return;
            }
        }
    }
}
