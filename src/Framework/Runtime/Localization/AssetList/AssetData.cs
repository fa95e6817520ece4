/*
 * Pooled record that maps one asset path to the bundle holding it; Clear empties both so a reused
 * instance carries nothing over.
 */
namespace Framework.Runtime.Localization.AssetList
{
    public class AssetData : IReference
    {
        public string AssetPath { get; private set; }
        public string BundlePath { get; private set; }

        public AssetData()
        {
        }

        public void Clear()
        {
            AssetPath = null;
            BundlePath = null;
        }
    }
}
