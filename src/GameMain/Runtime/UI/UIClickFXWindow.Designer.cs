using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public partial class UIClickFXWindow : UIWindow
    {
        protected GameObject m_RootObj { get; private set; }
        protected Canvas m_PanelCanvas { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_RootObj = baseBridge.ChildObjects[0];
            m_PanelCanvas = baseBridge.Canvas[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_RootObj = null;
            m_PanelCanvas = null;
        }
    }
}
