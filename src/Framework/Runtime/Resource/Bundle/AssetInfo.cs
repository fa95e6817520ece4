/*
 * Pooled record for one asset: its path, owning bundle, dependency list, loaded object and
 * reference count. When the count drops to zero, RemoveRef stamps ReleaseTime with the current
 * total seconds, and AddRef resets it to zero. A nonzero ReleaseTime therefore marks an
 * unreferenced asset and the time it became unreferenced.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Framework.Runtime.Resource.Bundle {
    /// <summary>
    /// 资源文件
    /// </summary>
    public class AssetInfo : IReference {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string AssetPath { get; private set; }
        //  所属的bundle路径
        public string BundlePath { get; private set; }
        public int RefCount { get; private set; }
        //  资源文件
        public object Asset { get; private set; }
        //  依赖列表
        public string[] RefList { get; private set; }
        public uint ReleaseTime { get; private set; } = 0;

        public void Init(string assetPath, string bundlePath, string[] refList) {
            AssetPath = assetPath;
            BundlePath = bundlePath;
            RefList = refList;
        }

        public void SetAsset(object asset) {
            Asset = asset;
        }

        public void AddRef() {
            RefCount++;
            if (ReleaseTime > 0) {
                ReleaseTime = 0;
            }
        }

        public void RemoveRef() {
            RefCount--;
            // The count is clamped at zero, and each extra RemoveRef stamps ReleaseTime again.
            // Example: with a count of 1, two calls leave the count at 0 and the time taken at the
            // second call.
            if(RefCount <= 0) {
                RefCount = 0;
                ReleaseTime = GameEntry.Time.TotalSeconds;
            }
        }

        public void Clear() {
            Asset = null;
            AssetPath = null;
            BundlePath = null;
            RefCount = 0;
            RefList = null;
            ReleaseTime = 0;
        }
    }
}
