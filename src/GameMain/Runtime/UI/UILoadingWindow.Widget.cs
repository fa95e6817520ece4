/*
 * Binds the loading window's image from the first entry of the bridge's image list on widget init,
 * and drops the reference on destroy.
 */
using Framework.Runtime.UI;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public partial class UILoadingWindow : UIWindow
    {
        protected Image m_LoadImage { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_LoadImage = baseBridge.Images[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_LoadImage = null;
        }
    }
}
