namespace GameMain.Runtime
{
    /// <summary>
    /// Cast from the Guide table's GuideType column.
    /// </summary>
    public enum EGuideType
    {
        None,
        WeakGuide,
        ForceGuide,
    }

    /// <summary>
    /// Cast from the Guide table's ShowStyle column.
    /// </summary>
    public enum EGuideStyle
    {
        None,
        ClearWithColor,
    }

    /// <summary>
    /// Cast from the Guide table's UINormal column: what kind of target the step points at.
    /// </summary>
    public enum EGuideUINormal
    {
        None,
        Button,
        Toggle,
        Behaviour,
    }

    /// <summary>
    /// Cast from the Guide table's HandPosition column: where the hand sits beside the target.
    /// </summary>
    public enum EGuideHandPosition
    {
        Right,
        Left,
        Bottom,
        BottomLeft,
        BottomRight,
        RightHalf,
        LeftHalf,
        BottomHalf,
    }
}
