/*
 * Picks the loader once in Initialize, then passes each request and each frame straight to it. The
 * short LoadAsset forms fill in UnityEngine.Object as the type and 0 as the priority. Initialize
 * must come before any request: Update and Shutdown allow a missing loader, but the other calls
 * need one.
 */
using System;
using Framework.Runtime.Resource.Bundle;

namespace Framework.Runtime.Resource
{
    /// <summary>
    /// The resource module behind GameEntry.Resource: picks the loader for the mode and forwards
    /// every call and frame to it.
    /// </summary>
    public sealed class ResourceManager : GameModule
    {
        /// <summary>
        /// Null until Initialize, and null again after Shutdown.
        /// </summary>
        private IResourceManager m_ResourceManager;

        public EResourceMode ResourceMode { get; private set; }

        public void Initialize(EResourceMode resourceMode)
        {
            ResourceMode = resourceMode;
            // Only Editor chooses AssetDatabase loading; AssetBundle and StreamingAssets both get
            // a BundleResourceManager, which receives the mode below.
            if (resourceMode == EResourceMode.Editor)
            {
                m_ResourceManager = new EditorResourceManager();
            }
            else
            {
                m_ResourceManager = new BundleResourceManager();
            }

            m_ResourceManager.Initialize(resourceMode);
        }

        public void InitResources(Action callback)
        {
            // In Editor mode the callback runs before this call returns.
            m_ResourceManager.InitResources(callback);
        }

        public bool HasAsset(string assetPath)
        {
            return m_ResourceManager.HasAsset(assetPath);
        }

        public void LoadAsset(string assetPath, object userData, Action<object, object> callback)
        {
            LoadAsset(assetPath, typeof(UnityEngine.Object), 0, userData, callback);
        }

        public void LoadAsset(string assetPath, Type assetType, object userData, Action<object, object> callback)
        {
            LoadAsset(assetPath, assetType, 0, userData, callback);
        }

        public void LoadAsset(string assetPath, Type assetType, int priority, object userData, Action<object, object> callback)
        {
            m_ResourceManager.LoadAsset(assetPath, assetType, priority, userData, callback);
        }

        public void LoadScene(string scenePath, int priority, object userData, Action<object, object> callback)
        {
            m_ResourceManager.LoadScene(scenePath, priority, userData, callback);
        }

        public void UnloadAsset(string assetPath)
        {
            m_ResourceManager.UnloadAsset(assetPath);
        }

        public void UnloadScene(string scenePath, object userData, Action<object> callback)
        {
            m_ResourceManager.UnloadScene(scenePath, userData, callback);
        }

        public void ClearUnusedAsset()
        {
            m_ResourceManager.ClearUnusedAsset();
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            base.Update(elapseSeconds, realElapseSeconds);
            // Skipped when Initialize has not run or Shutdown has cleared the loader.
            if (m_ResourceManager != null)
            {
                m_ResourceManager.Update(elapseSeconds, realElapseSeconds);
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
            if (m_ResourceManager != null)
            {
                m_ResourceManager.Shutdown();
                // Cleared so that a later Update skips the loader; a new Initialize is needed
                // before further requests.
                m_ResourceManager = null;
            }
        }
    }
}
