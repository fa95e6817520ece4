/*
 * Declares the three states a timer can be in: Free, Work, Close.
 */
namespace Framework.Runtime.Timer
{
    public enum TimerStatus
    {
        Free,
        Work,
        Close,
    }
}
