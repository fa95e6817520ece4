/*
 * Shows an unlock tip at the position of the Transform passed on open, converted into this
 * window's space. Its collider object is shown on open and hidden when the tween finishes, which
 * also sets m_AnimFinish. This window does not close itself.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UIPartUnlockTipWindow: UIWindow, ITweenPlayFinish
    {
        private bool m_AnimFinish;

        public UIPartUnlockTipWindow()
        {

        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            UnityAPI.SetActive(m_ColliderObj, true);

            Transform tf = context as Transform;
            if (tf != null)
            {
                Vector3 position = transform.InverseTransformPoint(tf.position);
                UnityAPI.SetLocalPosition(m_RootObj.transform, position);
            }
        }

        public void OnPlayTweenFinish(GameObject gameObject)
        {
            m_AnimFinish = true;

            UnityAPI.SetActive(m_ColliderObj, false);
        }
    }
}
