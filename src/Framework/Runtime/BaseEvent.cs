namespace Framework.Runtime
{
    /// <summary>
    /// Framework events. Ids route by their int value, so they stay below the net (1000), UI
    /// (80000) and game (90000) ranges.
    /// </summary>
    public enum BaseEvent
    {
        ModuleLoadData = 100,
        ModuleLoadFinish,
        Language,
    }
}
