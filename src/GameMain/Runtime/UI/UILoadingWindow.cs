/*
 * Keeps the loading window open while the UI module reports pending loads. Opening starts a timer
 * that calls IsClose; when the count reaches zero the window closes itself, and OnClose removes
 * the timer.
 */
using GameMain.Runtime;

namespace GameMain.Runtime.UI
{
    public partial class UILoadingWindow
    {
        /// <summary>
        /// int.MinValue means no timer is registered, so OnClose removes a timer only when one was
        /// added.
        /// </summary>
        private int m_TimerId = int.MinValue;
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            m_TimerId = GameEntry.Timer.AddTimer(this, 50, 0, IsClose);
        }

        protected override void OnClose()
        {
            base.OnClose();
            if (m_TimerId > int.MinValue)
            {
                GameEntry.Timer.Remove(m_TimerId);
                m_TimerId = int.MinValue;
            }            
        }

        /// <summary>
        /// A count of zero or below counts as finished, so a count that drops below zero still
        /// closes the window.
        /// </summary>
        private void IsClose()
        {
            if (GameEntry.UI.LoadingCount <= 0)
            {
                GameEntry.UI.CloseWindowInstance(this);
            }
        }

    }
}
