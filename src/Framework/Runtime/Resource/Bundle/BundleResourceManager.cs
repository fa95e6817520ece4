/*
 * Drives asset, scene and bundle loading from the per-frame Update through two queues and several
 * caches. LoadAsset and LoadScene look up the bundle path and, once the manifest is loaded, all of
 * its dependencies. They queue a BundleLoadTask for each bundle not yet in bundleCache and add a
 * BundleParseTask that waits for those bundles. Update moves finished loads into bundleCache,
 * starts waiting loads up to MAX at a time and advances up to ten parse tasks. It then drains
 * unload requests, finishes scene unloads and, every five seconds, frees unreferenced bundles.
 * Reference counts on AssetInfo and BundleInfo tie this together: each cached asset holds one
 * count on its own bundle and one on each dependency, and a bundle becomes a release candidate
 * only once its count drops below one. InitResources must finish before LoadAsset can see
 * dependencies, because the manifest is what lists them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Framework.Runtime.Logger;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Utility;
using Object = UnityEngine.Object;

namespace Framework.Runtime.Resource.Bundle
{
    /// <summary>
    /// 资源管理类
    /// </summary>
    public class BundleResourceManager : IResourceManager
    {
        /// <summary>
        /// 资源解析线程数限制
        /// </summary>
        private int MAX;

        /// <summary>
        /// 工作中的加载资源任务
        /// </summary>
        private LinkedList<BundleLoadTask> workLoadTask;

        /// <summary>
        /// 等待加载的资源任务
        /// </summary>
        private LinkedList<BundleLoadTask> waitLoadTask;

        /// <summary>
        /// 资源已解析数量
        /// </summary>
        private int CurrentParseTask;
        /// <summary>
        /// 解析资源任务集合：资源解析都走主线程
        /// </summary>
        private LinkedList<BundleParseTask> parseTaskList = new LinkedList<BundleParseTask>();

        /// <summary>
        /// 记录解析资源map集合
        /// </summary>
        private Dictionary<string, List<TaskParseData>> taskMap = new Dictionary<string, List<TaskParseData>>();

        /// <summary>
        /// 资源信息管理类
        /// </summary>
        public AssetManager assetCache { get; private set; }

        /// <summary>
        /// Bundle信息管理类
        /// </summary>
        public BundleManager bundleCache { get; private set; }

        private LoggerManager Logger;

        /// <summary>
        /// 资源释放间隔时间
        /// </summary>
        private float RealTime;

        /// <summary>
        /// Stored by InitResources and called by InitManifestFinish once the manifest has loaded.
        /// </summary>
        private Action initFinishCallback;
        /// <summary>
        /// Passed to every AddLoadTask call; nothing in this class changes it, so every bundle goes
        /// through the decrypting download path.
        /// </summary>
        private bool                  IsEncrypt = true;
        /// <summary>
        /// Asset paths queued by UnloadAsset and drained by ReleaseAsset during the next Update.
        /// </summary>
        private Queue<string>         m_UnloadAsset;

        /// <summary>
        /// 资源Manifest文件
        /// </summary>
        AssetBundleManifest                      bundleManifest;
        /// <summary>
        /// Bundles whose reference count fell below one. ReleaseAssetBundle frees them once their
        /// ValidTime has passed, or drops them from this list if they were referenced again.
        /// </summary>
        private LinkedList<BundleInfo>         m_BundleReleaseList;

        /// <summary>
        /// Pending scene unloads, polled by ExecuteUnloadScene until each operation reports isDone.
        /// </summary>
        private LinkedList<UnLoadSceneInfo>  m_UnloadSceneInfos;

        public BundleResourceManager()
        {
        }

        /// <summary>
        /// 初始化最大加载资源数量
        /// </summary>
        /// <param name="max"></param>
        void InitLoadAssetTask(int max)
        {
            // Initialize passes 10, so at most ten bundle downloads run at once.
            MAX          = max;
            workLoadTask = new LinkedList<BundleLoadTask>();
            waitLoadTask = new LinkedList<BundleLoadTask>();
        }

        /// <summary>
        /// 执行负责加载资源任务
        /// </summary>
        void ExecuteLoadTask()
        {
            if (workLoadTask.Count < 1)
            {
                return;
            }
            // Each finished task hands its BundleData, null on failure, to the matching BundleInfo
            // and goes back to the pool. The next node is saved first because Remove detaches the
            // current one.
            LinkedListNode<BundleLoadTask> node = workLoadTask.First;
            while (node != null)
            {
                if (!node.Value.IsFinish)
                {
                    node = node.Next;
                    continue;
                }
                LinkedListNode<BundleLoadTask> tempNode = node.Next;
                bundleCache.SetAssetBundle(node.Value.BundlePath, node.Value.BundleData);
                ReferencePool.Release(node.Value);
                workLoadTask.Remove(node);
                node = tempNode;
            }
        }

        /// <summary>
        /// Starts waiting downloads in priority order until MAX are running; the rest stay queued
        /// for a later frame. Example: with 8 running and 5 waiting, the first 2 waiting tasks
        /// start and 3 remain.
        /// </summary>
        void ExecuteWaitTask()
        {
            if (waitLoadTask.Count < 1)
            {
                return;
            }

            var node = waitLoadTask.First;
            while (node != null)
            {
                //加载任务正在执行数量限制
                if (workLoadTask.Count >= MAX)
                {
                    break;
                }
                var tempNode = node.Next;
                var data     = node.Value;
                data.ExcuteTask();
                workLoadTask.AddLast(node.Value);
                waitLoadTask.Remove(node.Value);
                node = tempNode;
            }
        }

        /// <summary>
        /// 添加加载任务
        /// </summary>
        /// <param name="bundlePath"></param>
        /// <param name="loadPath"></param>
        /// <param name="priority"></param>
        /// <param name="isEncrypt"></param>
        void AddLoadTask(string bundlePath, string loadPath, int priority, bool isEncrypt)
        {
            // A bundle already in bundleCache is already loading or loaded, so it is not queued
            // again; this keeps each shared dependency to a single download.
            BundleInfo bundleInfo = bundleCache.GetBundleInfo(bundlePath);
            if (bundleInfo != null)
            {
                return;
            }
            //添加Bundle缓存
            bundleCache.Add(bundlePath);

            //创建加载信息
            var bundleLoadTask = ReferencePool.Acquire<BundleLoadTask>();
            bundleLoadTask.Init(bundlePath, loadPath, priority,isEncrypt);
            AddLoadTaskParam(bundleLoadTask);
        }

        /// <summary>
        /// Keeps waitLoadTask sorted by descending priority, with equal priorities in arrival
        /// order. It walks back from the tail and inserts after the first task whose priority is at
        /// least the new one. Example: for [5, 3, 3], a new 3 goes last, a 4 goes after the 5, and
        /// a 6 reaches the head through AddFirst.
        /// </summary>
        void AddLoadTaskParam(BundleLoadTask assetParam)
        {
            LinkedListNode<BundleLoadTask> node = this.waitLoadTask.Last;
            while (node != null)
            {
                if (node.Value.Priority >= assetParam.Priority)
                {
                    waitLoadTask.AddAfter(node, assetParam);
                    return;
                }
                node = node.Previous;
            }
            waitLoadTask.AddFirst(assetParam);
        }


        /// <summary>
        /// 执行资源解析任务
        /// </summary>
        void ExecuteParseTask()
        {
            if (parseTaskList.Count < 1)
            {
                return;
            }

            // CurrentParseTask counts every task visited, finished or not, so at most ten tasks
            // are touched per frame and the lower-priority tail waits for later frames.
            CurrentParseTask = 0;
            LinkedListNode<BundleParseTask> node = parseTaskList.First;
            while (node != null)
            {
                CurrentParseTask++;
                // A task that has just finished is removed on a later visit, when ParseFinish runs
                // its queued callbacks before the task goes back to the pool.
                if (!node.Value.IsFinish)
                {
                    node.Value.Execute();
                    node = node.Next;
                }
                else
                {
                    LinkedListNode<BundleParseTask> tempNode = node.Next;
                    ParseFinish(node.Value);
                    ReferencePool.Release(node.Value);
                    parseTaskList.Remove(node);
                    node = tempNode;
                }

                //限制每帧解析资源个数
                if (CurrentParseTask >= 10)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 添加资源解析任务
        /// </summary>
        /// <param name="assetPath"></param>
        /// <param name="bundlePath"></param>
        /// <param name="isScene"></param>
        /// <param name="refList"></param>
        /// <param name="priority"></param>
        /// <param name="assetType"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        void AddParseTask(string assetPath, string bundlePath, bool isScene, string[] refList, int priority, Type assetType, object userData, Action<object, object> callback)
        {
            // An asset already in memory is returned at once with one more reference; no task is
            // created and no bundle count is touched.
            AssetInfo assetInfo = assetCache.GetAssetInfo(assetPath);
            if (assetInfo != null && assetInfo.Asset != null)
            {
                assetInfo.AddRef();
                if (callback != null)
                {
                    callback(assetInfo.Asset, userData);
                }
                return;
            }

            // The bundles are counted once per cached asset, as ReleaseAsset drops them once when
            // the asset's last reference goes.
            if (assetInfo == null)
            {
                //自身Bundle 管理，增加引用计数
                BundleInfo bundle = bundleCache.GetBundleInfo(bundlePath);
                // GetBundleInfo is not null here because every caller runs AddLoadTask for this
                // bundle and for each dependency first, which creates the entries.
                bundle.AddRef();

                //增加依赖Bundle引用计数
                if (refList != null)
                {
                    foreach (string refAsset in refList)
                    {
                        bundle = bundleCache.GetBundleInfo(refAsset);
                        bundle.AddRef();
                    }
                }

                //资源缓存
                assetInfo = assetCache.Add(assetPath, bundlePath, refList);
            }
            // Each request adds one asset reference, matched later by one UnloadAsset;
            // ReleaseAsset gives back the bundle counts only when these reach zero.
            assetInfo.AddRef();

            //附加到等待任务列表
            if (IsHaveTask(assetPath))
            {
                //记录到任务集合
                AddParseTask(assetPath, bundlePath, userData, callback);
                return;
            }
            // The first request for a path is also queued in taskMap, and a single parse task is
            // created for that path; later requests only join the queue above.
            AddParseTask(assetPath, bundlePath, userData, callback);
            //走解析逻辑
            var task = ReferencePool.Acquire<BundleParseTask>();
            task.Init(this, assetPath, bundlePath, isScene, priority, assetType, userData, callback);
            task.AddRef(refList);
            task.Start();
            AddParseTaskParam(task);
        }

        /// <summary>
        /// Uses the same descending-priority insert as AddLoadTaskParam, so ExecuteParseTask visits
        /// high-priority parses first.
        /// </summary>
        void AddParseTaskParam(BundleParseTask assetParam)
        {
            LinkedListNode<BundleParseTask> node = this.parseTaskList.Last;
            while (node != null)
            {
                if (node.Value.Priority >= assetParam.Priority)
                {
                    parseTaskList.AddAfter(node, assetParam);
                    return;
                }
                node = node.Previous;
            }
            parseTaskList.AddFirst(assetParam);
        }

        /// <summary>
        /// 判断该资源是否有解析任务
        /// </summary>
        /// <param name="assetPath"></param>
        /// <returns></returns>
        bool IsHaveTask(string assetPath)
        {
            List<TaskParseData> lstData = null;
            // Creates an empty list for a path seen for the first time, so the four-argument
            // AddParseTask always finds a list afterwards; lists stay in taskMap and are only
            // emptied.
            if (!taskMap.TryGetValue(assetPath,out lstData))
            {
                lstData = new List<TaskParseData>();
                taskMap.Add(assetPath, lstData);
            }
            return lstData.Count > 0;
        }

        /// <summary>
        /// Queues one request per call in taskMap, using a new TaskParseData each time.
        /// </summary>
        void AddParseTask(string assetPath, string bundlePath, object userData, Action<object, object> callback)
        {
            TaskParseData taskNode = new TaskParseData();
            taskNode.Init(assetPath,bundlePath,userData,callback);
            List<TaskParseData> lstData = null;
            taskMap.TryGetValue(assetPath, out lstData);
            if (lstData == null)
            {
                return;
            }
            lstData.Add(taskNode);
        }

        /// <summary>
        /// Answers every request queued for the finished task's path with its BundleData, returns
        /// each entry to the pool and empties the list, so a later load of the same path starts a
        /// new task.
        /// </summary>
        void ParseFinish(BundleParseTask taskInfo)
        {
            List<TaskParseData> lstData = null;
            taskMap.TryGetValue(taskInfo.AssetPath,out lstData);
            if (lstData == null || lstData.Count < 1)
            {
                return;
            }
            foreach (var data in lstData)
            {
                if (data.Callback != null)
                {
                    data.Callback(taskInfo.BundleData, data.UserData);
                }
                ReferencePool.Release(data);
            }
            lstData.Clear();
        }

        /// <summary>
        /// 初始化资源
        /// </summary>
        public void Initialize(EResourceMode resourceMode)
        {
            Logger = GameEntry.Logger;
            assetCache   = new AssetManager();
            bundleCache = new BundleManager();
            m_UnloadAsset = new Queue<string>();
            m_BundleReleaseList = new LinkedList<BundleInfo>();
            m_UnloadSceneInfos = new LinkedList<UnLoadSceneInfo>();
            bundleManifest    = null;
            InitLoadAssetTask(10);
        }

        /// <summary>
        /// 资源是否已加载
        /// </summary>
        /// <param name="assetPath"></param>
        /// <returns></returns>
        public bool HasAsset(string assetPath)
        {
            if (assetCache.ContainsKey(assetPath))
            {
                return true;
            }

            // Bundle paths count too, so a queued or loaded bundle path returns true even before
            // any asset from it is cached.
            if (bundleCache.ContainsKey(assetPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bundle 初始化
        /// </summary>
        /// <param name="callback"></param>
        public void InitResources(Action callback)
        {
            // Re-initialising drops all cached assets and unloads every bundle before the manifest
            // is fetched again.
            if (bundleManifest != null)
            {
                ClearLoadAssets();
                bundleManifest = null;
            }

            initFinishCallback = callback;
            const string assetPath = "bundle.assetbundle";
            // The manifest bundle is stored under the key AssetBundleManifest and loaded at
            // priority 0 with no dependencies, since no manifest exists yet to list them.
            AddLoadTask("AssetBundleManifest", GameEntry.Localization.GetAssetFullPath(assetPath), 0, IsEncrypt);
            AddParseTask("AssetBundleManifest", "AssetBundleManifest", false, null, 0, typeof(AssetBundleManifest), null,InitManifestFinish);
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="assetPath"></param>
        /// <param name="assetType"></param>
        /// <param name="priority"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        public void LoadAsset(string assetPath, Type assetType, int priority, object userData, Action<object, object> callback)
        {
            if (string.IsNullOrEmpty(assetPath))
            {
                Logger.Error("Asset path is invalid.");
                return;
            }

            if (callback == null)
            {
                Logger.Error("Load asset callback is invalid.");
                return;
            }
            // 获得BundlePath
            var bundlePath = GetBundlePath(assetPath);
            // Stays null until the manifest has loaded; until then only the asset's own bundle is
            // loaded and counted.
            string[] dependList = null;
            //加载依赖包
            if (bundleManifest != null)
            {
                // All dependencies, direct and indirect, are loaded.
                dependList = bundleManifest.GetAllDependencies(bundlePath);
                foreach (var depend in dependList)
                {
                    AddLoadTask(depend, GameEntry.Localization.GetAssetFullPath(depend), priority, IsEncrypt);
                }
            }
            // Dependencies are queued before the asset's own bundle, so at equal priority they
            // start first; the parse task waits for all of them anyway.
            AddLoadTask(bundlePath, GameEntry.Localization.GetAssetFullPath(bundlePath), priority, IsEncrypt);
            AddParseTask(assetPath, bundlePath, false, dependList, priority, assetType, userData, callback);
        }

        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="scenePath"></param>
        /// <param name="priority"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        public void LoadScene(string scenePath, int priority, object userData, Action<object, object> callback)
        {
            if (string.IsNullOrEmpty(scenePath))
            {
                Logger.Error("Scene asset name is invalid");
                return;
            }

            if (!scenePath.EndsWith(".unity"))
            {
                Logger.Error("Scene asset name '{0}' is invalid", scenePath);
                return;
            }

            if (callback == null)
            {
                Logger.Error("Load scene callback is invalid");
                return;
            }
            //场景的路径
            var bundlePath = GetBundlePath(scenePath);
            string[] dependList = null;
            //加载依赖包
            if (bundleManifest != null)
            {

                dependList = bundleManifest.GetAllDependencies(bundlePath);
                foreach (var depend in dependList)
                {
                    AddLoadTask(depend, GameEntry.Localization.GetAssetFullPath(depend), priority, IsEncrypt);
                }
            }
            AddLoadTask(bundlePath, GameEntry.Localization.GetAssetFullPath(bundlePath), priority, IsEncrypt);
            // Scene requests go through the same parse path as assets, marked by typeof(Scene);
            // the isScene argument is passed as false.
            AddParseTask(scenePath, bundlePath, false, dependList, priority, typeof(UnityEngine.SceneManagement.Scene), userData, callback);
        }

        /// <summary>
        /// 关闭或重置资源管理器
        /// </summary>
        public void Shutdown()
        {
            // Each collection is cleared and set to null, so the manager has to be initialised
            // again before Update or any load is called.
            if (workLoadTask != null)
            {
                workLoadTask.Clear();
                workLoadTask = null;
            }

            if (bundleCache != null)
            {
                bundleCache.Clear();
                bundleCache = null;
            }

            if (assetCache != null)
            {
                assetCache.Clear();
                assetCache = null;
            }

            if (parseTaskList != null)
            {
                parseTaskList.Clear();
                parseTaskList = null;
            }
        }

        /// <summary>
        /// 卸载资源
        /// </summary>
        /// <param name="assetPath"></param>
        public void UnloadAsset(string assetPath)
        {
            // Only queues the path; the reference is dropped in ReleaseAsset during the next
            // Update.
            m_UnloadAsset.Enqueue(assetPath);
        }

        /// <summary>
        /// 卸载场景
        /// </summary>
        /// <param name="scenePath"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        public void UnloadScene(string scenePath, object userData, Action<object> callback)
        {
            if (string.IsNullOrEmpty(scenePath))
            {
                Logger.Error("Scene asset name is invalid");
                return;
            }

            if (!scenePath.EndsWith(".unity"))
            {
                Logger.Error("Scene asset name '{0}' is invalid", scenePath);
                return;
            }

            if (callback == null)
            {
                Logger.Error("Load scene callback is invalid");
                return;
            }
            //切换场景时候需要卸载已经加载的场景
            
            //场景名   hello1.unity
            var sceneName = Path.GetFileNameWithoutExtension(scenePath);
            // The scene is unloaded by file name; a null operation ends the request without
            // calling the callback.
            var result    = SceneManager.UnloadSceneAsync(sceneName);
            if (result == null)
            {
                return;
            }
            // 释放场景
            //场景包
            var unLoadSceneInfo = ReferencePool.Acquire<UnLoadSceneInfo>();
            // The scene's asset reference is dropped later, by ExecuteUnloadScene, once this
            // operation is done.
            unLoadSceneInfo.Init(result,scenePath,callback,userData);
            m_UnloadSceneInfos.AddLast(unLoadSceneInfo);
        }

        /// <summary>
        /// 清理释放资源
        /// </summary>
        public void ClearUnusedAsset()
        {
            // Passing uint.MaxValue as the time limit frees every listed bundle that has no
            // references and a ValidTime below uint.MaxValue; the list is then emptied.
            ReleaseAssetBundle(uint.MaxValue);
            m_BundleReleaseList.Clear();
        }

        /// <summary>
        /// 更新资源管理
        /// </summary>
        /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
        /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            // The order matters. Finished loads are stored before waiting ones start, so freed
            // slots are reused in the same frame, and bundles are stored before parse tasks check
            // them.
            ExecuteLoadTask();
            ExecuteWaitTask();
            ExecuteParseTask();
            ReleaseAsset();
            ExecuteUnloadScene();
            // RealTime accumulates logical elapsed time; once it passes 5 seconds it resets, and
            // bundles whose ValidTime is below GameEntry.Time.TotalSeconds are freed. Example: at
            // 0.0167 seconds per frame, this runs about every 300 frames.
            RealTime += elapseSeconds;
            if (RealTime > 5)
            {
                RealTime = 0;
                // 资源包释放制定时间的资源包
                ReleaseAssetBundle(GameEntry.Time.TotalSeconds);
            }
        }

        /// <summary>
        /// Callback for the manifest parse request. On a null or non-manifest result, the init
        /// callback is not called and bundleManifest stays null, so later loads skip dependencies.
        /// </summary>
        void InitManifestFinish(object asset, object userData)
        {
            bundleManifest = asset as AssetBundleManifest;
            if (bundleManifest == null)
            {
                Logger.Error("AssetBundleManifest 文件加载失败");
                return;
            }
            if (initFinishCallback != null)
            {
                initFinishCallback();
            }
        }

        /// <summary>
        /// Maps an asset path to the path of the bundle that holds it, through
        /// GameEntry.Localization.
        /// </summary>
        private string GetBundlePath(string assetPath)
        {
            return GameEntry.Localization.GetAssetPath(assetPath);
        }

        #region 资源卸载
        /// <summary>
        /// 资源包的计数
        /// </summary>
        /// <param name="bundlePath"></param>
        void ReleaseBundle(string bundlePath)
        {
            // Drops one count on the bundle; at zero it becomes a release candidate but stays
            // cached and usable until ReleaseAssetBundle frees it.
            var bundleInfo = bundleCache.GetBundleInfo(bundlePath);
            if (bundleInfo == null)
            {
                return;
            }
            bundleInfo.RemoveRef();
            if (bundleInfo.RefCount < 1)
            {
                m_BundleReleaseList.AddLast(bundleInfo);
            }
        }

        /// <summary>
        /// Finishes each scene unload whose operation is done. The scene's path is queued so
        /// UnloadAsset drops the reference LoadScene took, and the callback runs at once instead of
        /// waiting for that queue.
        /// </summary>
        private void ExecuteUnloadScene()
        {
            if (m_UnloadSceneInfos.Count <= 0)
            {
                return;
            }
            var node = m_UnloadSceneInfos.First;
            while (node != null)
            {
                var sceneInfo = node.Value;
                if (sceneInfo.AsyncOperation.isDone)
                {
                    UnloadAsset(sceneInfo.ScenePath);
                    //释放完就回调,为了马上进入下一步加载资源
                    if (sceneInfo.Callback != null)
                    {
                        sceneInfo.Callback(sceneInfo.UserData);
                    }
                    ReferencePool.Release(sceneInfo);
                    var next = node.Next;
                    m_UnloadSceneInfos.Remove(sceneInfo);
                    node = next;
                    continue;
                }
                node = node.Next;
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        void ReleaseAsset()
        {
            // Drains every queued path in one call; unknown paths are skipped, so extra unloads
            // after an asset has left the cache have no effect.
            while (m_UnloadAsset.Count > 0)
            {
                var         assetPath = m_UnloadAsset.Dequeue();
                AssetInfo assetInfo = assetCache.GetAssetInfo(assetPath);
                if (assetInfo == null)
                {
                    continue;
                }
                assetInfo.RemoveRef();
                if (assetInfo.RefCount > 0)
                {
                    continue;
                }
                // At zero references the asset leaves the cache and gives back the one count it
                // held on its own bundle and on each dependency in RefList.
                assetCache.Remove(assetPath);
                //计数减少
                ReleaseBundle(assetInfo.BundlePath);
                //依赖包计数减少
                if (assetInfo.RefList != null)
                {
                    foreach (var refPath in assetInfo.RefList)
                    {
                        ReleaseBundle(refPath);
                    }
                }
                // 回收
                assetCache.Release(assetInfo);
            }
        }

        /// <summary>
        /// 释放bundle
        /// </summary>
        /// <param name="limitTime"></param>
        void ReleaseAssetBundle(uint limitTime)
        {
            if (m_BundleReleaseList.Count <= 0)
            {
                return;
            }
            // Walks every candidate. Entries referenced again, or with an empty BundlePath, are
            // only dropped from the list; unreferenced ones are freed once ValidTime is below
            // limitTime, and the rest wait for a later pass. Example: with limitTime 100, a bundle
            // with ValidTime 90 is removed from bundleCache and pooled, while one with ValidTime
            // 120 waits.
            var node = m_BundleReleaseList.First;
            while (node != null)
            {
                var bundleInfo = node.Value;
                //引用计数大于0 或者Bundle路径为空则直接删除
                if (bundleInfo.RefCount > 0 || string.IsNullOrEmpty(bundleInfo.BundlePath)) //已经没有用了
                {
                    var nextNode = node.Next;
                    m_BundleReleaseList.Remove(node);
                    node = nextNode;
                    continue;
                }

                if (bundleInfo.RefCount < 1 && bundleInfo.ValidTime < limitTime)
                {
                    var nextNode = node.Next;
                    bundleCache.Remove(bundleInfo.BundlePath);
                    bundleCache.Release(bundleInfo);
                    m_BundleReleaseList.Remove(node);
                    node = nextNode;
                    continue;
                }
                node = node.Next;
            }
        }

        /// <summary>
        /// 清理训载资源
        /// </summary>
        void ClearLoadAssets()
        {
            // Used when the manifest is reloaded: pending unloads are dropped, and
            // bundleCache.Unload unloads every bundle before releasing its info.
            this.m_UnloadAsset.Clear();
            this.m_UnloadSceneInfos.Clear();
            this.m_BundleReleaseList.Clear();
            this.assetCache.Clear();
            this.bundleCache.Unload();
        }
        #endregion

        /// <summary>
        /// One queued request for an asset, holding its callback and user data; ParseFinish answers
        /// it when the parse task for that path finishes.
        /// </summary>
        public class TaskParseData : IReference
        {
            public string AssetPath { get; private set; }
            public string BundlePath { get; private set; }
            public object UserData { get; private set; }
            public Action<object, object> Callback { get; private set; }
            public void Init(string assetPath, string bundlePath, object userData, Action<object, object> callback)
            {
                this.AssetPath  = assetPath;
                this.BundlePath = bundlePath;
                this.UserData   = userData;
                this.Callback   = callback;
            }

            public void Clear()
            {
                AssetPath  = null;
                BundlePath = null;
                UserData   = null;
                Callback   = null;
            }
        }
    }
}
