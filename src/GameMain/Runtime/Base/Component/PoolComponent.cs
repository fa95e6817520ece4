/*
 * Registers itself as the pool host on Awake; each CreatePool call makes a new child GameObject
 * with a PoolObject, even for a name already used.
 */
using Framework.Runtime;
using Framework.Runtime.Pool;
using UnityEngine;

namespace GameMain.Runtime.Base.Component
{
    public class PoolComponent : MonoBehaviour, IPoolComponent
    {
        private void Awake() { GameEntry.Pool.Initialize(this); }

        public PoolObject CreatePool(string poolName)
        {
            var poolObj = new GameObject(poolName);
            Utility.UnityAPI.SetParent(transform, poolObj.transform);
            var objPool = poolObj.AddComponent<PoolObject>();
            return objPool;
        }
    }
}
