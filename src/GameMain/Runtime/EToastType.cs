/*
 * Toast kinds; None is zero, the default for an unset value.
 */
namespace GameMain.Runtime
{
    public enum EToastType
    {
        None,
        Normal,
        Money,
    }
}
