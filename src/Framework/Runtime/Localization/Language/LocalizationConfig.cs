/*
 * Loads a JSON list of asset paths that have per-language copies and rewrites those paths to a
 * language-specific location. Load starts an asynchronous asset load. OnLoadFinish parses the text
 * into assetList, unloads the asset and then invokes the stored callback. Until that finishes the
 * list is empty, so GetLocalizationPath returns every path unchanged and GetEditorLocalizationPath
 * only adds the asset root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Runtime.Localization.Language
{
    public class LocalizationConfig
    {
        private List<string> assetList = new();
        private Action       Callback;

        public LocalizationConfig()
        {
        }

        #region 加载

        public void Load(string assetPath, Action callback)
        {
            // Only one callback is kept, so a second Load before the first finishes replaces the
            // first caller's callback.
            Callback = callback;
            // The asset path is passed as user data so OnLoadFinish can unload the same asset it
            // loaded.
            GameEntry.Resource.LoadAsset(assetPath, typeof(TextAsset), assetPath, OnLoadFinish);
        }

        public bool Contains(string assetPath) => assetList.Contains(assetPath);

        public string GetLocalizationPath(string assetPath, LanguageType language)
        {
            if (!assetList.Contains(assetPath))
            {
                return assetPath;
            }

            return string.Format(FilePath.LocalizationPath, language, assetPath);
        }

        public string GetEditorLocalizationPath(string assetPath, LanguageType language)
        {
            if (!assetList.Contains(assetPath))
            {
                // Paths without a localized copy still get the asset root prefix, so editor
                // callers always receive a full project path.
                return $"{FilePath.AssetRootPath}{assetPath}";
            }

            return string.Format(FilePath.LocalizationEditorPath, language, assetPath);
        }

        private void OnLoadFinish(object assetObj, object userData)
        {
            TextAsset asset = assetObj as TextAsset;
            string    path  = userData as string;
            if (asset != null)
            {
                ParseText(asset.text);
            }

            // The unload and the callback run even when no TextAsset came back, so callers are
            // notified of a failed load too.
            GameEntry.Resource.UnloadAsset(path);
            if (Callback != null)
            {
                Callback.Invoke();
            }
        }

        private void ParseText(string asset)
        {
            if (string.IsNullOrEmpty(asset))
            {
                return;
            }

            // The parsed list replaces the old one completely; empty text returns early and keeps
            // the previous list.
            assetList = Utility.JsonUtils.ToObject<List<string>>(asset);
        }

        #endregion
    }
}
