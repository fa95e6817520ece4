/*
 * Collects compile-time defaults for audio, vibration, rotation and other values, a set of string
 * keys, and a helper that picks the startup language from the device.
 */
using Framework.Runtime;
using Framework.Runtime.Localization;
using UnityEngine;

namespace GameMain.Runtime;

public static class DefaultConfig
{
    public const float MusicVolume = 1f;

    public const float SfxVolume = 1f;

    public const bool Vibra = true;

    public const float RotateSpeed = 0.5f;

    public const float MaxRotateSpeed = 1f;

    public const double PrestigeValueBaseEveryPart = 0.01;

    public const double PrestigeValueBaseEveryPart1 = 0.05;

    public const int PrestigeFilterNum = 4;

    public const int PrestigeFilterNum1 = 6;

    public const bool OnlySimplyChinese = false;

    public const int StarID = 5;

    public const int StarCount = 3;

    /// <summary>
    /// Each k_ constant holds a string key equal to its own name without the prefix.
    /// </summary>
    public const string k_chapingad_open = "chapingad_open";

    public const string k_chapingad_day2 = "chapingad_day2";

    public const string k_chapingad_day1 = "chapingad_day1";

    public const string k_showgift = "showgift";

    public const string k_jiliad_open = "jiliad_open";

    public static readonly LanguageType LanguageType = LanguageType.English;

    /// <summary>
    /// Detects Chinese from the platform language string, then uses Unity's system language to
    /// choose between simplified and traditional. Any other platform language gives English.
    /// </summary>
    public static LanguageType GetLanguageTypeBySystem()
    {
        LanguageType result = LanguageType;
        string text = PlatformManager.GetInstance().GetLanguageString();
        if (text.StartsWith("zh"))
        {
            // A "zh" platform code combined with any other system language, including a
            // non-Chinese one, gives traditional Chinese.
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                return LanguageType.ChineseSimplified;
            }
            return LanguageType.ChineseTraditional;
        }
        return LanguageType.English;
    }
}
