using GameMain.Runtime.Table;

namespace Framework.Runtime.Config
{
    /// <summary>
    /// The build channel a scene's config component is set to.
    /// </summary>
    public enum GameChannel
    {
    }

    /// <summary>
    /// Keeps the device profile chosen from the MobileType table.
    /// </summary>
    public sealed class ConfigManager : GameModule
    {
        public Tab_MobileType MobileType { get; private set; }

        public void Initialize()
        {
            MobileType = null;
        }

        public void SetMobileType(Tab_MobileType mobileType)
        {
            MobileType = mobileType;
        }
    }
}
