/*
 * Carries the playback settings of one sound. A new or pooled instance holds Clear's defaults. The
 * four setters then override priority, looping, volume within the group and the finish callback
 * before the sound is played.
 */
using System;

namespace Framework.Runtime.Sound
{
    /// <summary>
    /// How one sound plays. Clear puts every value back to its default, so a pooled instance
    /// starts plain.
    /// </summary>
    public class PlaySoundParams : IReference
    {
        public PlaySoundParams()
        {
            // Calling Clear from the constructor makes a newly built instance identical to one
            // taken back from the pool.
            Clear();
        }

        public int Priority { get; private set; }

        public bool Loop { get; private set; }

        public float VolumeInSoundGroup { get; private set; }

        public float Time { get; private set; }

        public bool MuteInSoundGroup { get; private set; }

        public float Pitch { get; private set; }

        public float PanStereo { get; private set; }

        public float SpatialBlend { get; private set; }

        public float MaxDistance { get; private set; }

        public float DopplerLevel { get; private set; }

        public float FadeInSeconds { get; private set; }

        public float FadeOutSeconds { get; private set; }

        public Action<object> Callback { get; private set; }

        public void SetPriority(int priority)
        {
            Priority = priority;
        }

        public void SetLoop(bool loop)
        {
            Loop = loop;
        }

        /// <summary>
        /// Writes VolumeInSoundGroup; the class has no other volume property.
        /// </summary>
        public void SetVolume(float volume)
        {
            VolumeInSoundGroup = volume;
        }

        public void SetCallback(Action<object> callback)
        {
            Callback = callback;
        }

        /// <summary>
        /// Only four values have setters, and the setters are private to this class, so the other
        /// values always read as the defaults set here.
        /// </summary>
        public void Clear()
        {
            Priority = 0;
            Loop = false;
            VolumeInSoundGroup = 1f;
            Time = 0f;
            MuteInSoundGroup = false;
            Pitch = 1f;
            PanStereo = 0f;
            SpatialBlend = 0f;
            MaxDistance = 100f;
            DopplerLevel = 1f;
            FadeInSeconds = 0f;
            FadeOutSeconds = 0f;
            // Dropping the callback keeps a reused instance from calling back into an earlier
            // requester.
            Callback = null;
        }
    }
}
