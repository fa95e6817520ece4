/*
 * Wraps PlayerPrefs per value type and stores bools as ints. Shutdown writes pending changes to
 * disk with PlayerPrefs.Save.
 */
using UnityEngine;

namespace Framework.Runtime.Setting
{
    /// <summary>
    /// Key/value save store over PlayerPrefs; every saved value of the game goes through it.
    /// </summary>
    public sealed class SettingManager : GameModule
    {
        public bool GetBool(string key, bool defaultValue)
        {
            // Any stored nonzero int reads as true, so 2 gives true; a missing key yields the
            // default's 1 or 0.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void RemoveSetting(string key)
        {
            // Deleting a missing key does nothing, and the next Get returns its default.
            PlayerPrefs.DeleteKey(key);
        }

        public override void Shutdown()
        {
            base.Shutdown();
            // Set calls are not written out on their own; without this Save or Unity's own save on
            // quit, changes can be lost if the app crashes.
            PlayerPrefs.Save();
        }
    }
}
