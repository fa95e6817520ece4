namespace GameMain.Runtime
{
    /// <summary>
    /// Upgrade step of the buy button; the value is the number of levels bought at once.
    /// </summary>
    public enum EGrowLevel
    {
        One = 1,
        Ten = 10,
        Hundred = 100,
    }
}
