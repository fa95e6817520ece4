namespace GameMain.Runtime.UI
{
    /// <summary>
    /// The spin kinds UISpinWindow sends with EventID.Spin, as SpinControl reads them.
    /// </summary>
    public enum Typ
    {
        RightDiamond = 2,
        LeftVideo = 3,
        FreeOpen = 103,
    }
}
