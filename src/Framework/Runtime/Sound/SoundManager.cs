/*
 * Plays sounds whose clips load asynchronously. Each request gets an increasing integer id at
 * once. A pooled LoadSoundAsset record, keyed by that id, carries the path, group, user data and
 * play settings until the resource system calls LoadAssetFinish. Until the clip arrives, stop and
 * pause requests are stored as flags on the record; after that they go straight to the
 * ISoundManager given to Initialize, under the same id. Release and the load callback both work on
 * the map, so whichever runs last unloads the clip and returns the record to the pool.
 */
using UnityEngine;

namespace Framework.Runtime.Sound
{
    /// <summary>
    /// 声音管理器
    /// </summary>
    public sealed class SoundManager : GameModule
    {
        /// <summary>
        /// Last id handed out. Initialize resets it to 0, so the first sound gets id 1.
        /// </summary>
        private int m_Serial;
        private ISoundManager m_SoundManager;
        /// <summary>
        /// Holds every sound from PlaySound until Release, or until a failed load drops it. The
        /// load callback looks records up here to tell live requests from released ones.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, LoadSoundAsset> m_SoundMap;

        public SoundManager()
        {
        }

        /// <summary>
        /// Must run before any PlaySound, stop, pause or release call, because those use the map
        /// created here; only SetVolume tolerates a missing playback manager.
        /// </summary>
        public void Initialize(ISoundManager soundManager)
        {
            m_Serial = 0;
            m_SoundManager = soundManager;
            m_SoundMap = new System.Collections.Generic.Dictionary<int, LoadSoundAsset>();
        }

        /// <summary>
        /// 播放声音，使用默认播放设置
        /// </summary>
        /// <param name="assetPath">声音资源路径</param>
        /// <param name="groupName">所属声音组</param>
        /// <returns>新建声音编号</returns>
        public int PlaySound(string assetPath, string groupName)
        {
            // The default settings come from the reference pool and are passed on inside the
            // record.
            PlaySoundParams param = ReferencePool.Acquire<PlaySoundParams>();
            return PlaySound(assetPath, groupName, param, null);
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="assetPath">声音资产路径</param>
        /// <param name="groupName">声音组名称</param>
        /// <param name="param">播放声音参数</param>
        /// <param name="userData">用户数据</param>
        /// <returns>声音ID</returns>
        public int PlaySound(string assetPath, string groupName, PlaySoundParams param, object userData = null)
        {
            // The id is reserved before loading starts and returned right away, so callers can
            // stop or pause the sound while its clip is still loading.
            m_Serial++;
            LoadSoundAsset loadSound = ReferencePool.Acquire<LoadSoundAsset>();
            loadSound.Init(m_Serial, assetPath, groupName, userData, param);
            m_SoundMap.Add(m_Serial, loadSound);
            // The record is passed as user data, which is how LoadAssetFinish knows which request
            // finished.
            GameEntry.Resource.LoadAsset(assetPath, typeof(AudioClip), loadSound, LoadAssetFinish);

            return m_Serial;
        }

        /// <summary>
        /// 停止播
        /// </summary>
        /// <param name="soundId">声音编号</param>
        public void StopSound(int soundId)
        {
            // Unknown or already released ids are ignored.
            LoadSoundAsset loadSoundAsset = GetSoundParam(soundId);
            if (loadSoundAsset == null)
            {
                return;
            }

            // Before the clip has loaded, the playback manager has no entry for this id. The stop
            // is stored on the record instead, and that record is handed to the playback manager
            // together with the clip.
            if (!loadSoundAsset.IsLoadFinish)
            {
                loadSoundAsset.SetIsStop(true);
                return;
            }

            m_SoundManager.StopSound(soundId);
        }

        /// <summary>
        /// 暂停声音
        /// </summary>
        /// <param name="soundId">声音编号</param>
        public void PauseSound(int soundId)
        {
            LoadSoundAsset loadSoundAsset = GetSoundParam(soundId);
            if (loadSoundAsset == null)
            {
                return;
            }

            if (!loadSoundAsset.IsLoadFinish)
            {
                // Pause and resume during loading only toggle the same flag, so the state at load
                // time wins: pausing and then resuming before the clip arrives leaves it unpaused.
                loadSoundAsset.SetIsPause(true);
                return;
            }

            m_SoundManager.PauseSound(soundId);
        }

        /// <summary>
        /// 恢复暂停声音
        /// </summary>
        /// <param name="soundId">声音编号</param>
        public void ResumeSound(int soundId)
        {
            LoadSoundAsset loadSoundAsset = GetSoundParam(soundId);
            if (loadSoundAsset == null)
            {
                return;
            }

            if (!loadSoundAsset.IsLoadFinish)
            {
                loadSoundAsset.SetIsPause(false);
                return;
            }

            m_SoundManager.ResumeSound(soundId);
        }

        /// <summary>
        /// 暂停声音
        /// </summary>
        /// <param name="groupName">声音组名称</param>
        public void PauseSound(string groupName)
        {
            // Pausing by id does not change the map, so walking the map here is allowed. Sounds
            // still loading get the pause flag instead.
            foreach (var item in m_SoundMap)
            {
                if (item.Value.GroupName == groupName)
                {
                    PauseSound(item.Key);
                }
            }
        }

        /// <summary>
        /// 恢复暂停声音
        /// </summary>
        /// <param name="groupName">声音组名称</param>
        public void ResumeSound(string groupName)
        {
            // Group names are matched by exact string equality, and sounds still loading are
            // included.
            foreach (var item in m_SoundMap)
            {
                if (item.Value.GroupName == groupName)
                {
                    ResumeSound(item.Key);
                }
            }
        }

        /// <summary>
        /// 释放声音资源
        /// </summary>
        /// <param name="soundId">声音编号</param>
        public void Release(int soundId)
        {
            LoadSoundAsset loadSoundAsset = GetSoundParam(soundId);
            if (loadSoundAsset == null)
            {
                return;
            }

            // The playback manager and the map both forget the id first, so later calls with it do
            // nothing.
            m_SoundManager.Remove(soundId);
            m_SoundMap.Remove(soundId);
            // A record whose clip is still loading is unloaded and pooled by LoadAssetFinish.
            if (!loadSoundAsset.IsLoadFinish)
            {
                return;
            }
            GameEntry.Resource.UnloadAsset(loadSoundAsset.AssetPath);
            ReferencePool.Release(loadSoundAsset);
        }

        /// <summary>
        /// 设置声音组音量
        /// </summary>
        /// <param name="groupName">声音组名称</param>
        /// <param name="volume">声音音量</param>
        public void SetVolume(string groupName, float volume)
        {
            // Volume is set per group and goes straight to the playback manager; the
            // null-conditional makes this a no-op before Initialize.
            m_SoundManager?.SetVolume(groupName, volume);
        }

        private void LoadAssetFinish(object asset, object userData)
        {
            // userData is the record that PlaySound passed to the resource system.
            LoadSoundAsset loadSound = userData as LoadSoundAsset;
            if (loadSound == null)
            {
                return;
            }

            LoadSoundAsset current;
            // The record is stale when Release removed it while the clip was loading. In that case
            // this callback owns the cleanup and unloads a clip that did arrive.
            if (!m_SoundMap.TryGetValue(loadSound.SoundId, out current) || current != loadSound)
            {
                if (asset != null)
                {
                    GameEntry.Resource.UnloadAsset(loadSound.AssetPath);
                }
                ReferencePool.Release(loadSound);
                return;
            }

            // A failed load, or an asset that is not an AudioClip, drops the record without
            // playing anything; later calls with that id find nothing.
            if (asset == null)
            {
                RemoveAsset(loadSound.SoundId);
                return;
            }

            AudioClip audioClip = asset as AudioClip;
            if (audioClip == null)
            {
                RemoveAsset(loadSound.SoundId);
                return;
            }

            //声音加载完成
            loadSound.SetIsLoadFinish(true);

            //播放声音
            object soundId = m_SoundManager.PlaySound(audioClip, loadSound);
            // The callback receives what the playback manager made for this clip. A sound that
            // found no free agent comes back null, its record already released.
            if (soundId != null && loadSound.SoundParams.Callback != null)
            {
                loadSound.SoundParams.Callback(soundId);
            }
        }

        /// <summary>
        /// Drops the record from the map and returns it to the pool; ids not in the map are
        /// ignored.
        /// </summary>
        private void RemoveAsset(int soundId)
        {
            LoadSoundAsset loadSoundAsset = null;
            if (!m_SoundMap.TryGetValue(soundId, out loadSoundAsset))
            {
                return;
            }

            m_SoundMap.Remove(soundId);
            ReferencePool.Release(loadSoundAsset);
        }

        /// <summary>
        /// Returns null for ids not in the map, which each public per-id method treats as nothing
        /// to do.
        /// </summary>
        private LoadSoundAsset GetSoundParam(int soundId)
        {
            LoadSoundAsset loadSoundAsset = null;
            m_SoundMap.TryGetValue(soundId, out loadSoundAsset);
            return loadSoundAsset;
        }
    }
}
