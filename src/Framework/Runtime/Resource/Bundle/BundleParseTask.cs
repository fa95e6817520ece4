/*
 * Turns a loaded bundle into the requested asset, scene or bundle object once the bundle and all
 * its dependencies are available. The manager creates one task per asset path, calls Init, AddRef
 * and Start, then calls Execute every frame. Execute checks RefList against the manager's bundle
 * cache and, once every entry has finished loading, calls ParseAssetBundle a single time. That
 * method either completes at once from cached data or starts a coroutine on a borrowed
 * CoroutineBehaviour; the coroutines store the result in BundleData and set IsFinish. The manager
 * then reads BundleData and IsFinish to answer the queued requests and return the task to the
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utility;

namespace Framework.Runtime.Resource.Bundle
{
    /// <summary>
    /// 资源解析任务
    /// </summary>
    public class BundleParseTask : IReference
    {
        /// <summary>
        /// 资源解析引用
        /// </summary>
        private BundleResourceManager Manager;
        /// <summary>
        /// 标记加载完成
        /// </summary>
        private bool IsLoadFinish;
        /// <summary>
        /// 标记任务正在执行
        /// </summary>
        private bool IsWorking;

        private CoroutineBehaviour behaviour;
        /// <summary>
        /// RefList is created once here and only cleared in Clear, so a pooled task reuses the same
        /// list.
        /// </summary>
        public BundleParseTask()
        {
            this.IsScene = false;
            this.IsFinish = false;
            this.IsWorking = false;
            this.IsLoadFinish = false;
            this.RefList = new List<string>();
        }

        /// <summary>
        /// Asset 路径  UI/SceneUI/Main.prefab
        /// </summary>
        /// <value></value>
        public string AssetPath { get; private set; }
        /// <summary>
        /// Bundle 路径 AssetBundle/UI/SceneUI/main.bundle
        /// </summary>
        /// <value></value>
        public string BundlePath { get; private set; }
        /// <summary>
        /// 依赖资源
        /// </summary>
        /// <value></value>
        public List<string> RefList { get; private set; }
        /// <summary>
        /// 优先级
        /// </summary>
        /// <value></value>
        public int Priority { get; private set; }
        /// <summary>
        /// 资源类型
        /// </summary>
        /// <value></value>
        public System.Type AssetType { get; private set; }

        /// <summary>
        /// 用户自定义数据
        /// </summary>
        /// <value></value>
        public object UserData { get; private set; }
        /// <summary>
        /// 回调函数
        /// </summary>
        /// <value></value>
        public System.Action<object, object> Callback { get; private set; }
        /// <summary>
        /// 标记任务已完成
        /// </summary>
        /// <value></value>
        public bool IsFinish { get; private set; }
        /// <summary>
        /// 标记场景资源
        /// </summary>
        /// <value></value>
        public bool IsScene { get; private set; }
        /// <summary>
        /// 资源数据
        /// </summary>
        /// <value></value>
        public object BundleData { get; private set; }

        /// <summary>
        /// 添加解析任务
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="assetPath"></param>
        /// <param name="bundlePath"></param>
        /// <param name="isScene"></param>
        /// <param name="priority"></param>
        /// <param name="assetType"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        public void Init(BundleResourceManager manager, string assetPath, string bundlePath, bool isScene, int priority, System.Type assetType, object userData, System.Action<object, object> callback)
        {
            Manager       = manager;
            AssetPath     = assetPath;
            BundlePath    = bundlePath;
            IsScene       = isScene;
            Priority      = priority;
            AssetType     = assetType;
            UserData      = userData;
            Callback      = callback;
            BundleData    = null;
            //添加本包判断，在该资源解析完成前不允许移除
            RefList.Add(bundlePath);
        }

        /// <summary>
        /// 添加待解析依赖资源
        /// </summary>
        /// <param name="refList"></param>
        public void AddRef(string[] refList)
        {
            // A null or empty list leaves RefList holding only the task's own bundle, as with the
            // manifest request.
            if (refList == null || refList.Length < 1)
            {
                return;
            }

            foreach (var refString in refList)
            {
                RefList.Add(refString);
            }
        }

        /// <summary>
        /// 标记任务开始
        /// </summary>
        public void Start()
        {
            // Execute does nothing until this is called, so the manager calls it right after Init
            // and AddRef.
            IsWorking = true;
        }

        public void Clear()
        {
            this.AssetPath   = null;
            this.BundlePath  = null;
            this.RefList.Clear();
            AssetType      = null;
            UserData       = null;
            Callback       = null;
            IsScene        = false;
            IsFinish       = false;
            IsLoadFinish   = false;
            Manager        = null;
            IsWorking      = false;
            BundleData     = null;
            // The coroutine host is handed back only if ParseAssetBundle borrowed one; tasks that
            // completed without a coroutine never hold one.
            if (behaviour != null)
            {
                GameEntry.Coroutine.Release(behaviour);
                behaviour = null;
            }
        }

        /// <summary>
        /// 执行解析任务
        /// </summary>
        public void Execute()
        {
            if (!IsWorking)
            {
                return;
            }

            // Checks bundles in list order and stops at the first one that is missing from the
            // cache or still loading. Loaded entries are removed from the front, so each frame
            // resumes where the last one stopped. Example: with RefList [own, depA, depB] and only
            // own and depA loaded, both are removed and the call returns on depB.
            while (RefList.Count > 0)
            {
                var bundleInfo = Manager.bundleCache.GetBundleInfo(RefList[0]);
                if (bundleInfo == null)
                {
                    return;
                }

                if (!bundleInfo.LoadFinish)
                {
                    return;
                }

                RefList.RemoveAt(0);
            }

            // IsLoadFinish makes the parse happen only once, even though Execute keeps being
            // called each frame until the manager sees IsFinish.
            if (!IsLoadFinish)
            {
                IsLoadFinish = true;
                ParseAssetBundle();
            }
        }

        /// <summary>
        /// 解析包数据
        /// </summary>
        void ParseAssetBundle()
        {
            // Without an asset cache entry there is nothing to fill, so the callback gets null and
            // the task finishes.
            AssetInfo assetInfo = Manager.assetCache.GetAssetInfo(AssetPath);
            if (assetInfo == null)
            {
                if (Callback != null)
                {
                    Callback(null, UserData);
                }
                IsFinish = true;
                return;
            }

            //检查已有资源缓存
            if (assetInfo.Asset != null)
            {
                if (Callback != null)
                {
                    Callback(assetInfo.Asset, UserData);
                }
                IsFinish = true;
                return;
            }

            //获取Bundle里资源
            var bundleInfo = Manager.bundleCache.GetBundleInfo(BundlePath);
            // The bundle info holds no AssetBundle, as when the download produced none, so the
            // request finishes with null.
            if (bundleInfo.AssetBundle == null)
            {
                if (Callback != null)
                {
                    Callback(null, UserData);
                }
                IsFinish = true;
                return;
            }

            //加载Bundle也算一个资源
            if (AssetType == typeof(AssetBundle))
            {
                // For AssetBundle requests no asset is loaded; the bundle itself is cached as the
                // asset and passed to the callback.
                assetInfo.SetAsset(bundleInfo.AssetBundle);
                // This path takes one more asset reference on top of the one AddParseTask already
                // added.
                assetInfo.AddRef();
                if (Callback != null)
                {
                    Callback(assetInfo.Asset, UserData);
                }
                IsFinish = true;
                return;
            }
            // Only scene and asset requests reach this point; they borrow a coroutine host, which
            // Clear returns.
            behaviour = GameEntry.Coroutine.GetCoroutine(this);
            // Scene requests are recognised by AssetType, which LoadScene sets to typeof(Scene).
            if (AssetType == typeof(UnityEngine.SceneManagement.Scene))
            {
                behaviour.StartCoroutine(LoadSceneAsync(bundleInfo.AssetBundle));
            }
            else
            {
                behaviour.StartCoroutine(LoadAssetAsync(bundleInfo.AssetBundle));
            }
        }

        /// <summary>
        /// 携程加载Bundle资源
        /// </summary>
        /// <returns></returns>
       IEnumerator LoadAssetAsync(AssetBundle assetBundle)
        {
            // Assets are looked up inside the bundle by file name without extension.
            // UI/SceneUI/Main.prefab becomes Main, and the manifest request AssetBundleManifest
            // stays AssetBundleManifest, the name Unity gives the manifest object.
            string assetName = FileAPI.GetFileNameWithoutExtension(AssetPath);
            // Without a type, the lookup matches any asset of that name.
            if (AssetType != null)
            {
                var bundleRequest = assetBundle.LoadAssetAsync(assetName,AssetType);
                yield return bundleRequest;
                this.BundleData = bundleRequest.asset;
            }
            else
            {
                var bundleRequest = assetBundle.LoadAssetAsync(assetName);
                yield return bundleRequest;
                this.BundleData = bundleRequest.asset;
            }
            
             // The result is cached only if the entry still exists and is empty; BundleData is set
             // either way, so the manager still hands it to the queued callbacks.
             var assetInfo   = Manager.assetCache.GetAssetInfo(AssetPath);
            if (assetInfo != null)
            {
                if (assetInfo.Asset == null)
                {
                    assetInfo.SetAsset(this.BundleData);
                }
                else
                {
                    GameEntry.Logger.Error("AssetPath {0} is load finish ", AssetPath);
                }
            }
            else
            {
                GameEntry.Logger.Error("AssetInfo is empty !");
            }
            IsFinish        = true;
        }

        /// <summary>
        /// 携程加载Bundle资源
        /// </summary>
        /// <returns></returns>
        IEnumerator LoadSceneAsync(AssetBundle assetBundle)
        {
            // The scene is loaded additively by name, so hello1.unity becomes hello1; Unity can
            // find it because its bundle is already loaded. BundleData becomes the scene name
            // string, not an object.
            string sceneName = FileAPI.GetFileNameWithoutExtension(AssetPath);
            var    result    = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            yield return result;
            this.BundleData = sceneName;
            IsFinish        = true;
        }
    }
}
