/*
 * Holds the current language and resource mode, and serves per-language update tip text and fonts
 * from Inspector entries. Awake builds the language lookup from m_UpdateTips before registering
 * this component with the localization service. GetText caches the last entry it found in
 * curConfig; GetFont reads that cache but never updates it.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Localization;
using UnityEngine;

namespace GameMain.Runtime.Base.Component
{
    /// <summary>
    /// 本地化组件。
    /// </summary>
    public class LocalizationComponent : MonoBehaviour, ILocalizationManager
    {
        [SerializeField] private LanguageType m_Language = LanguageType.ChineseSimplified;

        [SerializeField] private EResourceMode m_ResourceMode;

        /// <summary>
        /// Inspector entry pairing a language with its tip text asset and font.
        /// </summary>
        [Serializable]
        private class UpdateTipText
        {
            public LanguageType Language;
            public TextAsset Asset;
            public Font mFont;
        }

        [SerializeField] private UpdateTipText[] m_UpdateTips;

        private Dictionary<LanguageType, UpdateTipText> tipMap;
        /// <summary>
        /// Last entry found by GetText; repeat calls for the same language skip the dictionary.
        /// </summary>
        private UpdateTipText curConfig;

        private void Awake()
        {
            InitTips();
            GameEntry.Localization.Initialize(this);
        }

        /// <summary>
        /// 设置资源模式
        /// </summary>
        public void SetResourceMode(EResourceMode resourceMode)
        {
            m_ResourceMode = resourceMode;
        }

        /// <summary>
        /// 设置语言类型
        /// </summary>
        public void SetLanguage(LanguageType languageType)
        {
            m_Language = languageType;
        }

        /// <summary>
        /// 获取语言类型
        /// </summary>
        public LanguageType GetLanguage()
        {
            return m_Language;
        }

        /// <summary>
        /// 获取资源类型
        /// </summary>
        public EResourceMode GetResourceMode()
        {
            return m_ResourceMode;
        }
        
        public string GetText(LanguageType language)
        {
            if (curConfig != null && curConfig.Language == language)
            {
                if (curConfig.Asset == null)
                {
                    return null;
                }

                return curConfig.Asset.text;
            }

            UpdateTipText config = null;
            // An unknown language returns null and keeps the previous cache.
            if (!tipMap.TryGetValue(language, out config))
            {
                return null;
            }

            // The cache is set even when the entry has no asset, so later calls for that language
            // return null from the fast path.
            curConfig = config;

            if (config.Asset == null)
            {
                return null;
            }

            return config.Asset.text;
        }

        /// <summary>
        /// Falls back to the dictionary when the cache holds another language, but does not move
        /// the cache.
        /// </summary>
        public Font GetFont(LanguageType language)
        {
            if (curConfig != null && curConfig.Language == language)
            {
                return curConfig.mFont;
            }

            UpdateTipText config = null;
            if (!tipMap.TryGetValue(language, out config))
            {
                return null;
            }

            return config.mFont;
        }

        private void InitTips()
        {
            tipMap = new Dictionary<LanguageType, UpdateTipText>();

            // The first entry for each language wins and later duplicates are ignored;
            // m_UpdateTips must not be null.
            foreach (var tip in m_UpdateTips)
            {
                if (!tipMap.ContainsKey(tip.Language))
                {
                    tipMap.Add(tip.Language, tip);
                }
            }
        }
    }
}
