/*
 * Keeps downloaded or saved files of one type in a directory, naming each file by the MD5 of its
 * URL, and for images also keeps the decoded textures in memory with a use count. Init must run
 * first, because it sets the directory, the size and age limits and the lists. LoadFile returns a
 * Texture2D either at once from disk or after a download through GameEntry.Download, whose
 * completion comes back through DownloadFinish. Each texture handed out adds one reference that
 * ReleaseFile takes back, and ClearCacheFile trims the directory by file age once its total size
 * reaches the limit.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Runtime.Files
{
    public class FileCache
    {
        /// <summary>
        /// Bytes in one megabyte, 1,048,576; 50 * MByte is 52,428,800 bytes.
        /// </summary>
        public const int MByte = 1024 * 1024;

        /// <summary>
        /// Seconds in one hour, 3,600; 24 * Hour is 86,400 seconds, one day.
        /// </summary>
        public const int Hour = 1 * 60 * 60;

        /// <summary>
        /// Cache文件上限大小。
        /// </summary>
        private long cacheLimitSize = 0;

        /// <summary>
        /// 缓存文件删除时间（秒）。
        /// </summary>
        private long deleteCacheTime = 0;

        /// <summary>
        /// Cache文件缓存大小。
        /// </summary>
        private long cacheTotalSize = 0;

        /// <summary>
        /// 缓存文件列表。
        /// </summary>
        private List<FileInfo> cacheFiles;

        /// <summary>
        /// 图片资源缓存列表。
        /// </summary>
        private Dictionary<string, FileReference> fileCaches;

        /// <summary>
        /// Local paths are made by appending the hash straight onto this string, so it has to end
        /// with a path separator for the files to land inside it.
        /// </summary>
        public string FileDir { get; private set; }

        public EFileType FileType { get; private set; }

        public FileCache()
        {

        }

        /// <summary>
        /// 初始化缓存。
        /// </summary>
        /// <param name="fileType">缓存类型</param>
        /// <param name="fileDir">缓存文件路径</param>
        /// <param name="limitSize">缓存上限大小</param>
        /// <param name="limitTime">删除时间</param>
        public void Init(EFileType fileType,string fileDir, long limitSize, long limitTime)
        {
            this.FileType = fileType;
            this.FileDir = fileDir;
            this.cacheLimitSize = limitSize;
            this.deleteCacheTime = limitTime;
            // The lists are created only here, so every other member needs Init to have run first.
            this.cacheFiles = new List<FileInfo>();
            this.fileCaches = new Dictionary<string, FileReference>();

            // 检查缓存文件夹是否存在，没有则创建
            if (!Directory.Exists(FileDir))
            {
                Directory.CreateDirectory(FileDir);
            }
        }

        public void Delete()
        {
            if (Directory.Exists(FileDir))
            {
                Utility.FileAPI.RemoveEmptyDirectory(FileDir);
            }
        }

        public bool Exists(string filePath)
        {
            return File.Exists(filePath);
        }

        public void LoadFile(string fileUrl, System.Object userData, Action<object, object> callback)
        {
            // The file name is the MD5 of the URL, so the same URL always maps to the same local
            // file and a later call finds it without downloading.
            var md5 = Utility.FileAPI.GetMD5WithString(fileUrl);
            var localPath = FileDir + md5;
            if (Exists(localPath))
            {
                // This branch runs for every file type and always decodes the file as an image,
                // calling back before LoadFile returns.
                var local = LoadImage(localPath);
                if (callback != null)
                {
                    callback(local, userData);
                }
            }
            else
            {
                // Only image caches download a missing file; for other types nothing starts and
                // the callback is never invoked.
                if (FileType == EFileType.Image)
                {
                    // A pooled DownloadData carries the caller's data, the target path and the
                    // callback through the download, so DownloadFinish can answer the caller and
                    // then return it to the pool.
                    DownloadData data = ReferencePool.Acquire<DownloadData>();
                    data.Init(userData, localPath, callback);
                    GameEntry.Download.AddDownload(fileUrl, localPath, data, DownloadFinish);
                }
            }
        }

        public void DownloadFile(string fileUrl, System.Object userData, Action<bool, object> callback)
        {
            var md5 = Utility.FileAPI.GetMD5WithString(fileUrl);
            var localPath = FileDir + md5;
            if (Exists(localPath))
            {
                if (callback != null)
                {
                    callback(true, userData);
                }
            }
            else
            {
                if (FileType == EFileType.Image)
                {
                    // The caller's own callback and data go straight to the download, so it
                    // receives the success flag rather than a texture, and no reference is
                    // counted.
                    GameEntry.Download.AddDownload(fileUrl, localPath, userData, callback);
                }
            }
        }

        public void DeleteFile(string fileUrl)
        {
            // Deletes the hashed file on disk and lowers the tallied size by its length; a missing
            // file changes nothing, and a texture already decoded from it stays in memory.
            var localPath = GetLocalPath(fileUrl);
            var fileinfo = new FileInfo(localPath);
            DeleteCacheFile(fileinfo);
        }

        public bool ClearCacheFile()
        {
            // A limit of zero or less means no limit, so nothing is trimmed and the result is
            // true.
            if (this.cacheLimitSize <= 0)
            {
                return true;
            }
            // Counted afresh on each call; CollectCacheFile adds every file it finds.
            this.cacheTotalSize = 0;
            if (!CollectCacheFile(FileDir))
            {
                return false;
            }
            // With a 50 MB limit (52,428,800 bytes) and 60 MB on disk, trimming runs; with 40 MB
            // on disk this returns false and nothing is removed.
            if (this.cacheTotalSize < this.cacheLimitSize)
            {
                return false;
            }
            // Trimming removes only files older than the age limit, so the directory can still be
            // over the size limit after this returns true.
            RemoveCacheFiles();
            return true;
        }

        public void ReleaseFile(string fileUrl)
        {
            var localPath = GetLocalPath(fileUrl);
            FileReference fileReference = null;
            // A URL that was never loaded as a texture, or is already fully released, is ignored.
            if (!this.fileCaches.TryGetValue(localPath, out fileReference))
            {
                return;
            }
            fileReference.SubRef();
            // When the last holder lets go, the entry leaves the map before going back to the
            // pool, so a later LoadFile reads the file again.
            if (fileReference.RefCount < 1)
            {
                this.fileCaches.Remove(localPath);
                ReferencePool.Release(fileReference);
            }
        }

        private void DownloadFinish(bool success, object userData)
        {
            // Only downloads started by LoadFile carry a DownloadData; any other user data makes
            // this return without calling anything.
            DownloadData data = userData as DownloadData;
            if (data == null)
            {
                return;
            }
            object local = null;
            if (FileType == EFileType.Image && success)
            {
                // On a failed download local stays null, so the callback receives null instead of
                // a texture.
                local = LoadImage(data.LocalPath);
            }
            if (data.Callback != null)
            {
                data.Callback(local, data.UserData);
            }
            // Released only after the callback, so the callback can still read its fields.
            ReferencePool.Release(data);
        }

        private Texture2D LoadImage(string localPath)
        {
            Texture2D texture = null;
            FileReference fileReference = null;
            // A path seen before reuses the decoded texture; otherwise the file is read and
            // decoded once and stored under its path.
            if (!this.fileCaches.TryGetValue(localPath, out fileReference))
            {
                byte[] LocalFileBytes = File.ReadAllBytes(localPath);             //读本地文件  
                // The zero size is only a start; Texture2D.LoadImage resizes the texture to the
                // decoded image.
                texture = new Texture2D(0, 0);
                texture.LoadImage(LocalFileBytes);
                fileReference = ReferencePool.Acquire<FileReference>();
                fileReference.Init(localPath, texture);
                this.fileCaches.Add(localPath, fileReference);
            }else
            {
                texture = fileReference.Texture as Texture2D;
            }
            // Both branches add one reference, so every texture returned here must be matched by
            // one ReleaseFile for the same URL.
            fileReference.AddRef();
            return texture;
        }

        /// <summary>
        /// Sorts by last write time ascending, so the oldest files come first.
        /// </summary>
        private static Comparison<FileInfo> s_OldestWriteFirst = delegate (FileInfo left, FileInfo right)
        {
            return left.LastWriteTime.CompareTo(right.LastWriteTime);
        };

        /// <summary>
        /// 收集文件列表
        /// </summary>
        private bool CollectCacheFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            if (!Directory.Exists(filePath))
            {
                return false;
            }
            DirectoryInfo directory = new DirectoryInfo(filePath);
            // Files are summed into cacheTotalSize and listed; subdirectories are walked by
            // recursion.
            FileSystemInfo[] infos = directory.GetFileSystemInfos();
            cacheFiles.Clear();
            for (int i = 0, n = infos.Length; i < n; i++)
            {
                FileInfo fileInfo = infos[i] as FileInfo;
                if (fileInfo != null)
                {
                    cacheTotalSize += fileInfo.Length;
                    cacheFiles.Add(fileInfo);
                }
                else
                {
                    CollectCacheFile(infos[i].FullName);
                }
            }

            return true;
        }

        /// <summary>
        /// 删除缓存文件
        /// </summary>
        private bool DeleteCacheFile(FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                return false;
            }

            if (!File.Exists(fileInfo.FullName))
            {
                return false;
            }
            cacheTotalSize -= fileInfo.Length;
            File.Delete(fileInfo.FullName);
            return true;
        }

        /// <summary>
        /// 获取本地路径.
        /// </summary>
        private string GetLocalPath(string fileUrl)
        {
            return FileDir + Utility.FileAPI.GetMD5WithString(fileUrl);
        }

        /// <summary>
        /// 删除超时文件.
        /// </summary>
        private bool RemoveCacheFiles()
        {
            // Because the list is oldest first, the loop can stop at the first file younger than
            // the age limit, since every later file is younger too. With the image limit of
            // 432,000 seconds, a file written six days ago is deleted and one written four days
            // ago ends the loop.
            cacheFiles.Sort(s_OldestWriteFirst);
            for (int i = 0, n = cacheFiles.Count; i < n; i++)
            {
                long timeDifference = (long)(DateTime.Now - cacheFiles[i].LastWriteTime).TotalSeconds;
                if (timeDifference > this.deleteCacheTime)
                {
                    cacheFiles[i].Delete();
                }
                else
                {
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Pooled carrier for one LoadFile download; Init fills it and Clear empties it so a reused
        /// instance holds no old references.
        /// </summary>
        public class DownloadData : IReference
        {
            public object UserData { get; private set; }

            public string LocalPath { get; private set; }

            public Action<object, object> Callback { get; private set; }

            public DownloadData() { }

            public void Init(object userData, string localPath, Action<object, object> callback)
            {
                UserData = userData;
                LocalPath = localPath;
                Callback = callback;
            }

            public void Clear()
            {
                UserData = null;
                LocalPath = null;
                Callback = null;
            }
        }
    }
}
