// Stand-in for the DOTween plug-in: the DOTweenAnimation component placed on prefabs. It animates nothing here:
// it is a timed tween over its duration (after its delay) that calls its onPlay and onComplete events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = string.Empty;
        public float duration = 1f;
        public float delay;
        // Plays each time the object becomes active.
        public bool autoPlay = true;
        // Times played; -1 repeats forever.
        public int loops = 1;
        public UnityEvent onPlay = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();

        // Every live animation (awoken, not destroyed), for the ...AllById calls; those lost to an engine reset
        // are dropped as they are found.
        private static readonly List<DOTweenAnimation> s_Live = new List<DOTweenAnimation>();

        private Tween m_Tween;
        // Paused because its object was hidden; plays on when shown again.
        private bool m_ResumeOnEnable;

        private void Awake()
        {
            s_Live.Add(this);
        }

        private void OnEnable()
        {
            if (autoPlay)
            {
                Restart();
            }
            else if (m_ResumeOnEnable)
            {
                m_ResumeOnEnable = false;
                m_Tween.Play();
            }
        }

        private void OnDisable()
        {
            if (m_Tween != null && m_Tween.IsPlaying)
            {
                m_Tween.Pause();
                m_ResumeOnEnable = true;
            }
        }

        private void OnDestroy()
        {
            s_Live.Remove(this);
            if (m_Tween != null)
            {
                m_Tween.Kill();
            }
        }

        // Restarts the animations on this object.
        public void DORestart()
        {
            foreach (var animation in GetComponents<DOTweenAnimation>())
            {
                animation.Restart();
            }
        }

        // Pauses the animations on this object.
        public void DOPause()
        {
            foreach (var animation in GetComponents<DOTweenAnimation>())
            {
                animation.Pause();
            }
        }

        // Restarts the animations on this object that have this id.
        public void DORestartById(string id)
        {
            foreach (var animation in GetComponents<DOTweenAnimation>())
            {
                if (animation.id == id)
                {
                    animation.Restart();
                }
            }
        }

        // Restarts every live animation that has this id.
        public void DORestartAllById(string id)
        {
            s_Live.RemoveAll(a => a == null);
            foreach (var animation in s_Live.ToArray())
            {
                if (animation != null && animation.id == id)
                {
                    animation.Restart();
                }
            }
        }

        // Sends every live animation that has this id back to its start, paused.
        public void DORewindAllById(string id)
        {
            s_Live.RemoveAll(a => a == null);
            foreach (var animation in s_Live.ToArray())
            {
                if (animation != null && animation.id == id)
                {
                    animation.Rewind();
                }
            }
        }

        private void Restart()
        {
            if (m_Tween == null)
            {
                m_Tween = new OwnedTween(this, duration);
                m_Tween.autoKill = false;
                m_Tween.onPlay = OnTweenPlay;
                m_Tween.onComplete = OnTweenComplete;
            }
            m_Tween.duration = duration;
            m_Tween.loops = loops;
            m_Tween.delay = delay;
            m_Tween.Restart();
            m_ResumeOnEnable = false;
            // A hidden animation waits to be shown.
            if (!isActiveAndEnabled)
            {
                m_Tween.Pause();
                m_ResumeOnEnable = true;
            }
        }

        private void OnTweenPlay()
        {
            if (onPlay != null)
            {
                onPlay.Invoke();
            }
        }

        private void OnTweenComplete()
        {
            if (onComplete != null)
            {
                onComplete.Invoke();
            }
        }

        private void Pause()
        {
            m_ResumeOnEnable = false;
            if (m_Tween != null)
            {
                m_Tween.Pause();
            }
        }

        private void Rewind()
        {
            m_ResumeOnEnable = false;
            if (m_Tween != null)
            {
                m_Tween.Rewind();
            }
        }
    }

    // The timed tween of a DOTweenAnimation: it ends with its owner.
    internal class OwnedTween : Tween
    {
        private readonly Object m_Owner;

        internal OwnedTween(Object owner, float duration) : base(duration, false)
        {
            m_Owner = owner;
        }

        protected override bool TargetGone()
        {
            return m_Owner == null;
        }
    }
}
