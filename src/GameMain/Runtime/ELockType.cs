namespace GameMain.Runtime
{
    /// <summary>
    /// A robot's lock state. The code compares by order: at or below UnLock the robot is owned,
    /// states above it still wait for their unlock conditions.
    /// </summary>
    public enum ELockType
    {
        None,
        UnLock,
        Lock,
        NoUsed,
        Expect,
        Focus,
    }
}
