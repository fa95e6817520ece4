/*
 * Common base for main-screen parts: ShowUI and HideUI switch the window's GameObject on or off,
 * and ResetPosition is an empty hook that subclasses override.
 */
using Framework.Runtime.UI;

namespace GameMain.Runtime.UI
{
    public abstract class UIMainPartBase : UIBehaviour
    {
        public virtual void ShowUI()
        {
            Utility.UnityAPI.SetActive(baseWindow.gameObject, true);
        }

        public virtual void HideUI()
        {
            Utility.UnityAPI.SetActive(baseWindow.gameObject, false);
        }

        public virtual void ResetPosition()
        {

        }
    }
}
