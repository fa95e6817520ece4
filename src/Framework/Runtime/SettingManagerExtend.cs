/*
 * Adds SettingManager extension methods that build string keys from enums and read or write values
 * under them. Module and module-data strings are turned into UTF-8 bytes, passed through
 * Utility.FileAPI.Encrypt, then stored as the JSON form of that byte array. The Get methods undo
 * these steps in reverse order, so any change to one side must be matched on the other.
 * EGameConfig values go straight to the typed SettingManager getters and setters with no encoding.
 * Every key comes from one of three format templates held in static fields.
 */
using System.Text;
using Framework.Runtime.Setting;
using GameMain.Runtime;

namespace Framework.Runtime;

public static class SettingManagerExtend
{
    /// <summary>
    /// Config keys insert the enum member's name, so a member named Music gives
    /// "IdleCar.Humain.Music". Renaming a member moves its value to a new key.
    /// </summary>
    private static string ConfigName = "IdleCar.Humain.{0}";

    /// <summary>
    /// Module keys insert the enum's integer value, so renumbering EModuleType members makes
    /// existing saves load from different keys.
    /// </summary>
    private static string ModuleName = "IdleCar.Module.{0}";

    /// <summary>
    /// Takes the module's integer and the table id, so module 3 with tableId 7 gives
    /// "IdleCar.ModuleData.3.7".
    /// </summary>
    private static string ModuleDataName = "IdleCar.ModuleData.{0}.{1}";

    public static void SetModule(this SettingManager setting, EModuleType moduleType, string data)
    {
        string modulePath = GetModulePath(moduleType);
        // A null data string throws here, because Encoding.UTF8.GetBytes rejects null.
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        byte[] encrypted = Utility.FileAPI.Encrypt(bytes);
        string json = Utility.JsonUtils.ToJson(encrypted);
        setting.SetString(modulePath, json);
    }

    public static string GetModule(this SettingManager setting, EModuleType moduleType)
    {
        string modulePath = GetModulePath(moduleType);
        string json = setting.GetString(modulePath, string.Empty);
        // A missing key returns the empty default, so an unsaved module gives string.Empty without
        // decryption being called.
        if (string.IsNullOrEmpty(json))
        {
            return string.Empty;
        }
        // Reverses SetModule: the JSON text goes back to the encrypted bytes, then is decrypted,
        // then decoded as UTF-8.
        byte[] encrypted = Utility.JsonUtils.ToObject<byte[]>(json);
        byte[] decrypted = Utility.FileAPI.Decrypt(encrypted);
        return Encoding.UTF8.GetString(decrypted);
    }

    public static void SetModuleData(this SettingManager setting, EModuleType moduleType, object tableId, string data)
    {
        string moduleDataPath = GetModuleDataPath(moduleType, tableId);
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        byte[] encrypted = Utility.FileAPI.Encrypt(bytes);
        string json = Utility.JsonUtils.ToJson(encrypted);
        setting.SetString(moduleDataPath, json);
    }

    public static string GetModuleData(this SettingManager setting, EModuleType moduleType, object tableId)
    {
        string moduleDataPath = GetModuleDataPath(moduleType, tableId);
        string json = setting.GetString(moduleDataPath, string.Empty);
        // Same empty-key shortcut as GetModule, applied per table id.
        if (string.IsNullOrEmpty(json))
        {
            return string.Empty;
        }
        byte[] encrypted = Utility.JsonUtils.ToObject<byte[]>(json);
        byte[] decrypted = Utility.FileAPI.Decrypt(encrypted);
        return Encoding.UTF8.GetString(decrypted);
    }

    public static void RemoveModuleData(this SettingManager setting, EModuleType moduleType, object tableId)
    {
        string moduleDataPath = GetModuleDataPath(moduleType, tableId);
        setting.RemoveSetting(moduleDataPath);
    }

    private static string GetModulePath(EModuleType moduleType)
    {
        return string.Format(ModuleName, (int)moduleType);
    }

    private static string GetModuleDataPath(EModuleType moduleType, object tableId)
    {
        // tableId is formatted with its ToString. A null id formats as empty, which gives a key
        // ending in a dot.
        return string.Format(ModuleDataName, (int)moduleType, tableId);
    }

    /// <summary>
    /// These typed overloads store plain values under the EGameConfig key, unlike the module
    /// methods, which encrypt.
    /// </summary>
    public static bool GetBool(this SettingManager setting, EGameConfig config, bool defValue = false)
    {
        string path = GetPath(config);
        return setting.GetBool(path, defValue);
    }

    public static void SetBool(this SettingManager setting, EGameConfig config, bool value)
    {
        string path = GetPath(config);
        setting.SetBool(path, value);
    }

    public static int GetInt(this SettingManager setting, EGameConfig config, int defValue = 0)
    {
        string path = GetPath(config);
        return setting.GetInt(path, defValue);
    }

    public static void SetInt(this SettingManager setting, EGameConfig config, int value)
    {
        string path = GetPath(config);
        setting.SetInt(path, value);
    }

    public static float GetFloat(this SettingManager setting, EGameConfig config, float defValue = 0f)
    {
        string path = GetPath(config);
        return setting.GetFloat(path, defValue);
    }

    public static void SetFloat(this SettingManager setting, EGameConfig config, float value)
    {
        string path = GetPath(config);
        setting.SetFloat(path, value);
    }

    public static string GetString(this SettingManager setting, EGameConfig config, string defValue = "")
    {
        string path = GetPath(config);
        return setting.GetString(path, defValue);
    }

    public static void SetString(this SettingManager setting, EGameConfig config, string value)
    {
        string path = GetPath(config);
        setting.SetString(path, value);
    }

    private static string GetPath(EGameConfig config)
    {
        return string.Format(ConfigName, config.ToString());
    }
}
