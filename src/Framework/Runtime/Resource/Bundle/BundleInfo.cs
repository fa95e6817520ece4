/*
 * Tracks one AssetBundle: its path, load state and reference count. When the count drops to zero,
 * ValidTime is set five seconds past the current total seconds, as a grace period before the cache
 * may release it. Clear and Unload both reset the record. Clear calls Unload(true), which also
 * destroys objects loaded from the bundle; Unload calls Unload(false), which keeps those objects
 * and frees only the bundle data.
 */
using UnityEngine;
using Framework.Runtime.Resource;

namespace Framework.Runtime.Resource.Bundle {
    /// <summary>
    /// 资源信息
    /// </summary>
    public class BundleInfo : IReference {
        public int RefCount { get; private set; }
        public bool LoadFinish { get; private set; }
        public string BundlePath { get; private set; }
        public AssetBundle AssetBundle { get; private set; }
        /// <summary>
        /// 缓存释放时间
        /// </summary>
        public uint ValidTime { get; private set; } = 0;


        public void Init(string bundlePath) {
            RefCount = 0;
            LoadFinish = false;
            BundlePath = bundlePath;
        }

        public void SetAssetBundle(AssetBundle assetBundle) {
            AssetBundle = assetBundle;
            LoadFinish = true;
        }

        /// <summary>
        /// 引用计数
        /// </summary>
        public void AddRef() {
            // Unlike AssetInfo.AddRef, this does not reset ValidTime.
            RefCount++;
        }

        /// <summary>
        /// 释放计数
        /// </summary>
        public void RemoveRef() {
            RefCount--;
            if (RefCount <= 0) {
                RefCount = 0;
                // Example: at TotalSeconds 100, ValidTime becomes 105.
                ValidTime = GameEntry.Time.TotalSeconds + 5;
            }
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear() {
            BundlePath = null;
            RefCount = 0;
            LoadFinish = false;
            ValidTime = 0;
            if (AssetBundle != null) {
                AssetBundle.Unload(true);
                AssetBundle = null;
            }
        }

        public void Unload() {
            BundlePath = null;
            RefCount = 0;
            LoadFinish = false;
            ValidTime = 0;
            if (AssetBundle != null) {
                AssetBundle.Unload(false);
                AssetBundle = null;
            }
        }
    }
}
