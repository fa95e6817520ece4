/*
 * Lets a pooled instance return itself: the pool stamps its asset path when it is created, and
 * OnFinish releases it to that pool.
 */
using UnityEngine;

namespace Framework.Runtime.Pool {
    public class PoolObjectBase : MonoBehaviour {
        private string m_AssetPath;

        public void SetAssetPath(string assetPath) {
            m_AssetPath = assetPath;
        }

        public void OnFinish() {
            GameEntry.Pool.Release(m_AssetPath, gameObject);
        }
    }
}
