/*
 * Extension methods on the framework SoundManager. The volume setters work by group name. The
 * PlaySound overloads look a SoundDefine up in the sound table and play its asset with the table's
 * priority, loop and volume, returning -1 when the table has no entry.
 */
using Framework.Runtime.Sound;
using GameMain.Runtime.Table;

namespace GameMain.Runtime {
    
    public static class SoundManagerExtend {
        
        public static void SetMusicVolume(this SoundManager SoundManager, float volume) {
            SoundManager.SetVolume("Music", volume);
        }
        
        public static void SetSoundVolume(this SoundManager SoundManager, float volume) {
            // One sound-volume setting covers both the Sound and UISound groups.
            SoundManager.SetVolume("Sound", volume);
            SoundManager.SetVolume("UISound", volume);
        }
        
        public static int PlaySound(this SoundManager SoundManager, SoundDefine soundDefine) {
            // The enum's integer value is the table key.
            Tab_Sound tabSound = GameEntry.Table.Sound[(int)soundDefine];
            if (tabSound == null)
                return -1;

            // The parameters come from the framework reference pool rather than a new allocation.
            PlaySoundParams sp = Framework.Runtime.ReferencePool.Acquire<PlaySoundParams>();
            sp.SetPriority(tabSound.Priority);
            sp.SetLoop(tabSound.Loop);
            sp.SetVolume(tabSound.Volume);

            string soundAssetPath = tabSound.AssetPath;
            // Plays through GameEntry.Sound rather than the receiver and returns that call's
            // result.
            return GameEntry.Sound.PlaySound(soundAssetPath, tabSound.GroupName, sp);
        }

        public static int PlaySound(this SoundManager SoundManager, SoundDefine soundDefine,System.Action<object> callback)
        {
            Tab_Sound tabSound = GameEntry.Table.Sound[(int)soundDefine];
            if (tabSound == null)
                return -1;

            PlaySoundParams sp = Framework.Runtime.ReferencePool.Acquire<PlaySoundParams>();
            sp.SetPriority(tabSound.Priority);
            sp.SetLoop(tabSound.Loop);
            sp.SetVolume(tabSound.Volume);
            // The callback is stored on the parameters and handed on with them.
            sp.SetCallback(callback);

            string soundAssetPath = tabSound.AssetPath;
            return GameEntry.Sound.PlaySound(soundAssetPath, tabSound.GroupName, sp);
        }

        static long limitPlayTime = 100000000;
        static long lastPlayTime;
        static System.Collections.Generic.Dictionary<int, long> dic_notRepeat = new System.Collections.Generic.Dictionary<int, long>();

        public static int PlaySound(this SoundManager SoundManager, SoundDefine soundDefine, int notRepeatInMs)
        {
            return PlaySound(SoundManager, soundDefine);
        }

    }
}
