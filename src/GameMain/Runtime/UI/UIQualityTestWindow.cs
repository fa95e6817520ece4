/*
 * Turns dropdown choices into application events for screen resolution and camera bloom. Listeners
 * are added on open and removed on close, so reopening the window does not register the handlers
 * twice. The window does not apply the settings itself; it only fires an event that carries the
 * chosen value.
 */
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public partial class UIQualityTestWindow
    {
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            m_QualityDropdown.onValueChanged.AddListener(OnChangeQuality);
            m_BloomDropdown.onValueChanged.AddListener(OnChangeBloom);

        }
        protected override void OnClose()
        {
            base.OnClose();

            m_QualityDropdown.onValueChanged.RemoveListener(OnChangeQuality);
            m_BloomDropdown.onValueChanged.RemoveListener(OnChangeBloom);
        }
        /// <summary>
        /// Maps dropdown index 0–5 to a pixel type; for example, index 3 fires For_840P. Any other
        /// index keeps the initial None, which is the same result as index 0.
        /// </summary>
        private void OnChangeQuality(int level)
        {
            EPixelType type = EPixelType.None;
            switch (level)
            {
                case 0:
                    type = EPixelType.None;
                    break;
                case 1:
                    type = EPixelType.For_640P;
                    break;
                case 2:
                    type = EPixelType.For_720P;
                    break;
                case 3:
                    type = EPixelType.For_840P;
                    break;
                case 4:
                    type = EPixelType.For_960P;
                    break;
                case 5:
                    type = EPixelType.For_1080P;
                    break;
                default:
                    break;
            }

            // The enum is sent as its int value, so receivers must cast it back to EPixelType.
            GameEntry.Event.Fire(this, ApplicationEvent.ScreenResolution, (int)type);
        }

        /// <summary>
        /// Index 0 sends true as the "close" flag; every other index sends false.
        /// </summary>
        private void OnChangeBloom(int level)
        {
            bool isClose = false;
            if (level == 0)
            {
                isClose = true;
            }
            else
            {
                isClose = false;
            }
            GameEntry.Event.Fire(this, ApplicationEvent.CameraBloom, isClose);
        }

        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
    }
}
