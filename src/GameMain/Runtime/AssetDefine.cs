/*
 * Holds asset path constants and string.Format templates for atlases, prefabs and scenes, plus a
 * list of bare model names.
 */
using System.Collections.Generic;
using GameMain.Runtime;

namespace GameMain.Runtime;

public class AssetDefine
{
    public const string LogoGameBG = "gamebgLogo";

    public const string MainGameBG = "gamebgMain";

    /// <summary>
    /// Placeholders are filled with string.Format, so AtlasPath with "Main" gives
    /// "Atlas/Main.spriteatlas".
    /// </summary>
    public const string AtlasPath = "Atlas/{0}.spriteatlas";

    /// <summary>
    /// Takes two arguments, a folder then a file name: ("A", "B") gives "Prefab/Model/A/B.prefab".
    /// </summary>
    public const string RolePartPath = "Prefab/Model/{0}/{1}.prefab";

    public const string SkillAtlasPath = "Atlas/SkillAtlas.spriteatlas";

    public const string GameScenePath = "Scene/Game.unity";

    public const string GundamPath = "Entity/Car/{0}.prefab";

    public const string PartClickFX = "Prefab/FX/Down_ef01.prefab";

    public const string RoleComposeFX = "Prefab/FX/eff_hecheng01.prefab";

    public const string ClickPowerFX = "Prefab/FX/FX_Clickpower.prefab";

    public const string DeviceModelConfig = "Config/DeviceModelConfig.asset";

    public const string PartPath = "Entity/Part/{0}.prefab";

    /// <summary>
    /// Fifteen names stored with no folder or extension. The list is a public mutable static shared
    /// by every reader.
    /// </summary>
    public static List<string> RoleSelectionPath = new List<string>
    {
        "mach_skeleton_arm_black_000_LOD0", "mach_skeleton_arm_coppery_000_LOD0", "mach_skeleton_arm_gray_000_LOD0", "mach_skeleton_arm_silvery_000_LOD0", "mach_skeleton_foot_black_000_LOD0", "mach_skeleton_foot_coppery_000_LOD0", "mach_skeleton_foot_gray_000_LOD0", "mach_skeleton_foot_red_000_LOD0", "mach_skeleton_foot_silvery_000_LOD0",
        "mach_skeleton_hand_black_000_LOD0", "mach_skeleton_leg_black_000_LOD0", "mach_skeleton_leg_coppery_000_LOD0", "mach_skeleton_leg_gray_000_LOD0", "mach_skeleton_leg_gundamcolour_000_LOD0", "mach_skeleton_leg_silvery_000_LOD0"
    };
}
