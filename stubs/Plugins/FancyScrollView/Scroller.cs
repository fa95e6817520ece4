// Stand-in for the FancyScrollView plug-in: the Scroller that holds a scroll position (in cells) and animates it.
using System;
using EasingCore;
using UnityEngine;

namespace FancyScrollView
{
    /// <summary>
    /// Only the position and the timed ScrollTo are kept; FancyScrollView's Scroller also takes
    /// drag and wheel input, with inertia, snapping and movement-type bounds, and none of that runs
    /// here.
    /// </summary>
    public class Scroller : MonoBehaviour
    {
        private float m_Position;
        private Action<float> m_OnValueChanged;

        // The running ScrollTo, if any.
        private bool m_Scrolling;
        private float m_From;
        private float m_To;
        private float m_Duration;
        private float m_Elapsed;
        private Ease m_Ease;
        private Action m_OnComplete;

        // Setting it stops a running ScrollTo and moves there at once.
        public float Position
        {
            get { return m_Position; }
            set
            {
                m_Scrolling = false;
                SetPosition(value);
            }
        }

        public void OnValueChanged(Action<float> callback)
        {
            m_OnValueChanged += callback;
        }

        public void JumpTo(float position)
        {
            Position = position;
        }

        public void ScrollTo(float position, float duration, Ease easing, Action onComplete = null)
        {
            if (duration <= 0)
            {
                Position = position;
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }
            m_Scrolling = true;
            m_From = m_Position;
            m_To = position;
            m_Duration = duration;
            m_Elapsed = 0;
            m_Ease = easing;
            m_OnComplete = onComplete;
        }

        private void Update()
        {
            if (!m_Scrolling)
            {
                return;
            }
            m_Elapsed += Time.unscaledDeltaTime;
            float t = Math.Min(1f, m_Elapsed / m_Duration);
            SetPosition(m_From + (m_To - m_From) * Easing.Evaluate(m_Ease, t));
            if (t >= 1f && m_Scrolling)
            {
                m_Scrolling = false;
                var onComplete = m_OnComplete;
                m_OnComplete = null;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        private void SetPosition(float position)
        {
            m_Position = position;
            if (m_OnValueChanged != null)
            {
                m_OnValueChanged(position);
            }
        }
    }
}
