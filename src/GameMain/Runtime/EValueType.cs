/*
 * Value kinds, a plain number or a ratio; None is zero.
 */
namespace GameMain.Runtime
{
    public enum EValueType
    {
        None,
        Number,
        Ratio,
    }
}
