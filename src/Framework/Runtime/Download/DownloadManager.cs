/*
 * Queues file downloads by priority and lets at most two run at once, driven by the per-frame
 * Update. AddDownload puts a pooled DownloadInfo into downloadLinked in priority order and records
 * it in workMap by URL, so a second request for the same URL only adds a callback. Each Update
 * first settles finished DownloadTask objects (success, close, or failure with retry), then starts
 * at most one queued download if a slot is free. DownloadInfo and DownloadTask objects are taken
 * from and given back to ReferencePool.
 */
using System;
using System.Collections.Generic;

namespace Framework.Runtime.Download
{
    /// <summary>
    /// 下载管理器，管理下载队列
    /// </summary>
    public class DownloadManager : GameModule
    {
        /// <summary>
        /// Cap on entries in taskLinked; ExecutePacket starts no new task while the count is at or
        /// above this.
        /// </summary>
        private const int MAX = 2;
        //原本是队列，但是Linked支持删除
        private LinkedList<DownloadTask> taskLinked = new LinkedList<DownloadTask>();

        /// <summary>
        /// Waiting downloads, kept in descending Priority order with equal priorities in arrival
        /// order (see AddTask).
        /// </summary>
        private LinkedList<DownloadInfo> downloadLinked = new LinkedList<DownloadInfo>();

        /// <summary>
        /// URL to DownloadInfo for each download that is queued, running or waiting to retry;
        /// RemoveTask is the only place a key is dropped.
        /// </summary>
        private Dictionary<string, DownloadInfo> workMap = new Dictionary<string, DownloadInfo>();

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            base.Update(elapseSeconds, realElapseSeconds);

            // Finishing runs before starting, so a slot freed this frame can be filled in the same
            // Update.
            ExecuteFinish();

            ExecutePacket();
        }

        public override void Shutdown()
        {
            base.Shutdown();
            //下载队列中，直接释放引用
            foreach (var item in downloadLinked)
            {
                ReferencePool.Release(item);
            }
            //下载任务队列中，释放下载任务
            foreach (var item in taskLinked)
            {
                ReferencePool.Release(item);
            }
            taskLinked.Clear();
            downloadLinked.Clear();
        }

        //优先级默认为0，更高的优先级需要设置priority字段（数字越大越优先）
        public void AddDownload(string webUrl, string localPath, object userData, Action<bool, object> callback)
        {
            // Priority 0 is the default, so these requests queue behind any positive priority.
            AddDownload(webUrl, localPath, 0, userData, callback);
        }

        public void AddDownload(string webUrl, string localPath, int priority, object userData, Action<bool, object> callback)
        {
            DownloadInfo info;
            // A URL already known keeps its first localPath, priority and userData; only the new
            // callback is attached.
            if (workMap.TryGetValue(webUrl, out info))
            {
                info.AddCallback(callback);
                return;
            }

            info = ReferencePool.Acquire<DownloadInfo>();
            info.Init(webUrl, localPath, priority, userData, callback);
            AddTask(info);
        }

        public void Close()
        {
            // Queued downloads are dropped without calling Finish: RemoveTask clears their workMap
            // key and pools them.
            foreach (var item in downloadLinked)
            {
                RemoveTask(item);
            }
            downloadLinked.Clear();

            foreach (var item in taskLinked)
            {
                // Running tasks are only flagged; ExecuteFinish frees them once they report
                // IsFinish, and it does not call Finish for closed ones.
                item.Close();
            }
        }

        private void ExecuteFinish()
        {
            var node = taskLinked.First;
            while (node != null)
            {
                //没有下载完
                if (!node.Value.IsFinish)
                {
                    node = node.Next;
                    continue;
                }
                // Taken before the node is removed below, so the walk can go on.
                var next = node.Next;
                //关闭任务不处理
                if (node.Value.IsClose)
                {
                    RemoveTask(node.Value.DownloadData);
                }
                else if (!node.Value.IsError)
                {
                    node.Value.DownloadData.Finish(true);
                    RemoveTask(node.Value.DownloadData);
                }
                else//出错了，重新添加任务，尝试下载
                {
                    // The info is re-queued until Current reaches MaxConnect after AddFailed; then
                    // the error is logged, the info is reported as failed and returned to the
                    // pool.
                    node.Value.DownloadData.AddFailed();//统计当前失败次数
                    //最大尝试次数，表明全部尝试失败
                    if (node.Value.DownloadData.Current >= node.Value.DownloadData.MaxConnect)
                    {
                        GameEntry.Logger.Error("{0}\n{1}", node.Value.Message, node.Value.StackTrace);

                        node.Value.DownloadData.Reset();
                        node.Value.DownloadData.Finish(false);
                        RemoveTask(node.Value.DownloadData);
                    }
                    else
                    {
                        // The URL is still a workMap key, so the info goes back into
                        // downloadLinked by priority and a new DownloadTask will pick it up.
                        AddTask(node.Value.DownloadData);
                    }
                }

                // Every finished task is pooled here; its info has already been released or
                // re-queued.
                ReferencePool.Release(node.Value);
                taskLinked.Remove(node);

                node = next;
            }
        }

        private void ExecutePacket()
        {
            if (downloadLinked.Count <= 0)
            {
                return;
            }
            if (taskLinked.Count >= MAX)
            {
                return;
            }

            // The head has the highest priority, so it runs first.
            var downloadInfo = downloadLinked.First.Value;
            downloadLinked.RemoveFirst();

            //创建下载任务
            var newTask = ReferencePool.Acquire<DownloadTask>();
            // Added before Download starts, so a task that fails at once still counts against MAX
            // and is settled by ExecuteFinish next frame.
            taskLinked.AddLast(newTask);

            //下载任务，处理
            newTask.Download(downloadInfo);
        }

        private void AddTask(DownloadInfo downloadInfo)
        {
            // A retry comes back here with its URL still a key, so the entry is set, not added.
            workMap[downloadInfo.WebUrl] = downloadInfo;

            // Scans from the tail and inserts after the last entry with priority at least as high:
            // queue priorities [5,3,0] with a new 3 give [5,3,3,0]; a new 9 matches nothing and
            // goes first.
            for (var node = downloadLinked.Last; node != null; node = node.Previous)
            {
                if (node.Value.Priority >= downloadInfo.Priority)
                {
                    downloadLinked.AddAfter(node, downloadInfo);
                    return;
                }
            }

            downloadLinked.AddFirst(downloadInfo);
        }

        private void RemoveTask(DownloadInfo downloadInfo)
        {
            // Dropping the key lets a later AddDownload for this URL start a new download.
            workMap.Remove(downloadInfo.WebUrl);
            ReferencePool.Release(downloadInfo);
        }
    }
}
