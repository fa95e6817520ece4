using System;

namespace Framework.Runtime.Resource
{
    /// <summary>
    /// One way of loading assets: from bundles (BundleResourceManager) or, in Editor mode, from
    /// the project folder (EditorResourceManager). Callbacks get (asset or null, userData).
    /// </summary>
    public interface IResourceManager
    {
        void Initialize(EResourceMode resourceMode);

        void InitResources(Action callback);

        bool HasAsset(string assetPath);

        void LoadAsset(string assetPath, Type assetType, int priority, object userData, Action<object, object> callback);

        void LoadScene(string scenePath, int priority, object userData, Action<object, object> callback);

        void UnloadAsset(string assetPath);

        void UnloadScene(string scenePath, object userData, Action<object> callback);

        void ClearUnusedAsset();

        void Update(float elapseSeconds, float realElapseSeconds);

        void Shutdown();
    }
}
