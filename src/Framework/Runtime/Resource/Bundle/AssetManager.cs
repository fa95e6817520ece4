/*
 * Keeps AssetInfo records keyed by asset path, taking them from the reference pool and giving them
 * back to it. Remove only drops the map entry, while Release only returns a record to the pool, so
 * removing an asset usually needs both calls.
 */
using System.Collections.Generic;

namespace Framework.Runtime.Resource.Bundle {
    /// <summary>
    /// 资源管理类
    /// </summary>
    public class AssetManager {
        private Dictionary<string, AssetInfo> assetCache = new Dictionary<string, AssetInfo>();

        /// <summary>
        /// 添加资源文件信息
        /// </summary>
        public AssetInfo Add(string assetPath, string bundlePath, string[] refList) {
            AssetInfo assetInfo = ReferencePool.Acquire<AssetInfo>();
            assetInfo.Init(assetPath, bundlePath, refList);
            // Dictionary.Add throws ArgumentException if the path is already present, so callers
            // check ContainsKey first.
            assetCache.Add(assetPath, assetInfo);
            return assetInfo;
        }

        public bool ContainsKey(string assetPath) {
            return assetCache.ContainsKey(assetPath);
        }

        public AssetInfo GetAssetInfo(string assetPath) {
            AssetInfo assetInfo = null;
            assetCache.TryGetValue(assetPath, out assetInfo);
            return assetInfo;
        }

        public void SetAsset(string assetPath, object asset) {
            // A null asset or an unknown path is ignored, so an existing asset is never
            // overwritten with null.
            if (asset == null) {
                return;
            }
            
            AssetInfo assetInfo = GetAssetInfo(assetPath);
            if (assetInfo == null) {
                return;
            }

            assetInfo.SetAsset(asset);
        }

        /// <summary>
        /// 从缓存中移除
        /// </summary>
        public void Remove(string assetPath) {
            assetCache.Remove(assetPath);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release(AssetInfo assetInfo) {
            ReferencePool.Release(assetInfo);
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public void Clear() {
            // Every cached record goes back to the pool before the map is emptied.
            foreach(var item in assetCache) {
                ReferencePool.Release(item.Value);
            }

            assetCache.Clear();
        }
    }
}
