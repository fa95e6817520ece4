namespace GameMain.Runtime
{
    /// <summary>
    /// Scene ids are plain int constants in the 10000 range, apart from the 80000 UI and 90000 game
    /// event codes.
    /// </summary>
    public static class SceneDefine
    {
        public const int Launch = 10000;
        public const int Login = 10001;
        public const int Hall = 10002;
    }
}
