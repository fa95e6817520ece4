/*
 * Plays one clip at a time on its own AudioSource and reports back when it ends. PlaySound applies
 * the group and per-sound settings, then starts, pauses or stops playback. While m_IsWork is set,
 * Update watches for the source to stop without being paused, then releases the sound id through
 * GameEntry.Sound and clears the clip. Stop, pause and resume use coroutine fades, and each first
 * cancels any running fade, so only the latest request shapes the volume. SetAudioMixerGroup must
 * run before PlaySound, because volume and mute read the stored SoundGroup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using Framework.Runtime.Sound;

namespace GameMain.Runtime.Sound
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundAgentHelper : MonoBehaviour
    {
        /// <summary>
        /// Set while this agent owns a sound. IsPlaying reports it, so a paused or fading agent is
        /// not handed out again.
        /// </summary>
        private bool m_IsWork;
        private SoundGroup m_SoundGroup;
        private AudioSource m_AudioSource;
        private LoadSoundAsset m_LoadSoundAsset;
        /// <summary>
        /// Volume captured when a pause starts, before any fade-out, so Resume can bring it back.
        /// </summary>
        private float m_VolumeWhenPause;
        /// <summary>
        /// Set only once the source is actually paused. It keeps Update from mistaking a paused
        /// source for a finished one.
        /// </summary>
        private bool m_IsPaused;

        /// <summary>
        /// Agent-level factor in the volume product. It is kept even when no sound is loaded, so
        /// the next PlaySound applies it.
        /// </summary>
        private float m_SelfVolume = 1;

        private void Awake()
        {
            m_AudioSource = gameObject.GetOrAddComponent<AudioSource>();
            m_AudioSource.playOnAwake = false;
        }

        private void Update()
        {
            if (!m_IsWork)
            {
                return;
            }

            // Covers a source stopped by Stop and a non-looping clip that reached its end. A
            // looping clip keeps playing and never reaches this branch.
            if (!m_AudioSource.isPlaying && !m_IsPaused)
            {
                OnFinish();
            }
        }
        
        public void PlaySound(AudioClip audioClip, LoadSoundAsset assetParam)
        {
            m_LoadSoundAsset = assetParam;

            m_AudioSource.clip = audioClip;
            SetSoundParam();

            // A stop request halts the source at once, with no fade.
            if (assetParam.IsStop)
            {
                Stop(0);
            }
            else if (assetParam.IsPause)
            {
                // Starting and then pausing at once leaves the clip cued at its start time and
                // marked paused. Update therefore keeps the agent alive until ResumeSound.
                Play(0);
                Pause(0);
                m_IsWork = true;
            }
            else
            {
                Play(assetParam.SoundParams.FadeInSeconds);
                m_IsWork = true;
            }
        }

        public void StopSound()
        {
            // After OnFinish clears the asset, stop, pause and resume requests do nothing.
            if(m_LoadSoundAsset == null || m_LoadSoundAsset.SoundParams == null)
            {
                return;
            }

            Stop(m_LoadSoundAsset.SoundParams.FadeOutSeconds);
        }

        public void PauseSound()
        {
            if (m_LoadSoundAsset == null || m_LoadSoundAsset.SoundParams == null)
            {
                return;
            }
            Pause(m_LoadSoundAsset.SoundParams.FadeOutSeconds);
        }

        public void ResumeSound()
        {
            if (m_LoadSoundAsset == null || m_LoadSoundAsset.SoundParams == null)
            {
                return;
            }
            Resume(m_LoadSoundAsset.SoundParams.FadeInSeconds);
        }

        public void SetAudioMixerGroup(AudioMixerGroup audioMixerGroup, SoundGroup soundGroup)
        {
            m_AudioSource.outputAudioMixerGroup = audioMixerGroup;
            m_SoundGroup = soundGroup;
        }

        public void SetVolume(float volume)
        {
            m_SelfVolume = volume;
            if(m_AudioSource==null || m_LoadSoundAsset == null)
            {
                return;
            }
            // Example: a self volume of 0.5, group volume of 0.8 and per-sound volume of 1.0 give
            // an AudioSource volume of 0.4.
            m_AudioSource.volume = m_SelfVolume * m_SoundGroup.Volume * m_LoadSoundAsset.SoundParams.VolumeInSoundGroup;
        }

        public void SetPitch(float pitch)
        {
            if (m_AudioSource == null)
            {
                return;
            }
            m_AudioSource.pitch = pitch;
        }

        public bool IsPlaying
        {
            get
            {
                // A working agent counts as playing even while paused or faded to silence, and
                // SoundGroupAgent relies on this to pick a free agent.
                if (m_IsWork)
                {
                    return true;
                }
                return m_AudioSource.isPlaying;
            }
        }

        private void SetSoundParam()
        {
            // Playback begins SoundParams.Time seconds into the clip. Mute is on if either the
            // group or this sound is muted.
            m_AudioSource.time = m_LoadSoundAsset.SoundParams.Time;
            m_AudioSource.mute = m_SoundGroup.Mute || m_LoadSoundAsset.SoundParams.MuteInSoundGroup;
            m_AudioSource.loop = m_LoadSoundAsset.SoundParams.Loop;
            m_AudioSource.volume = m_SelfVolume * m_SoundGroup.Volume * m_LoadSoundAsset.SoundParams.VolumeInSoundGroup;
            m_AudioSource.pitch = m_LoadSoundAsset.SoundParams.Pitch;
            m_AudioSource.panStereo = m_LoadSoundAsset.SoundParams.PanStereo;
            m_AudioSource.spatialBlend = m_LoadSoundAsset.SoundParams.SpatialBlend;
            m_AudioSource.maxDistance = m_LoadSoundAsset.SoundParams.MaxDistance;
            m_AudioSource.dopplerLevel = m_LoadSoundAsset.SoundParams.DopplerLevel;
        }

        private void OnFinish()
        {
            m_IsWork = false;
            // The id is released through GameEntry.Sound first, then the asset reference is
            // dropped so later stop, pause or resume calls are ignored.
            GameEntry.Sound.Release(m_LoadSoundAsset.SoundId);
            m_LoadSoundAsset = null;
            m_AudioSource.clip = null;
        }

        private void Play(float fadeInSeconds)
        {
            StopAllCoroutines();
            m_IsPaused = false;
            m_AudioSource.Play();

            if (fadeInSeconds > 0)
            {
                // The volume set by SetSoundParam becomes the fade target, and the source starts
                // from silence.
                float volume = m_AudioSource.volume;
                m_AudioSource.volume = 0f;
                StartCoroutine(FadeToVolume(m_AudioSource, volume, fadeInSeconds));
            }
        }

        private void Stop(float fadeOutSeconds)
        {
            StopAllCoroutines();
            m_IsPaused = false;
            // A fade needs a coroutine, which Unity cannot start on an inactive GameObject, so an
            // inactive agent stops immediately.
            if (fadeOutSeconds > 0 && gameObject.activeInHierarchy)
            {
                StartCoroutine(StopCo(fadeOutSeconds));
            }
            else
            {
                m_AudioSource.Stop();
            }
        }

        private void Pause(float fadeOutSeconds)
        {
            StopAllCoroutines();
            // m_IsPaused stays false during a fade-out. The source keeps playing and Update leaves
            // it alone until PauseCo pauses it.
            m_VolumeWhenPause = m_AudioSource.volume;
            if (fadeOutSeconds > 0 && gameObject.activeInHierarchy)
            {
                StartCoroutine(PauseCo(fadeOutSeconds));
            }
            else
            {
                m_AudioSource.Pause();
                m_IsPaused = true;
            }
        }

        private void Resume(float fadeInSeconds)
        {
            StopAllCoroutines();
            m_IsPaused = false;
            m_AudioSource.UnPause();

            if (fadeInSeconds > 0f)
            {
                // Fades from the current volume, which is zero after a faded pause, back up to the
                // saved level.
                StartCoroutine(FadeToVolume(m_AudioSource, m_VolumeWhenPause, fadeInSeconds));
            }
            else
            {
                m_AudioSource.volume = m_VolumeWhenPause;
            }
        }

        private IEnumerator StopCo(float fadeOutSeconds)
        {
            yield return FadeToVolume(m_AudioSource, 0f, fadeOutSeconds);
            m_AudioSource.Stop();
        }

        private IEnumerator PauseCo(float fadeOutSeconds)
        {
            yield return FadeToVolume(m_AudioSource, 0f, fadeOutSeconds);
            m_AudioSource.Pause();
            m_IsPaused = true;
        }

        /// <summary>
        /// Moves the volume linearly over duration seconds of frame time. For example, fading from
        /// 1 to 0 over 0.5 s at 0.1 s per frame steps through 0.8, 0.6, 0.4, 0.2 and 0. Lerp clamps
        /// past the end, and the final assignment sets the exact target.
        /// </summary>
        private IEnumerator FadeToVolume(AudioSource audioSource, float volume, float duration)
        {
            float time = 0f;
            float originalVolume = audioSource.volume;
            while (time < duration)
            {
                time += Time.deltaTime;
                audioSource.volume = Mathf.Lerp(originalVolume, volume, time / duration);
                yield return new WaitForEndOfFrame();
            }
            audioSource.volume = volume;
        }
    }
}
