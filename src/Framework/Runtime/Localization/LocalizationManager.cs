/*
 * Game module that holds the current language and resource mode read from an ILocalizationManager
 * and turns logical asset paths into load paths. Initialize must run first, because it creates the
 * three config objects that the other methods use. LoadAssetList and LoadLocalization fill those
 * configs asynchronously and report through their callback. GetAssetPath applies the
 * localized-path mapping and, in bundle modes, converts the result to a bundle name.
 * GetAssetFullPath then chooses the directory that bundle is read from.
 */
using System;
using System.IO;
using Framework.Runtime.Localization.Language;
using UnityEngine;

namespace Framework.Runtime.Localization
{
    public class LocalizationManager : GameModule
    {
        private UpdateTipsConfig     updateTips;
        private AssetListConfig assetListConfig;
        private LocalizationConfig localizationConfig;

        private ILocalizationManager localization;

        public LocalizationManager()
        {
        }

        public LanguageType Language { get; private set; }

        public EResourceMode ResourceMode { get; private set; }

        public void Initialize(ILocalizationManager localizationable)
        {
            localization = localizationable;

            Language     = localization.GetLanguage();
            ResourceMode = localization.GetResourceMode();

            updateTips        = new UpdateTipsConfig();
            assetListConfig   = new AssetListConfig();
            localizationConfig = new LocalizationConfig();
        }

        public void SetLanguageType(LanguageType language)
        {
            // Only later path and font lookups see the new language; neither config is reloaded.
            Language = language;
        }

        public string GetTipById(TextId id)
        {
            if (updateTips == null)
            {
                return string.Empty;
            }

            return updateTips.GetTipById(id);
        }
        
        public void LoadAssetList(Action callback)
        {
            // A null callback skips the load entirely, so the config stays empty.
            if (callback == null)
            {
                return;
            }

            // Editor mode needs no bundle list, so the callback fires at once without loading
            // anything.
            if (ResourceMode == EResourceMode.Editor)
            {
                callback.Invoke();
                return;
            }

            assetListConfig.Load(FilePath.AssetListConfig, callback);
        }
        
        public void LoadLocalization(Action callback)
        {
            if (callback == null)
            {
                return;
            }

            localizationConfig.Load(FilePath.LocalizationConfig, callback);
        }

        public string GetAssetPath(string assetPath)
        {
            switch (ResourceMode)
            {
                case EResourceMode.Editor:
                    assetPath = localizationConfig.GetEditorLocalizationPath(assetPath, Language);
                    break;
                case EResourceMode.AssetBundle:
                case EResourceMode.StreamingAssets:
                    assetPath = localizationConfig.GetLocalizationPath(assetPath, Language);
                    // The localized path is mapped to its bundle through assetListConfig, and the
                    // bundle name is then put into the BundleSuffix pattern.
                    assetPath = string.Format(FilePath.BundleSuffix, assetListConfig.GetBundlePath(assetPath));
                    break;
            }

            // Lowercased in every mode, including any mode not in the switch, which keeps the path
            // unchanged.
            return assetPath.ToLower();
        }
        public string GetAssetFullPath(string assetPath)
        {
            switch (ResourceMode)
            {
                case EResourceMode.Editor:
                    // Editor mode returns the path as given.
                    break;
                case EResourceMode.AssetBundle:
                    string savePath = FilePath.BundleSavePath + assetPath;
                    // A bundle file under the save path takes precedence over the copy under the
                    // streaming path.
                    if (File.Exists(savePath))
                    {
                        assetPath = savePath;
                    }
                    else
                    {
                        assetPath = FilePath.BundleStreamPath + assetPath;
                    }

                    break;
                case EResourceMode.StreamingAssets:
                    assetPath = FilePath.BundleStreamPath + assetPath;
                    break;
            }

            return assetPath;
        }

        public Font GetFont()
        {
            if (localization != null)
            {
                // The font depends on the current Language, so after SetLanguageType this returns
                // the new language's font; before Initialize it returns null.
                return localization.GetFont(Language);
            }

            return null;
        }

        private void ParseTipText()
        {
            if (updateTips == null)
            {
                return;
            }

            string asset = localization.GetText(Language);
        }
    }
}
