/*
 * Pools instances of one prefab. Before the prefab is loaded, LoadInstance parks each request as a
 * LoadTask and asks GameEntry.Resource for the asset; LoadAsssetFinish then serves every parked
 * task. Once loaded, each request is served at once, either by reactivating a queued instance or
 * by cloning the prefab as a child of this object. Release deactivates an instance and parents it
 * back under the pool so the next request can reuse it.
 */
using Framework.Runtime.Resource;
using System.Collections;
using System.Collections.Generic;
using Utility;

namespace Framework.Runtime.Pool {
    /// <summary>
    /// 管理预制体对象池
    /// </summary>
    public class PoolObject : UnityEngine.MonoBehaviour {
        /// <summary>
        /// Holds one caller's userData and callback while the prefab is still loading.
        /// </summary>
        public class LoadTask : IReference {
            /// <summary>
            /// 用户数据
            /// </summary>
            public object UserData { get; private set; }
            /// <summary>
            /// 回调函数
            /// </summary>
            public System.Action<UnityEngine.GameObject, object> Callback { get; private set; }

            public void Init(object userData, System.Action<UnityEngine.GameObject, object> callback) {
                UserData = userData;
                Callback = callback;
            }

            public void Clear() {
                UserData = null;
                Callback = null;
            }
        }

        private string m_AssetPath;
        private UnityEngine.GameObject m_SourcePrefab;
        private bool m_IsLoaded;
        private Queue<UnityEngine.GameObject> m_InstanceQueue = new Queue<UnityEngine.GameObject>();
        private List<LoadTask> m_LoadTaskList = new List<LoadTask>();

        /// <summary>
        /// 获取对象实例, userData可为空
        /// </summary>
        public void LoadInstance(string assetPath, object userData, System.Action<UnityEngine.GameObject, object> callback) {
            // Until a load completes, each call queues a task and issues its own LoadAsset. The
            // first completion serves every queued task, and later completions find the list
            // empty.
            if (!m_IsLoaded) {
                m_AssetPath = assetPath;
                LoadTask task = ReferencePool.Acquire<LoadTask>();
                task.Init(userData, callback);
                m_LoadTaskList.Add(task);
                GameEntry.Resource.LoadAsset(assetPath, userData, LoadAsssetFinish);
            }
            else {
                // After loading, the callback runs synchronously inside this call.
                UnityEngine.GameObject instance = LoadInstance();
                if (callback != null) {
                    callback(instance, userData);
                }
            }
        }

        /// <summary>
        /// 释放对象实例
        /// </summary>
        public void Release(UnityEngine.GameObject instance) {
            if (instance != null) {
                UnityAPI.SetActive(instance, false);
                m_InstanceQueue.Enqueue(instance);
                UnityAPI.SetParent(transform, instance.transform);
            }
        }

        /// <summary>
        /// 加载对象实例
        /// </summary>
        private UnityEngine.GameObject LoadInstance() {
            // If the loaded asset is not a GameObject, every caller receives null.
            if (m_SourcePrefab == null) {
                return null;
            }

            UnityEngine.GameObject instance = null;
            if (m_InstanceQueue.Count > 0) {
                // Reused instances are reactivated and otherwise keep the state they had when
                // released.
                instance = m_InstanceQueue.Dequeue();
                UnityAPI.SetActive(instance, true);
            }
            else {
                // New clones get the asset path stamped onto their PoolObjectBase, so they can
                // later return themselves through OnFinish.
                instance = UnityAPI.AddChild(transform, m_SourcePrefab);
                var poolObject = instance.GetComponent<PoolObjectBase>();
                if(poolObject != null) {
                    poolObject.SetAssetPath(m_AssetPath);
                }
            }

            return instance;
        }

        private void LoadAsssetFinish(object asset, object userData) {
            // The userData passed here is not used; each task carries its own.
            m_IsLoaded = true;
            m_SourcePrefab = asset as UnityEngine.GameObject;
            UnityEngine.GameObject instance = null;
            foreach (var loadTask in m_LoadTaskList) {
                instance = LoadInstance();
                if(loadTask.Callback != null) {
                    loadTask.Callback(instance, loadTask.UserData);
                }

                // Tasks go back to the pool one by one, and the list is cleared only after the
                // loop, because removing items during foreach would throw.
                ReferencePool.Release(loadTask);
            }

            m_LoadTaskList.Clear();
        }
    }
}
