/*
 * Plays an effect at a given spot. When the window opens with a Transform, its root moves to that
 * transform's position converted into this window's local space. The window closes its own
 * instance when the tween reports that it has finished.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public partial class UIClickFXWindow : UIWindow, ITweenPlayFinish
    {
        public UIClickFXWindow()
        {

        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            Transform tf = context as Transform;
            if (tf != null)
            {
                Vector3 position = transform.InverseTransformPoint(tf.position);
                UnityAPI.SetLocalPosition(m_RootObj.transform, position);
            }
        }

        public void OnPlayTweenFinish(GameObject gameObject)
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
    }
}
