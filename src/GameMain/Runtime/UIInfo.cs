/*
 * Registers each UI window as a public static UIPathData built by UIPathData.Init from a relative
 * prefab path, a LayerType and an InstanceType. The paths are grouped by folder: Main, Common,
 * Modules, FX, Login, Guide and Test. Most windows use InstanceType.Single. Of the ten Multiply
 * entries, all but one sit on TIPLayer or NETLayer. The fields are not readonly, so any code can
 * reassign an entry.
 */
using Framework.Runtime.UI;

namespace GameMain.Runtime;

public static class UIInfo
{
    /// <summary>
    /// One of two Single windows on NETLayer, the other being UILoadingWindow. Every other NETLayer
    /// entry uses Multiply.
    /// </summary>
    public static UIPathData UIQualityTestWindow = UIPathData.Init("Test/UIQualityTestWindow.prefab", LayerType.NETLayer, InstanceType.Single);

    /// <summary>
    /// One of three entries that pass an extra "UIMainWindow" string. The other two are the skill
    /// list and part list windows on VIEWGroupLayer.
    /// </summary>
    public static UIPathData UIMainWindow = UIPathData.Init("Main/UIMainWindow.prefab", "UIMainWindow", LayerType.VIEWLayer, InstanceType.Single);

    /// <summary>
    /// Like the other two TIPLayer windows, this one uses Multiply.
    /// </summary>
    public static UIPathData UIDialogOkAndCancelWindow = UIPathData.Init("Common/UIDialogOkAndCancelWindow.prefab", LayerType.TIPLayer, InstanceType.Multiply);

    public static UIPathData UIRoleUnlock2Window = UIPathData.Init("Main/UIRoleUnlock2Window.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UIWelcomBackWindow = UIPathData.Init("Main/UIWelcomBackWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UIRoleRewardWindow = UIPathData.Init("Modules/UIRoleRewardWindow.prefab", LayerType.VIEWLayer, InstanceType.Single);

    public static UIPathData UIGiftShowWindow = UIPathData.Init("Modules/UIGiftShowWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UITimeTravelWindow = UIPathData.Init("Modules/UITimeTravelWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    /// <summary>
    /// The only window on AnimationLayer.
    /// </summary>
    public static UIPathData UIBoxFloatWindow = UIPathData.Init("Main/UIBoxFloatWindow.prefab", LayerType.AnimationLayer, InstanceType.Single);

    public static UIPathData UIDoubleWindow = UIPathData.Init("Modules/UIDoubleWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UIRoleUnlockWindow = UIPathData.Init("Main/UIRoleUnlockWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UISetWindow = UIPathData.Init("Main/UISetWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    /// <summary>
    /// The only window on BASELayer.
    /// </summary>
    public static UIPathData UIBGWindow = UIPathData.Init("Common/UIBGWindow.prefab", LayerType.BASELayer, InstanceType.Single);

    public static UIPathData UITimeTravelGetWindow = UIPathData.Init("Modules/UITimeTravelGetWindow.prefab", LayerType.TIPLayer, InstanceType.Multiply);

    public static UIPathData UILoadingWindow = UIPathData.Init("Common/UILoadingWindow.prefab", LayerType.NETLayer, InstanceType.Single);

    public static UIPathData UILaunchWindow = UIPathData.Init("Login/UILaunchWindow.prefab", LayerType.VIEWLayer, InstanceType.Single);

    public static UIPathData UIBoxWindow = UIPathData.Init("Main/UIBoxWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UIPartUnlockTipWindow = UIPathData.Init("FX/UIPartUnlockTipWindow.prefab", LayerType.NETLayer, InstanceType.Multiply);

    public static UIPathData UIShopWindow = UIPathData.Init("Main/UIShopWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UIClickSkillWindow = UIPathData.Init("FX/UIClickSkillWindow.prefab", LayerType.NETLayer, InstanceType.Multiply);

    public static UIPathData UIToastWindow = UIPathData.Init("Common/UIToastWindow.prefab", LayerType.NETLayer, InstanceType.Multiply);

    public static UIPathData UIGetItemWindow = UIPathData.Init("Common/UIGetItemWindow.prefab", LayerType.TIPLayer, InstanceType.Multiply);

    /// <summary>
    /// The only POPLayer window with InstanceType.Multiply. Every other POPLayer entry is Single.
    /// </summary>
    public static UIPathData UIPrestigeWindow = UIPathData.Init("Main/UIPrestigeWindow.prefab", LayerType.POPLayer, InstanceType.Multiply);

    /// <summary>
    /// Passes the same "UIMainWindow" string as UIMainWindow itself, but uses VIEWGroupLayer
    /// instead of VIEWLayer.
    /// </summary>
    public static UIPathData UIMainSkillListWindow = UIPathData.Init("Main/UIMainSkillListWindow.prefab", "UIMainWindow", LayerType.VIEWGroupLayer, InstanceType.Single);

    public static UIPathData UISpinWindow = UIPathData.Init("Main/UISpinWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UITextWindow = UIPathData.Init("Common/UITextWindow.prefab", LayerType.NETLayer, InstanceType.Multiply);

    public static UIPathData UIDayTaskWindow = UIPathData.Init("Modules/UIDayTaskWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    /// <summary>
    /// The only window on GUIDELayer.
    /// </summary>
    public static UIPathData UIGuideWindow = UIPathData.Init("Guide/UIGuideWindow.prefab", LayerType.GUIDELayer, InstanceType.Single);

    public static UIPathData UIRoleListWindow = UIPathData.Init("Main/UIRoleListWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UIEveryDayWindow = UIPathData.Init("Main/UIEveryDayWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    public static UIPathData UILanguageWindow = UIPathData.Init("Main/UILanguageWindow.prefab", LayerType.POPLayer, InstanceType.Single);

    /// <summary>
    /// Pairs with UIMainSkillListWindow: same extra string, layer and instance type.
    /// </summary>
    public static UIPathData UIMainPartListWindow = UIPathData.Init("Main/UIMainPartListWindow.prefab", "UIMainWindow", LayerType.VIEWGroupLayer, InstanceType.Single);

    public static UIPathData UIRewardWindow = UIPathData.Init("Common/UIRewardWindow.prefab", LayerType.NETLayer, InstanceType.Multiply);

    public static UIPathData UIClickFXWindow = UIPathData.Init("FX/UIClickFXWindow.prefab", LayerType.NETLayer, InstanceType.Multiply);

    /// <summary>
    /// A VIEWLayer Single window without the extra string, like UIRoleRewardWindow and
    /// UILaunchWindow.
    /// </summary>
    public static UIPathData UIZoomWindow = UIPathData.Init("Main/UIZoomWindow.prefab", LayerType.VIEWLayer, InstanceType.Single);
}
