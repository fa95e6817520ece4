// Stand-in for the DOTween plug-in: the Tween type, advanced each frame by TweenRunner with Time.deltaTime.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum PathType
    {
        Linear,
    }

    public enum PathMode
    {
        Full3D,
    }

    /// <summary>
    /// A tween: waits its delay, then plays over its duration (repeated for its loops) and sets its target
    /// on the way. This base has no target; it is the timed tween of a DOTweenAnimation.
    /// </summary>
    public class Tween
    {
        // Called each time the tween begins playing, after the delay (again after a restart).
        public TweenCallback onPlay;
        // Called when the last loop ends, or on Complete.
        public TweenCallback onComplete;

        // Slack for float sums of frame times, so a 2 s tween ends on the frame that reaches 2 s.
        private const float Epsilon = 1e-4f;

        internal float duration;
        internal float delay;
        internal int loops = 1;            // -1 repeats forever
        internal bool autoKill = true;     // killed once complete

        private float m_DelayLeft;
        private float m_Elapsed;           // time played after the delay
        private bool m_Started;            // start values taken from the target
        private bool m_PlayedThisRun;      // onPlay called since the last restart
        private bool m_Playing;
        private bool m_Completed;
        private bool m_Killed;

        internal Tween(float duration, bool play)
        {
            this.duration = duration;
            m_Playing = play;
            TweenRunner.Add(this);
        }

        internal bool IsPlaying
        {
            get { return m_Playing; }
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            if (!m_PlayedThisRun)
            {
                m_DelayLeft = delay;
            }
            return this;
        }

        // Jumps to the end and calls onComplete.
        public void Complete()
        {
            if (m_Killed || m_Completed)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            m_DelayLeft = 0;
            Finish();
        }

        // Stops the tween for good, where it is, unless asked to complete it first.
        public void Kill(bool complete = false)
        {
            if (m_Killed)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            m_Killed = true;
            m_Playing = false;
            TweenRunner.Remove(this);
        }

        internal void Pause()
        {
            m_Playing = false;
        }

        internal void Play()
        {
            if (!m_Killed && !m_Completed)
            {
                m_Playing = true;
            }
        }

        // Back to the start (the target too), then plays again from its delay.
        internal void Restart()
        {
            Rewind();
            if (!m_Killed)
            {
                m_Playing = true;
            }
        }

        // Back to the start, paused.
        internal void Rewind()
        {
            if (m_Killed)
            {
                return;
            }
            if (m_Started)
            {
                Apply(0f);
            }
            m_Elapsed = 0;
            m_DelayLeft = delay;
            m_PlayedThisRun = false;
            m_Completed = false;
            m_Playing = false;
        }

        internal void Advance(float deltaTime)
        {
            if (m_Killed || !m_Playing)
            {
                return;
            }
            if (TargetGone())
            {
                Kill();
                return;
            }
            if (m_DelayLeft > 0)
            {
                m_DelayLeft -= deltaTime;
                if (m_DelayLeft > Epsilon)
                {
                    return;
                }
                deltaTime = -m_DelayLeft;
                m_DelayLeft = 0;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            if (!m_PlayedThisRun)
            {
                m_PlayedThisRun = true;
                if (onPlay != null)
                {
                    onPlay();
                }
                // onPlay may have paused, killed or restarted it.
                if (m_Killed || !m_Playing || !m_PlayedThisRun)
                {
                    return;
                }
            }

            m_Elapsed += deltaTime;
            if (loops >= 0 && m_Elapsed >= duration * Math.Max(loops, 1) - Epsilon)
            {
                Finish();
                return;
            }
            float t = duration > 0 ? (m_Elapsed % duration) / duration : 1f;
            Apply(OutQuad(t));
        }

        private void Finish()
        {
            Apply(1f);
            m_Completed = true;
            m_Playing = false;
            if (onComplete != null)
            {
                onComplete();
            }
            // Not killed if onComplete restarted it.
            if (autoKill && m_Completed)
            {
                Kill();
            }
        }

        // DOTween's default ease.
        private static float OutQuad(float t)
        {
            return 1f - (1f - t) * (1f - t);
        }

        // Takes the start values from the target when the tween first plays.
        protected virtual void Startup()
        {
        }

        // Sets the target at eased progress t (0 start, 1 end).
        protected virtual void Apply(float t)
        {
        }

        // True when the target was destroyed: the tween is then killed.
        protected virtual bool TargetGone()
        {
            return false;
        }
    }
}
