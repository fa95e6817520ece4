/*
 * Owns a fixed pool of SoundAgentHelper children for one sound group. Init creates the agents and
 * routes each to the mixer group Master/<name>/<index>, or to Master/<name> when no such child
 * group exists. After that the pool hands out its first idle agent, forwards volume changes to
 * every agent and can stop all playing agents. Init must run before any other member, since the
 * pool array is created there.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace GameMain.Runtime.Sound
{
    public class SoundGroupAgent : MonoBehaviour
    {
        [SerializeField] private AudioMixerGroup m_AudioMixerGroup;
        private AudioMixer m_AudioMixer;
        private SoundAgentHelper[] m_SoundAgents;
        private bool m_IsMusic;

        public void Init(AudioMixer audioMixer, SoundGroup soundGroup)
        {
            m_AudioMixer = audioMixer;
            m_SoundAgents = new SoundAgentHelper[soundGroup.AgentHelperCount];
            m_AudioMixerGroup = GetAudioMixerGroup($"Master/{soundGroup.Name}");

            // For example, group Sound with AgentHelperCount 3 creates children Sound 0 to Sound 2
            // and looks up Master/Sound/0 to Master/Sound/2.
            for (int i = 0; i < soundGroup.AgentHelperCount; i++)
            {
                GameObject go = new GameObject(soundGroup.Name + " " + i);
                Utility.UnityAPI.SetParent(this.transform,go.transform);
                m_SoundAgents[i] = go.GetOrAddComponent<SoundAgentHelper>();
                AudioMixerGroup audioMixerGroup = GetAudioMixerGroup($"Master/{soundGroup.Name}/{i.ToString()}");
                if(audioMixerGroup==null)
                {
                    audioMixerGroup = m_AudioMixerGroup;
                }
                m_SoundAgents[i].SetAudioMixerGroup(audioMixerGroup, soundGroup);
            }

            // Only the group named exactly Music is treated as music.
            m_IsMusic = (soundGroup.Name == SoundGroupName.Music);
        }


        public void SetVolume(float volume)
        {
            foreach (SoundAgentHelper agent in m_SoundAgents)
            {
                agent.SetVolume(volume);
            }
        }

        public bool IsMusic()
        {
            return m_IsMusic;
        }

        public void StopPlay()
        {
            foreach (SoundAgentHelper agent in m_SoundAgents)
            {
                if (agent.IsPlaying)
                {
                    agent.StopSound();
                }
            }
        }

        public SoundAgentHelper GetSoundAgentHelper()
        {
            SoundAgentHelper result = null;
            // Returns the first agent not in use, or null when every agent is busy or the pool is
            // empty.
            foreach (SoundAgentHelper agent in m_SoundAgents)
            {
                if (agent.IsPlaying)
                {
                    continue;
                }
                return agent;
            }

            return result;
        }

        private AudioMixerGroup GetAudioMixerGroup(string groupPath)
        {
            if (m_AudioMixer == null)
            {
                return null;
            }
            // Takes the first match. Returns null when there is no mixer or no group matches the
            // path.
            AudioMixerGroup[] groups = m_AudioMixer.FindMatchingGroups(groupPath);
            if (groups != null && groups.Length > 0)
            {
                return groups[0];
            }
            return null;
        }
    }
}
