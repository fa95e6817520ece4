/*
 * Every asset path passes through GameEntry.Localization.GetAssetPath before AssetDatabase sees
 * it. Scene loads and unloads are stored as tasks that Update polls each frame; once a task's
 * operation is done, Update calls its callback and drops it. Initialize, UnloadAsset and
 * ClearUnusedAsset do nothing here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Framework.Runtime.Resource
{
    /// <summary>
    /// Editor mode: assets load straight from the project folder through AssetDatabase, so there
    /// is no manifest, no bundle and no reference count. Assets call back at once; scenes when
    /// their load has finished.
    /// </summary>
    public sealed class EditorResourceManager : IResourceManager
    {
        /// <summary>
        /// A task is a load when LoadCallback is set and an unload otherwise; Update picks the
        /// callback on that basis.
        /// </summary>
        private class SceneTask
        {
            public AsyncOperation Operation;
            public string SceneName;
            public object UserData;
            public Action<object, object> LoadCallback;
            public Action<object> UnloadCallback;
        }

        private readonly List<SceneTask> m_SceneTasks = new List<SceneTask>();

        public void Initialize(EResourceMode resourceMode)
        {
        }

        public void InitResources(Action callback)
        {
            if (callback != null)
            {
                callback();
            }
        }

        public bool HasAsset(string assetPath)
        {
            // True for an asset of any type at the localized path; a missing asset loads as null,
            // which gives false.
            return AssetDatabase.LoadAssetAtPath(GameEntry.Localization.GetAssetPath(assetPath), typeof(UnityEngine.Object)) != null;
        }

        public void LoadAsset(string assetPath, Type assetType, int priority, object userData, Action<object, object> callback)
        {
            if (string.IsNullOrEmpty(assetPath) || callback == null)
            {
                GameEntry.Logger.Error("Asset path or load callback is invalid.");
                return;
            }

            var asset = AssetDatabase.LoadAssetAtPath(GameEntry.Localization.GetAssetPath(assetPath), assetType);
            // A missing asset still calls back, with null, so callers must handle a null asset.
            if (asset == null)
            {
                GameEntry.Logger.Warning("Asset '{0}' not found.", assetPath);
            }

            callback(asset, userData);
        }

        public void LoadScene(string scenePath, int priority, object userData, Action<object, object> callback)
        {
            // Only paths ending in ".unity" pass; a rejected call logs and returns without calling
            // back.
            if (string.IsNullOrEmpty(scenePath) || !scenePath.EndsWith(".unity") || callback == null)
            {
                GameEntry.Logger.Error("Scene asset name '{0}' is invalid", scenePath);
                return;
            }

            // Scenes load by file name alone and beside the open scenes:
            // "Assets/Scenes/Main.unity" becomes "Main".
            var sceneName = Path.GetFileNameWithoutExtension(scenePath);
            m_SceneTasks.Add(new SceneTask
            {
                Operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive),
                SceneName = sceneName,
                UserData = userData,
                LoadCallback = callback,
            });
        }

        public void UnloadAsset(string assetPath)
        {
        }

        public void UnloadScene(string scenePath, object userData, Action<object> callback)
        {
            if (string.IsNullOrEmpty(scenePath) || callback == null)
            {
                return;
            }

            var operation = SceneManager.UnloadSceneAsync(Path.GetFileNameWithoutExtension(scenePath));
            // A null operation means Unity started no unload, so no task is made and the callback
            // is not called.
            if (operation == null)
            {
                return;
            }

            m_SceneTasks.Add(new SceneTask { Operation = operation, UserData = userData, UnloadCallback = callback });
        }

        public void ClearUnusedAsset()
        {
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            // A copy is walked because finished tasks are removed and a callback may add new
            // tasks.
            foreach (var task in m_SceneTasks.ToArray())
            {
                // A task with a null operation counts as done at once.
                if (task.Operation != null && !task.Operation.isDone)
                {
                    continue;
                }

                // Removed before its callback, so a callback that throws does not run again next
                // frame.
                m_SceneTasks.Remove(task);
                if (task.LoadCallback != null)
                {
                    task.LoadCallback(task.SceneName, task.UserData);
                }
                else
                {
                    task.UnloadCallback(task.UserData);
                }
            }
        }

        public void Shutdown()
        {
            // Drops pending tasks without calling their callbacks.
            m_SceneTasks.Clear();
        }
    }
}
