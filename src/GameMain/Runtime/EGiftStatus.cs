namespace GameMain.Runtime
{
    /// <summary>
    /// A limited gift's life: created (None), on sale (Open), then closed, timed out or bought.
    /// </summary>
    public enum EGiftStatus
    {
        None,
        Open,
        Close,
        OutTime,
        Finish,
    }
}
