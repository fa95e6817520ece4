using UnityEngine;

namespace Framework.Runtime
{
    /// <summary>
    /// Where the framework keeps its files. Save folders end with "/" because callers append file
    /// names; asset paths are logical paths relative to the project.
    /// </summary>
    public static class FilePath
    {
        public static string LogsSavePath => Application.persistentDataPath + "/Logs/";

        public static string ImageSavePath => Application.persistentDataPath + "/Image/";

        public static string VoiceSavePath => Application.persistentDataPath + "/Voice/";

        public static string DataSavePath => Application.persistentDataPath + "/Data/";

        public static string BundleSavePath => Application.persistentDataPath + "/Bundle/";

        public static string BundleStreamPath => Application.streamingAssetsPath + "/" + Utility.UnityAPI.PlatformFolderName() + "/";

        /// <summary>
        /// {0} is the bundle path without its extension.
        /// </summary>
        public const string BundleSuffix = "{0}.assetbundle";

        public const string AssetRootPath = "Assets/";

        /// <summary>
        /// {0} is the language, {1} the logical asset path.
        /// </summary>
        public const string LocalizationPath = "Localization/{0}/{1}";

        public const string LocalizationEditorPath = AssetRootPath + LocalizationPath;

        public const string AssetListConfig = "Config/AssetListConfig.json";

        public const string LocalizationConfig = "Config/LocalizationConfig.json";
    }
}
