namespace Framework.Runtime.UI
{
    /// <summary>
    /// The UI layers, bottom to top; UIManager builds layers 1..9 in this order and draws each
    /// above the one before.
    /// </summary>
    public enum LayerType
    {
        BASELayer = 1,
        VIEWLayer = 2,
        VIEWGroupLayer = 3,
        AnimationLayer = 4,
        POPLayer = 5,
        POPGroupLayer = 6,
        TIPLayer = 7,
        GUIDELayer = 8,
        NETLayer = 9,
    }

    /// <summary>
    /// How many copies of a window may be open: one reused (Single), several (Multiply), or one
    /// that is refused while it is open or loading (InstanceIndependence).
    /// </summary>
    public enum InstanceType
    {
        Single,
        Multiply,
        InstanceIndependence,
    }

    /// <summary>
    /// What HandleLayerFunction does to a layer.
    /// </summary>
    public enum LayerFunctionType
    {
        CloseAllUI,
        CloseUI,
        HideLayer,
        ShowLayer,
    }
}
