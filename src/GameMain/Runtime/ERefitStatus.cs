/*
 * Refit part states with explicit values; None is zero, the default.
 */
namespace GameMain.Runtime
{
    public enum ERefitStatus
    {
        None = 0,
        Lock = 1,
        Equip = 2,
        Unload = 3,
    }
}
