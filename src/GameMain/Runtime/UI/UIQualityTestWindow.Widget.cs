/*
 * Binds a close button and two dropdowns by index from the bridge's lists, so their order must
 * match the bridge's lists. It also routes clicks to the close handler. OnClick compares the
 * clicked GameObject by reference, and a click on any other object is ignored.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public partial class UIQualityTestWindow : UIWindow, IPointClick
    {
        protected Button m_CloseBtn { get; private set; }
        protected Dropdown m_QualityDropdown { get; private set; }
        protected Dropdown m_BloomDropdown { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_CloseBtn = baseBridge.Buttons[0];
            m_QualityDropdown = baseBridge.Dropdowns[0];
            m_BloomDropdown = baseBridge.Dropdowns[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_CloseBtn = null;
            m_QualityDropdown = null;
            m_BloomDropdown = null;
        }

        public void OnClick(GameObject button)
        {
            // m_CloseBtn must still be bound; after DestroyWidget sets it to null, this access
            // would throw.
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
        }
    }
}
