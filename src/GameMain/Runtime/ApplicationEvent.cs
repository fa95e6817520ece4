namespace GameMain.Runtime
{
    /// <summary>
    /// Application-level events. Ids route by their int value, so they start at 70000, clear of
    /// the net (1000), UI (80000) and game (90000) ranges.
    /// </summary>
    public enum ApplicationEvent
    {
        DeviceConfig = 70000,
        ScreenResolution,
        CameraBloom,
        OnApplicationPause,
    }
}
