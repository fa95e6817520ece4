// Stand-in for the Unity engine: audio (no sound; sources keep their state, log what played and print it as
// "[Sound] name volume v").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip()
        {
        }

        // Placeholder clips last one second.
        public float length { get; internal set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        // Host-side: the names of the clips played, in order ("name" or "name (loop)").
        public static readonly List<string> PlayLog = new List<string>();

        bool m_Playing;
        bool m_Paused;
        double m_StartRealtime;
        float m_PausedAt;
        bool m_PlayedOnAwake;

        internal static void ResetState()
        {
            lock (PlayLog)
            {
                PlayLog.Clear();
            }
        }

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float panStereo { get; set; }

        public float spatialBlend { get; set; }

        public float dopplerLevel { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        float Elapsed()
        {
            if (m_Paused)
            {
                return m_PausedAt;
            }
            return (float)((Time.realtimeSinceStartupAsDouble - m_StartRealtime) * Math.Abs(pitch));
        }

        // Playing until a non-looping clip has run its length (simulated real time, scaled by pitch).
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null)
                {
                    return false;
                }
                if (!loop && Elapsed() >= clip.length)
                {
                    m_Playing = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Only a setter exists in this stub; Unity's AudioSource.time can also be read to get the
        /// playback position in seconds.
        /// </summary>
        public float time
        {
            set
            {
                float t = Math.Max(0f, value);
                if (m_Paused)
                {
                    m_PausedAt = t;
                }
                else
                {
                    m_StartRealtime = Time.realtimeSinceStartupAsDouble - t / Math.Max(Math.Abs(pitch), 1e-6f);
                }
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
            m_StartRealtime = Time.realtimeSinceStartupAsDouble;
            Played(loop ? clip.name + " (loop)" : clip.name, mute ? 0f : volume);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_PausedAt = Elapsed();
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Playing && m_Paused)
            {
                m_Paused = false;
                m_StartRealtime = Time.realtimeSinceStartupAsDouble - m_PausedAt / Math.Max(Math.Abs(pitch), 1e-6f);
            }
        }

        internal override void EngineOnEnable()
        {
            if (playOnAwake && !m_PlayedOnAwake && clip != null)
            {
                m_PlayedOnAwake = true;
                Play();
            }
        }

        internal override void EngineOnDisable()
        {
            if (m_Playing)
            {
                Pause();
            }
        }

        static void Played(string entry, float volume)
        {
            lock (PlayLog)
            {
                PlayLog.Add(entry);
            }
            Console.Out.WriteLine("[Sound] " + entry + " volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal string m_Path;
    }

    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();

        // The mixer asset itself is not written here, so a group path asked for is a group of the mixer:
        // the same path always gives the same group.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (subPath == null)
            {
                return Array.Empty<AudioMixerGroup>();
            }
            string last = subPath.TrimEnd('/');
            int slash = last.LastIndexOf('/');
            string leaf = slash >= 0 ? last.Substring(slash + 1) : last;
            var found = new List<AudioMixerGroup>();
            foreach (AudioMixerGroup g in m_Groups)
            {
                if (g.m_Path == last || g.m_Path.EndsWith("/" + last, StringComparison.Ordinal))
                {
                    found.Add(g);
                }
            }
            if (found.Count == 0 && leaf.Length > 0)
            {
                AudioMixerGroup g = new AudioMixerGroup();
                g.name = leaf;
                g.m_Path = last;
                m_Groups.Add(g);
                found.Add(g);
            }
            return found.ToArray();
        }
    }
}
