/*
 * Maps each asset path to a PoolObject, created on first request through the injected
 * IPoolComponent, and sends loads and releases to it. Pools are keyed by full path but named by
 * file name without extension, so two paths with the same file name get separate pools that share
 * a name.
 */
using System.Collections.Generic;
using Utility;

namespace Framework.Runtime.Pool {
    /// <summary>
    /// 管理所有对象池
    /// </summary>
    public class PoolManager : GameModule {
        private Dictionary<string, PoolObject> poolMap;
        private IPoolComponent poolComponent;

        /// <summary>
        /// Must run before LoadInstance or Release, because poolMap is created here.
        /// </summary>
        public void Initialize(IPoolComponent component) {
            poolComponent = component;
            poolMap = new Dictionary<string, PoolObject>();
        }
        
        public void LoadInstance(string assetPath, object userData, System.Action<UnityEngine.GameObject, object> callback) {
            PoolObject poolObject = null;
            // If there is no pool component, no pool is created, the request is dropped and the
            // callback never runs.
            if (!poolMap.TryGetValue(assetPath, out poolObject) && poolComponent != null) {
                string name = FileAPI.GetFileNameWithoutExtension(assetPath);
                poolObject = poolComponent.CreatePool(name);
                poolMap.Add(assetPath, poolObject);
            }

            if(poolObject != null) {
                poolObject.LoadInstance(assetPath, userData, callback);
            }
        }

        public void Release(string assetPath, UnityEngine.GameObject instance) {
            if (instance == null) {
                return;
            }

            PoolObject poolObject = null;
            // Releasing to an unknown path only logs the error and leaves the instance where it
            // is.
            if(!poolMap.TryGetValue(assetPath, out poolObject)) {
                GameEntry.Logger.Error("{0} 对象池不存在", assetPath);
                return;
            }

            poolObject.Release(instance);
        }
    }
}
