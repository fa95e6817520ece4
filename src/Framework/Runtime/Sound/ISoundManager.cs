using UnityEngine;

namespace Framework.Runtime.Sound
{
    /// <summary>
    /// The scene's player of loaded clips (SoundComponent), driven by SoundManager by sound id.
    /// PlaySound answers what the player made for the clip, or null when it could not play it.
    /// </summary>
    public interface ISoundManager
    {
        object PlaySound(AudioClip audioClip, LoadSoundAsset assetParam);

        void StopSound(int soundId);

        void PauseSound(int soundId);

        void ResumeSound(int soundId);

        void Remove(int soundId);

        void SetVolume(string groupName, float volume);
    }
}
