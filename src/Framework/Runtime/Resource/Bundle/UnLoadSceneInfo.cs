/*
 * Holds one pending scene unload: the AsyncOperation that UnloadScene starts, the scene path, and
 * the caller's callback and user data. ExecuteUnloadScene polls the operation and, once isDone is
 * true, queues the path for UnloadAsset and calls the callback.
 */
using UnityEngine;

namespace Framework.Runtime.Resource.Bundle
{
    /// <summary>
    /// 卸载场景请求对象
    /// </summary>
    public class UnLoadSceneInfo : IReference
    {
        public UnLoadSceneInfo()
        {
        }

        /// <summary>
        /// 用户自定义数据
        /// </summary>
        /// <value></value>
        public object UserData { get; private set; }

        /// <summary>
        /// 场景路径
        /// </summary>
        /// <value></value>
        public string ScenePath { get; private set; }

        /// <summary>
        /// 异步请求
        /// </summary>
        /// <value></value>
        public AsyncOperation AsyncOperation { get; private set; }

        public System.Action<object> Callback { get; private set; }
        
        public void Init(AsyncOperation asyncOperation, string scenePath,System.Action<object> callback, object userData)
        {
            this.UserData      = userData;
            this.ScenePath     = scenePath;
            AsyncOperation     = asyncOperation;
            this.Callback = callback;
        }
        

        /// <summary>
        /// Resets every field so the pooled instance can carry the next request.
        /// </summary>
        public void Clear()
        {
            UserData       = null;
            ScenePath      = string.Empty;
            AsyncOperation = null;
            Callback       = null;
        }
    }
}
