/*
 * Shows visual effects. PlayEffect asks the pool module for an instance of an asset path and, in
 * the load callback, parents and activates it; a pooled EffectParam carries the parent and path to
 * that callback as userData. PlayCoinEffect and PlayDiamondEffect clone a given prefab, place it
 * at a start position and hand a count and target position to its UICurrencyCollect component.
 */
using UnityEngine;

namespace Framework.Runtime.Effect
{
    public class EffectManager:GameModule
    {
        //播放实例
        public void PlayEffect(Transform parent,string assetPath)
        {
            // Released in LoadAssetFinish whether or not the instance loaded.
            var param = ReferencePool.Acquire<EffectParam>();
            param.Init(parent, assetPath);
            GameEntry.Pool.LoadInstance(assetPath, param, LoadAssetFinish);
        }

        private void LoadAssetFinish(GameObject instance, object userData)
        {
            var param = userData as EffectParam;
            // userData that is not an EffectParam is ignored, and nothing is released.
            if(param == null)
                return;
            
            // A null instance is just not shown; the param is still released below.
            if (instance != null)
            {
                Utility.UnityAPI.SetParent(param.Parent, instance.transform);
                Utility.UnityAPI.SetActive(instance,true);
            }
            
            ReferencePool.Release(param);
        }
        
        /// <summary>
        /// Holds the parent and asset path for one PlayEffect call; Clear drops both, so a pooled
        /// param keeps no Transform alive.
        /// </summary>
        public class EffectParam : IReference
        {
            public Transform Parent { get; private set; }
            public string AssetPath { get; private set; }

            public void Init(Transform parent,string assetPath)
            {
                Parent = parent;
                AssetPath = assetPath;
            }
            
            public void Clear()
            {
                Parent = null;
                AssetPath = null;
            }
        }
        
        /// <summary>
        /// 播放金币动画特效
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="prefab">预制件</param>
        /// <param name="coinCount">金币数量</param>
        /// <param name="fromPos">出生点</param>
        /// <param name="toPos">目标点</param>
        public void PlayCoinEffect(Transform parent, GameObject prefab, int coinCount, Vector3 fromPos, Vector3 toPos)
        {
            // The prefab argument is replaced by the new clone, and the passed prefab itself is
            // left as it was.
            prefab = GameObject.Instantiate(prefab);
            prefab.transform.SetParent(parent);
            prefab.transform.localScale = Vector3.one;
            // Set after parenting and in world space, so fromPos is a world position.
            prefab.transform.position = fromPos;
            
            // 开始播放动画
            GameMain.Runtime.Effect.UICurrencyCollect component = prefab.GetComponent<GameMain.Runtime.Effect.UICurrencyCollect>();
            component.BoombToCollectCurrency(coinCount, toPos);
        }

        /// <summary>
        /// 播放钻石动画特效
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="prefab">预制件</param>
        /// <param name="coinCount">钻石数量</param>
        /// <param name="fromPos">出生点</param>
        /// <param name="toPos">目标点</param>
        public void PlayDiamondEffect(Transform parent, GameObject prefab, int coinCount, Vector3 fromPos, Vector3 toPos)
        {
            // Same steps as PlayCoinEffect; only the prefab passed in differs.
            prefab = GameObject.Instantiate(prefab);
            prefab.transform.SetParent(parent);
            prefab.transform.localScale = Vector3.one;
            prefab.transform.position = fromPos;
            
            // 开始播放动画
            GameMain.Runtime.Effect.UICurrencyCollect component = prefab.GetComponent<GameMain.Runtime.Effect.UICurrencyCollect>();
            component.BoombToCollectCurrency(coinCount, toPos);
        }
    }
}
