/// <summary>
/// The game's data modules. Their int values are the save keys ("IdleCar.Module.&lt;int&gt;") and
/// LoginScene loads 1..20 in order, so a module that reads another's data comes after it (Skill
/// before Parts, Account before Shop).
/// </summary>
public enum EModuleType
{
    None = 0,
    Account = 1,
    Game = 2,
    Role = 3,
    Skill = 4,
    Parts = 5,
    System = 6,
    Item = 7,
    Shop = 8,
    Spin = 9,
    TaskLogic = 10,
    DayTask = 11,
    DoubleFromAD = 12,
    EveryDayReward = 13,
    Gift = 14,
    Guide = 15,
    OffLine = 16,
    Prestige = 17,
    RedDot = 18,
    Refit = 19,
    Invoice = 20,
}
