/*
 * Adds typed getters to JObject that return a fallback when a key is absent. Each getter calls
 * GetValue and, for a found token, converts it with ToObject; a present value that cannot convert
 * makes ToObject throw. Where two overloads differ only by an optional default, a two-argument
 * call binds to the overload without the optional parameter, because C# prefers the candidate that
 * needs no omitted optional arguments. The defaulted versions of GetInt, GetString and GetBoolean
 * therefore apply only when a default is passed explicitly.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Linq
{
    /// <summary>
    /// json帮助类
    /// </summary>
    public static class ExtendJsonData
    {
        /// <summary>
        /// Checks only for the property's presence; a property whose value is JSON null still
        /// counts as present.
        /// </summary>
        public static bool Contains(this JObject jsonData, string key)
        {
            if (jsonData.Property(key) == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only a missing key returns 0; a present key goes through ToObject&lt;uint&gt;.
        /// </summary>
        public static uint GetUInt(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<uint>();
        }
        public static int GetInt(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<int>();
        }
        /// <summary>
        /// Returns defValue only when the key is missing; for example, GetInt(o, "x", 5) on an
        /// object without "x" returns 5.
        /// </summary>
        public static int GetInt(this JObject jsonData, string key, int defValue = 0)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return defValue;
            else
                return value.ToObject<int>();
        }
        /// <summary>
        /// A missing key returns an empty string rather than null.
        /// </summary>
        public static string GetString(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return string.Empty;
            else
                return value.ToObject<string>();
        }
        public static string GetString(this JObject jsonData, string key, string defValue = "")
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return defValue;
            else
                return value.ToObject<string>();
        }
        public static bool GetBoolean(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return false;
            else
                return value.ToObject<bool>();
        }
        public static bool GetBoolean(this JObject jsonData, string key, bool defValue = false)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return defValue;
            else
                return value.ToObject<bool>();
        }
        public static float GetFloat(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<float>();
        }
        public static float GetFloat(this JObject jsonData, string key, float defValue)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return defValue;
            else
                return value.ToObject<float>();
        }
        public static double GetDouble(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<double>();
        }
        public static double GetDouble(this JObject jsonData, string key, double defValue)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return defValue;
            else
                return value.ToObject<double>();
        }
        public static ulong GetULong(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<ulong>();
        }
        public static decimal GetDecimal(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<decimal>();
        }
        /// <summary>
        /// A missing key returns the current local time at the call, so two calls on the same
        /// missing key can differ.
        /// </summary>
        public static DateTime GetDateTime(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return DateTime.Now;
            else
                return value.ToObject<DateTime>();
        }
        public static byte GetByte(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return 0;
            else
                return value.ToObject<byte>();
        }
        /// <summary>
        /// A missing key returns default(T), which is the zero value for an enum.
        /// </summary>
        public static T GetEnum<T>(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return default(T);
            else
                return value.ToObject<T>();
        }
        /// <summary>
        /// A missing key returns a new empty list, so callers can iterate without a null check;
        /// each miss allocates a fresh list.
        /// </summary>
        public static List<T> GetList<T>(this JObject jsonData, string key)
        {
            var value = jsonData.GetValue(key);
            if (value == null)
                return new List<T>();
            else
                return value.ToObject<List<T>>();
        }
    }
}
