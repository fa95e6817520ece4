/*
 * Pooled record of one asset's paths for a given language, filled by Init and reset by Clear.
 */
using UnityEngine;

namespace Framework.Runtime.Localization
{
    public class LocalizationInfo : IReference
    {
        public LanguageType Language { get; private set; }

        public string AssetPath { get; private set; }

        public string EditorPath { get; private set; }

        public string BundlePath { get; private set; }

        public void Init(LanguageType languageType, string assetPath, string editorPath, string bundlePath)
        {
            Language   = languageType;
            AssetPath  = assetPath;
            EditorPath = editorPath;
            BundlePath = bundlePath;
        }

        /// <summary>
        /// Clear nulls the three paths but leaves Language as it was until the next Init.
        /// </summary>
        public void Clear()
        {
            AssetPath  = null;
            EditorPath = null;
            BundlePath = null;
        }
    }
}
