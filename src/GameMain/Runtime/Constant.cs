/*
 * Keeps shared mutable static flags, rich-text format templates and numeric ratios used across the
 * game.
 */
using Framework.Runtime.Localization;
using UnityEngine;

namespace GameMain.Runtime;

public class Constant
{
    public static bool IsRoleCombineAnim;

    /// <summary>
    /// Wraps one argument in a colour tag, so string.Format(RedColor, 5) gives
    /// "&lt;color=red&gt;5&lt;/color&gt;".
    /// </summary>
    public static string RedColor = "<color=red>{0}</color>";

    public static string GreenColor = "<color=green>{0}</color>";

    public static string MAXText = "<color=#10E3Ef>MAX</color>";

    public static string SKILLMAXText = "<color=#C6FF00>MAX</color>";

    /// <summary>
    /// Each FormatStringN template puts its N arguments on separate lines, joined by newline
    /// characters.
    /// </summary>
    public static string FormatString2 = "{0}\n{1}";

    public static string FormatString3 = "{0}\n{1}\n{2}";

    public static string FormatString4 = "{0}\n{1}\n{2}\n{3}";

    public static string FormatString5 = "{0}\n{1}\n{2}\n{3}\n{4}";

    public static string FormatString6 = "{0}\n{1}\n{2}\n{3}\n{4}\n{5}";

    public static double PartProduceRatio = 100.0;

    public static double SkillBufferRatio = 10000.0;

    public static bool IsVerticalScreen = true;
}
