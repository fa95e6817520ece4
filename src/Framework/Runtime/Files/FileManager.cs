/*
 * Owns one FileCache for each file type and routes requests to it. Initialize must run first: it
 * creates each cache with its directory, size limit and age limit. Every public call afterward
 * checks that the type is not None and has a cache before forwarding, while ClearCacheFile and
 * DeleteCacheFile act on all caches at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Framework.Runtime.Files
{
    public class FileManager : GameModule
    {
        /// <summary>
        /// Entries are added only by AddFileCache, which keeps the first cache made for a type.
        /// </summary>
        private Dictionary<EFileType, FileCache> cacheList = new Dictionary<EFileType, FileCache>();

        public FileManager() { }

        public void Initialize()
        {
            //资源文件缓存不能清除
            AddFileCache(EFileType.Bundle, 0, 0);

            // Logs may reach 50 MB (52,428,800 bytes) before files older than one day, 86,400
            // seconds, are trimmed.
            AddFileCache(EFileType.Log, 50 * FileCache.MByte, 24 * FileCache.Hour);

            AddFileCache(EFileType.Voice, 50 * FileCache.MByte, 24 * FileCache.Hour);

            AddFileCache(EFileType.DBData, 10 * FileCache.MByte, 24 * FileCache.Hour);

            // Images are kept longer: 24 * Hour * 5 is 432,000 seconds, five days.
            AddFileCache(EFileType.Image, 50 * FileCache.MByte, 24 * FileCache.Hour*5);

        }


        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="fileType">存储文件类型</param>
        /// <param name="fileUrl">文件名或url</param>
        /// <param name="callback">回调,图片文件返回Texture2D</param>
        public void LoadFile(EFileType fileType, string fileUrl, System.Object userData,Action<object,object> callback)
        {
            // None is rejected with a warning and the callback is not called.
            if (fileType == EFileType.None)
            {
                GameEntry.Logger.Warning("FileType:{0} error!", fileType.ToString());
                return;
            }

            FileCache file = null;
            // A type with no cache, for example before Initialize, is logged and dropped without a
            // callback.
            if (!this.cacheList.TryGetValue(fileType, out file))
            {
                GameEntry.Logger.Warning("FileType:{0} not init", fileType.ToString());
                return;
            }
            file.LoadFile(fileUrl, userData, callback);
        }

        public void DownloadFile(EFileType fileType, string fileUrl, System.Object userData, Action<bool, object> callback)
        {
            if (fileType == EFileType.None)
            {
                GameEntry.Logger.Warning("FileType:{0} error!", fileType.ToString());
                return;
            }

            FileCache file = null;
            if (!this.cacheList.TryGetValue(fileType, out file))
            {
                GameEntry.Logger.Warning("FileType:{0} not init", fileType.ToString());
                return;
            }
            file.DownloadFile(fileUrl,userData,callback);
        }

        public void DeleteFile(EFileType fileType, string fileUrl)
        {
            if (fileType == EFileType.None)
            {
                GameEntry.Logger.Warning("FileType:{0} error!", fileType.ToString());
                return;
            }

            FileCache file = null;
            if (!this.cacheList.TryGetValue(fileType, out file))
            {
                GameEntry.Logger.Warning("FileType:{0} not init", fileType.ToString());
                return;
            }
            file.DeleteFile(fileUrl);
        }

        public void ReleaseFile(EFileType fileType, string fileUrl)
        {
            if (fileType == EFileType.None)
            {
                GameEntry.Logger.Warning("FileType:{0} error!", fileType.ToString());
                return;
            }

            FileCache file = null;
            if (!this.cacheList.TryGetValue(fileType, out file))
            {
                GameEntry.Logger.Warning("FileType:{0} not init", fileType.ToString());
                return;
            }
            file.ReleaseFile(fileUrl);
        }

        /// <summary>
        /// Each cache decides on its own whether to trim; the Bundle cache, with a zero limit,
        /// never does.
        /// </summary>
        public void ClearCacheFile()
        {
            foreach (var item in cacheList)
            {
                item.Value.ClearCacheFile();
            }
        }

        public void DeleteCacheFile()
        {
            foreach (var item in cacheList)
            {
                item.Value.Delete();
            }
        }

        /// <summary>
        /// Each type gets its own directory, so hashed file names from different types never share
        /// a folder.
        /// </summary>
        private string GetFileRootPath(EFileType fileType)
        {
            switch (fileType)
            {
                case EFileType.Log:
                    return FilePath.LogsSavePath;
                case EFileType.Image:
                    return FilePath.ImageSavePath;
                case EFileType.Voice:
                    return FilePath.VoiceSavePath;
                case EFileType.DBData:
                    return FilePath.DataSavePath;
                case EFileType.Bundle:
                    return FilePath.BundleSavePath;
                default:
                    return string.Empty;
            }
        }

        private void AddFileCache(EFileType fileType,long limitSize, long limitTime)
        {
            FileCache fileCache = null;
            // A repeated call for the same type is ignored, so the first limits given stay in
            // force.
            if (cacheList.TryGetValue(fileType,out fileCache))
            {
                return;
            }
            fileCache = new FileCache();
            fileCache.Init(fileType, GetFileRootPath(fileType), limitSize, limitTime);
            cacheList.Add(fileType, fileCache);
        }
    }
}
