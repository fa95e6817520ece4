/*
 * Downloads one asset bundle on a pooled coroutine and exposes the result for the manager to poll.
 * The manager calls Init, then ExcuteTask once a load slot frees up. ExcuteTask borrows a
 * CoroutineBehaviour from GameEntry.Coroutine and runs one of two coroutines, chosen by IsEncrypt.
 * Both coroutines end by setting IsFinish whether or not a bundle was produced, and the manager
 * then reads BundleData, which stays null on failure. Clear hands the coroutine host back and
 * resets the fields so the reference pool can reuse the instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Utility;

namespace Framework.Runtime.Resource.Bundle
{
    /// <summary>
    /// 资源加载任务
    /// </summary>
    public class BundleLoadTask : IReference
    {
        /// <summary>
        /// 标记任务正在执行
        /// </summary>
        private bool IsWorking;

        /// <summary>
        /// Borrowed in ExcuteTask and handed back in Clear; it is non-null only while this task
        /// holds a coroutine host.
        /// </summary>
        private CoroutineBehaviour behaviour;

        public BundleLoadTask()
        {
        }

        /// <summary>
        /// 资源包信息
        /// </summary>
        public string BundlePath { get; private set; }

        /// <summary>
        /// 加载的路径
        /// </summary>
        public string LoadPath { get; private set; }


        /// <summary>
        /// 优先级  高优先级先加载
        /// </summary>
        /// <value></value>
        public int Priority { get; private set; }

        /// <summary>
        /// 是否加密
        /// </summary>
        public bool IsEncrypt { get; private set; }

        /// <summary>
        /// 标记任务已完成
        /// </summary>
        public bool IsFinish { get; private set; }

        /// <summary>
        /// 记录资源包数据
        /// </summary>
        /// <value></value>
        public AssetBundle BundleData { get; private set; }

        /// <summary>
        /// 初始化任务
        /// </summary>
        /// <param name="bundlePath">Bundle包名</param>
        /// <param name="loadPath">加载路径</param>
        /// <param name="priority">加载优先级</param>
        public void Init(string bundlePath, string loadPath, int priority,bool isEncrypt)
        {
            BundlePath = bundlePath;
            LoadPath   = loadPath;
            Priority   = priority;
            IsEncrypt  = isEncrypt;
            IsFinish   = false;
            IsWorking  = false;
        }

        public void Clear()
        {
            BundlePath = null;
            LoadPath   = null;
            Priority   = 0;
            IsEncrypt  = false;
            IsFinish   = false;
            IsWorking  = false;
            BundleData = null;
            if (behaviour != null)
            {
                GameEntry.Coroutine.Release(behaviour);
                behaviour = null;
            }
        }

        public void ExcuteTask()
        {
            if (IsWorking)
            {
                return;
            }
            behaviour = GameEntry.Coroutine.GetCoroutine(this);
            if (IsEncrypt)
            {
                behaviour.StartCoroutine(LoadWWWAsset());
            }
            else
            {
                behaviour.StartCoroutine(LoadWWWAssetBundle());
            }
        }
        
        /// <summary>
        /// Encrypted path: fetches the raw file bytes, runs FileAPI.QuickDecrypt over them and
        /// builds the bundle from memory; on a network or HTTP error no bundle is built and
        /// BundleData stays null.
        /// </summary>
        IEnumerator LoadWWWAsset()
        {
            UnityWebRequest webRequest = UnityWebRequest.Get(LoadPath);
            yield return webRequest.SendWebRequest();
            if (webRequest.isDone && !webRequest.isNetworkError && !webRequest.isHttpError)
            {
                byte[] loadData = webRequest.downloadHandler.data;
                loadData = FileAPI.QuickDecrypt(loadData);
                var abInfo = AssetBundle.LoadFromMemoryAsync(loadData);
                yield return abInfo;
                BundleData = abInfo.assetBundle;
            }
            webRequest.Dispose();
            // IsFinish is set last and on every outcome, so ExecuteLoadTask picks the task up even
            // when no bundle was produced.
            IsFinish   = true;
        }
        
        /// <summary>
        /// Plain path: DownloadHandlerAssetBundle builds the bundle straight from the response; on
        /// a network error BundleData stays null.
        /// </summary>
        IEnumerator LoadWWWAssetBundle()
        {
            UnityWebRequest webRequest = UnityWebRequest.GetAssetBundle(LoadPath);
            yield return webRequest.SendWebRequest();
            if (webRequest.isDone && !webRequest.isNetworkError)
            {
                BundleData = (webRequest.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
            }
            webRequest.Dispose();
            IsFinish   = true;
        }
    }
}
