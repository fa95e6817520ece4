using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UIPartUnlockTipWindow
    {
        protected GameObject m_ColliderObj { get; private set; }
        protected GameObject m_RootObj { get; private set; }
        protected Canvas m_PanelCanvas { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_ColliderObj = baseBridge.ChildObjects[0];
            m_RootObj = baseBridge.ChildObjects[1];
            m_PanelCanvas = baseBridge.Canvas[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_ColliderObj = null;
            m_RootObj = null;
            m_PanelCanvas = null;
        }
    }
}
