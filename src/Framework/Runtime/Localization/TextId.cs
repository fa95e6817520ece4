namespace Framework.Runtime.Localization
{
    /// <summary>
    /// Row index of an update-tip text (UpdateTipsConfig keys rows by their index).
    /// </summary>
    public enum TextId
    {
    }
}
