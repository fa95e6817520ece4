/*
 * Hosts the sound system in the scene. On Awake it builds one SoundGroupAgent per configured
 * SoundGroup, registers itself with GameEntry.Sound and applies the saved music and effect
 * volumes. PlaySound finds the named group, takes that group's first idle agent and records it
 * under the sound id. The stop, pause and resume calls look the agent up again by id, and Remove
 * drops the record. It also turns its own AudioListener off while more than one listener is found.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Sound;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Utility;

namespace GameMain.Runtime.Sound
{
    public class SoundComponent : MonoBehaviour, ISoundManager
    {
        [SerializeField] private AudioMixer m_AudioMixer;
        [SerializeField] private SoundGroup[] m_SoundGroups;

        private AudioListener m_AudioListener;
        /// <summary>
        /// Maps a live sound id to the agent playing it. Ids must be unique while registered,
        /// because Add throws on a duplicate key.
        /// </summary>
        private Dictionary<int, SoundAgentHelper> m_SoundAgent;
        /// <summary>
        /// Group agents keyed by SoundGroup.Name, which LoadSoundAsset.GroupName must match.
        /// </summary>
        private Dictionary<string, SoundGroupAgent> m_SoundGroupAgent;

        private void Awake()
        {
            m_SoundAgent = new Dictionary<int, SoundAgentHelper>();
            m_SoundGroupAgent = new Dictionary<string, SoundGroupAgent>();
            m_AudioListener = gameObject.GetOrAddComponent<AudioListener>();
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnLoaded;
            // Groups are built before Initialize, and the saved volumes are applied after it.
            AddSoundGroup();
            GameEntry.Sound.Initialize(this);

            float volume = GameEntry.Setting.GetFloat(EGameConfig.Music, DefaultConfig.MusicVolume);
            GameEntry.Sound.SetMusicVolume(volume);
            volume = GameEntry.Setting.GetFloat(EGameConfig.Sfx, DefaultConfig.SfxVolume);
            GameEntry.Sound.SetSoundVolume(volume);
        }

        private void OnDestroy()
        {
            // Unsubscribing from the static SceneManager events stops them from calling into a
            // destroyed component.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnLoaded;
        }

        public object PlaySound(AudioClip audioClip, LoadSoundAsset assetParam)
        {
            // If the group is unknown or every agent in it is busy, the id is released right away
            // and null is returned, so the caller gets no handle.
            SoundGroupAgent soundGroupAgent = GetSoundGroupAgent(assetParam.GroupName);
            if (soundGroupAgent == null)
            {
                GameEntry.Logger.Error("声音组:{0} 无效", assetParam.GroupName);
                GameEntry.Sound.Release(assetParam.SoundId);
                return null;
            }

            SoundAgentHelper agentHelper = soundGroupAgent.GetSoundAgentHelper();
            if (agentHelper == null)
            {
                GameEntry.Logger.Error("声音代理为空");
                GameEntry.Sound.Release(assetParam.SoundId);
                return null;
            }

            // For the music group, any other agent still playing is stopped with its own fade-out.
            // The agent just chosen was idle, so it is not affected.
            if (soundGroupAgent.IsMusic())
            {
                soundGroupAgent.StopPlay();
            }
            
            // The id is registered before playback begins.
            m_SoundAgent.Add(assetParam.SoundId, agentHelper);

            agentHelper.PlaySound(audioClip, assetParam);

            // The agent itself is returned as the handle.
            return agentHelper;
        }

        public void StopSound(int soundId)
        {
            SoundAgentHelper agentHelper = GetSoundAgentHelper(soundId);
            if (agentHelper == null)
            {
                return;
            }
            agentHelper.StopSound();
        }

        public void PauseSound(int soundId)
        {
            SoundAgentHelper agentHelper = GetSoundAgentHelper(soundId);
            if (agentHelper == null)
            {
                return;
            }
            agentHelper.PauseSound();
        }

        public void ResumeSound(int soundId)
        {
            SoundAgentHelper agentHelper = GetSoundAgentHelper(soundId);
            if (agentHelper == null)
            {
                return;
            }
            agentHelper.ResumeSound();
        }

        public void Remove(int soundId)
        {
            if (!m_SoundAgent.ContainsKey(soundId))
            {
                return;
            }
            m_SoundAgent.Remove(soundId);
        }
        
        public void SetVolume(string groupName, float volume)
        {
            // Unknown group names are ignored. For a known group, each of its agents takes the
            // value as its own volume factor.
            SoundGroupAgent soundGroupHelper = GetSoundGroupAgent(groupName);
            if (soundGroupHelper == null)
            {
                return;
            }
            soundGroupHelper.SetVolume(volume);
        }

        private SoundAgentHelper GetSoundAgentHelper(int soundId)
        {
            SoundAgentHelper soundAgentHelper = null;
            m_SoundAgent.TryGetValue(soundId, out soundAgentHelper);
            return soundAgentHelper;
        }

        private SoundGroupAgent GetSoundGroupAgent(string groupName)
        {
            SoundGroupAgent soundGroupHelper = null;
            m_SoundGroupAgent.TryGetValue(groupName, out soundGroupHelper);
            return soundGroupHelper;
        }

        private void AddSoundGroup()
        {
            // With no groups configured, every PlaySound fails the group lookup.
            if (m_SoundGroups == null || m_SoundGroups.Length < 1)
            {
                return;
            }

            GameObject go = null;
            foreach (SoundGroup soundGroup in m_SoundGroups)
            {
                go = new GameObject(soundGroup.Name + " - Group");
                Utility.UnityAPI.SetParent(this.transform,go.transform);
                SoundGroupAgent soundGroupAgent = go.GetOrAddComponent<SoundGroupAgent>();
                soundGroupAgent.Init(m_AudioMixer, soundGroup);
                // A repeated group name makes Add throw, so the groups after it are never built.
                m_SoundGroupAgent.Add(soundGroup.Name, soundGroupAgent);
            }
        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode sceneMode)
        {
            RefreshAudioListener();
        }

        private void OnSceneUnLoaded(UnityEngine.SceneManagement.Scene scene)
        {
            RefreshAudioListener();
        }

        private void RefreshAudioListener()
        {
            // Runs after each scene load and unload. If more than one listener is found this one
            // is turned off, and it is turned back on once at most one is found.
            m_AudioListener.enabled = (Object.FindObjectsOfType<AudioListener>().Length <= 1);
        }
    }
}
