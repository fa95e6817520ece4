/*
 * Holds one sound request's state from request to end. Init fills it and takes over the play
 * parameters. The three Set methods record load completion and any stop or pause. Clear hands the
 * parameters back to ReferencePool and zeroes every field, so a pooled instance starts empty.
 */
namespace Framework.Runtime.Sound
{
    /// <summary>
    /// A sound between its request and its end: the id, what to load and play, and the stop or
    /// pause asked for while the clip was still loading.
    /// </summary>
    public class LoadSoundAsset : IReference
    {
        public int SoundId { get; private set; }

        public string AssetPath { get; private set; }

        public string GroupName { get; private set; }

        public object UserData { get; private set; }

        public PlaySoundParams SoundParams { get; private set; }

        public bool IsLoadFinish { get; private set; }

        public bool IsStop { get; private set; }

        public bool IsPause { get; private set; }

        public void Init(int soundId, string assetPath, string groupName, object userData, PlaySoundParams soundParams)
        {
            SoundId = soundId;
            AssetPath = assetPath;
            GroupName = groupName;
            UserData = userData;
            // A null argument is replaced with a pooled default, so SoundParams is never null
            // between Init and Clear.
            SoundParams = soundParams ?? ReferencePool.Acquire<PlaySoundParams>();
        }

        public void SetIsLoadFinish(bool value)
        {
            IsLoadFinish = value;
        }

        public void SetIsStop(bool value)
        {
            IsStop = value;
        }

        public void SetIsPause(bool value)
        {
            IsPause = value;
        }

        public void Clear()
        {
            if (SoundParams != null)
            {
                // Parameters passed to Init are released here too, so the caller must not release
                // them itself or keep using them after Clear.
                ReferencePool.Release(SoundParams);
            }

            SoundId = 0;
            AssetPath = null;
            GroupName = null;
            UserData = null;
            SoundParams = null;
            IsLoadFinish = false;
            IsStop = false;
            IsPause = false;
        }
    }
}
