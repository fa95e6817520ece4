namespace GameMain.Runtime
{
    /// <summary>
    /// The robot action a body-part collider plays: the Animator's "Action" value. None plays
    /// nothing.
    /// </summary>
    public enum EHumanAnim
    {
        None = 0,
    }
}
