/*
 * Keeps one pooled BundleInfo per bundle path. The resource manager creates the entry when a load
 * is queued, fills it in when the load finishes and drops it once its reference count has fallen
 * to zero. Removing an entry and returning it to the pool are separate calls, so the caller
 * decides when the info may be reused. Clear and Unload both release every entry and empty the
 * map; only Unload first asks each info to unload its bundle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Runtime.Resource.Bundle
{
    /// <summary>
    /// Bundle 信息管理类
    /// </summary>
    public class BundleManager
    {

        /// <summary>
        /// 记录Bundle缓存
        /// </summary>
        private Dictionary<string, BundleInfo> bundleCache = new Dictionary<string, BundleInfo>();

        public BundleManager()
        {
            
        }
        
        /// <summary>
        /// Dictionary.Add throws on a duplicate path, so callers check GetBundleInfo first, as
        /// AddLoadTask does.
        /// </summary>
        public void Add(string bundlePath)
        {
            var bundle = ReferencePool.Acquire<BundleInfo>();
            bundle.Init(bundlePath);
            bundleCache.Add(bundle.BundlePath, bundle);
        }

        public bool ContainsKey(string bundlePath)
        {
            return bundleCache.ContainsKey(bundlePath);
        }

        /// <summary>
        /// 根据bundlePath查找BundleInfo
        /// </summary>
        /// <param name="bundlePath"></param>
        /// <returns></returns>
        public BundleInfo GetBundleInfo(string bundlePath)
        {
            BundleInfo info = null;
            // Returns null for an unknown path instead of throwing; callers read null as "not
            // queued yet".
            bundleCache.TryGetValue(bundlePath, out info);
            return info;
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="bundlePath"></param>
        /// <param name="assetBundle"></param>
        public void SetAssetBundle(string bundlePath, AssetBundle assetBundle)
        {
            BundleInfo info = GetBundleInfo(bundlePath);
            // A path that is no longer cached is ignored, so a finished load whose entry was
            // already removed is simply dropped.
            if (info != null)
            {
                info.SetAssetBundle(assetBundle);
            }
        }

        /// <summary>
        /// 卸载Bundle缓存
        /// </summary>
        /// <param name="bundlePath"></param>
        public  void Remove(string bundlePath)
        {
            bundleCache.Remove(bundlePath);
        }

        /// <summary>
        /// 回收信息
        /// </summary>
        /// <param name="bundleInfo"></param>
        public  void Release(BundleInfo bundleInfo)
        {
            ReferencePool.Release(bundleInfo);
        }
        
        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            foreach (var v in bundleCache)
            {
                ReferencePool.Release(v.Value);
            }
            bundleCache.Clear();
        }
        
        /// <summary>
        /// 清理资源Bundle数据
        /// </summary>
        public  void Unload()
        {
            foreach (var v in bundleCache)
            {
                v.Value.Unload();
                ReferencePool.Release(v.Value);
            }
            bundleCache.Clear();
        }
    }
}
