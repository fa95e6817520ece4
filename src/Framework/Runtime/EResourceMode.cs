/*
 * Editor loads from the project folder; the other modes use bundle loading.
 */
namespace Framework.Runtime
{
    public enum EResourceMode
    {
        Editor,
        AssetBundle,
        StreamingAssets,
    }
}
