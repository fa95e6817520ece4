namespace GameMain.Runtime
{
    /// <summary>
    /// Why the game data is backed up before it is cleared. A prestige restarts the game, so
    /// Restart is the same value as Prestige.
    /// </summary>
    public enum EBackupType
    {
        Reset,
        Prestige,
        Restart = Prestige,
    }
}
