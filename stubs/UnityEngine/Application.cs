// Stand-in for the Unity engine: Application, Screen, SystemInfo and the platform enums.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Polish = 27,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        static string s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            LogCallback cb2 = logMessageReceivedThreaded;
            if (cb != null)
            {
                cb(message, stackTrace, type);
            }
            if (cb2 != null)
            {
                cb2(message, stackTrace, type);
            }
        }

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
            get { return RuntimePlatform.LinuxEditor; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return LanguageOf(CultureInfo.CurrentUICulture); }
        }

        internal static SystemLanguage LanguageOf(CultureInfo culture)
        {
            string n = culture.Name;
            if (n.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
            {
                bool traditional = n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO");
                return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
            switch (culture.TwoLetterISOLanguageName)
            {
                case "en": return SystemLanguage.English;
                case "fr": return SystemLanguage.French;
                case "de": return SystemLanguage.German;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "pt": return SystemLanguage.Portuguese;
                case "ru": return SystemLanguage.Russian;
                case "es": return SystemLanguage.Spanish;
                case "it": return SystemLanguage.Italian;
                case "nl": return SystemLanguage.Dutch;
                case "ar": return SystemLanguage.Arabic;
                case "th": return SystemLanguage.Thai;
                case "tr": return SystemLanguage.Turkish;
                case "vi": return SystemLanguage.Vietnamese;
                case "id": return SystemLanguage.Indonesian;
                case "pl": return SystemLanguage.Polish;
                case "sv": return SystemLanguage.Swedish;
                case "uk": return SystemLanguage.Ukrainian;
                // The invariant culture (no language set) reads as English.
                case "iv": return SystemLanguage.English;
                default: return SystemLanguage.Unknown;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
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
