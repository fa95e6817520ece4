using UnityEngine;

namespace Framework.Runtime.Localization
{
    /// <summary>
    /// What the scene's localization component tells LocalizationManager: the start language,
    /// the resource mode, and per-language tip texts and fonts.
    /// </summary>
    public interface ILocalizationManager
    {
        LanguageType GetLanguage();

        EResourceMode GetResourceMode();

        string GetText(LanguageType language);

        Font GetFont(LanguageType language);
    }
}
