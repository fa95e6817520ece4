// Stand-in for the Unity engine: Application, Screen, SystemInfo and the platform enums.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Only four of Unity's members are declared here.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        static string s_PersistentDataPath;

        // The run's own folder (default ./.player-data under the current directory). The setter is host-side;
        // changing it reloads PlayerPrefs from the new folder.
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), ".player-data");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set
            {
                s_PersistentDataPath = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value);
                PlayerPrefs.Reload();
                SystemInfo.ResetId();
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(UnityEditor.AssetDatabase.ProjectFolder, "Assets"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static RuntimePlatform platform
        {
            // Always LinuxEditor here, whatever the host is; Unity reports the platform actually
            // running.
            get { return RuntimePlatform.LinuxEditor; }
        }

        // The UI culture's language. Only Chinese is told apart, as the game asks only whether it is
        // Simplified Chinese.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.Name;
                if (!n.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                {
                    return SystemLanguage.Unknown;
                }
                bool traditional = n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO");
                return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Prints the URL instead of opening it as Unity does.
            Console.Out.WriteLine("[OpenURL] " + url);
        }
    }

    public static class Screen
    {
        static int s_Width = 1080;
        static int s_Height = 1920;

        internal static void ResetState()
        {
            s_Width = 1080;
            s_Height = 1920;
        }

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        /// <summary>
        /// Takes effect at once and ignores fullscreen; Unity applies a resolution change when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }

    }

    public static class SystemInfo
    {
        static string s_Id;

        internal static void ResetId()
        {
            s_Id = null;
        }

        // Stable per data folder: kept in a file there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null)
                {
                    string file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                    try
                    {
                        if (File.Exists(file))
                        {
                            s_Id = File.ReadAllText(file).Trim();
                        }
                        if (string.IsNullOrEmpty(s_Id))
                        {
                            s_Id = Guid.NewGuid().ToString("N");
                            File.WriteAllText(file, s_Id);
                        }
                    }
                    catch (IOException)
                    {
                        s_Id = Guid.NewGuid().ToString("N");
                    }
                }
                return s_Id;
            }
        }

        /// <summary>
        /// Fixed strings here rather than the host's hardware.
        /// </summary>
        public static string deviceModel
        {
            get { return "Editor"; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }
    }

}
