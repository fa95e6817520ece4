/*
 * Defines integer procedure IDs grouped by hundreds: 100xx for launch and version check, 102xx for
 * tables and assets, 103xx for register, login and module loading, and 104xx for the hall and its
 * rewards.
 */
namespace GameMain.Runtime;

public class ProcedureDefine
{
    public const int Launch = 10000;

    public const int CheckAppVersion = 10001;

    public const int InitTable = 10200;

    public const int LoadAsset = 10201;

    public const int Default = 10202;

    public const int Register = 10300;

    public const int Login = 10301;

    public const int LoadModuleData = 10302;

    public const int HallMain = 10400;

    public const int OffLineReward = 10401;

    public const int EveryDayReward = 10402;

    public const int ClearGameData = 10403;
}
