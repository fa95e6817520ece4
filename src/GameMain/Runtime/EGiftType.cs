/*
 * Gift kinds; LimitGiftControl marks each gift it creates LimitTime.
 */
namespace GameMain.Runtime
{
    public enum EGiftType
    {
        None,
        LimitTime,
    }
}
