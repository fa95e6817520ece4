/*
 * String-to-value extension methods for parsing configuration text. The scalar converters return
 * zero or false for null or empty input and otherwise defer to Convert, which throws on malformed
 * text. The list helpers split delimited strings and build ItemInfo objects taken from
 * ReferencePool, each initialised with an id and a count.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Custom;
using Utility;

public static class ExtendsCSharp
{
    public static int ToInt32(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToInt32(value);
    }
    
    public static uint ToUInt32(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToUInt32(value);
    }
    
    public static long ToInt64(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToInt64(value);
    }
    
    public static ulong ToUInt64(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToUInt64(value);
    }
    
    public static Int16 ToInt16(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToInt16(value);
    }
    
    public static UInt16 ToUInt16(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToUInt16(value);
    }
    
    public static bool ToBoolean(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return false;
        // Accepts "true" and "false" in any case; anything else is read as an integer where zero
        // means false, so "2" gives true and "yes" makes Convert throw.
        if ("false".Equals(value.ToLower()))
            return false;
        if ("true".Equals(value.ToLower()))
            return true;
        int i = Convert.ToInt32(value);
        if (0 == i)
            return false;
        return true;
    }
    
    public static float ToSingle(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0.0f;
        return Convert.ToSingle(value);
    }
    
    public static double ToDouble(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0.0;
        return Convert.ToDouble(value);
    }

    public static Byte ToByte(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return 0;
        return Convert.ToByte(value);
    }
    
    public static List<int> ToListInt(this string value, char split)
    {
        // Empty input gives null rather than an empty list, so callers must check for null.
        if (string.IsNullOrEmpty(value))
            return null;
        List<int> list = new List<int>();
        string[] temp = value.Split(split);
        foreach (var item in temp)
        {
            // Blank pieces parse to 0 through ToInt32, so "1,,3" split on ',' yields [1, 0, 3].
            list.Add(item.ToInt32());
        }

        return list;
    }
    
    public static ItemInfo ToItemInfo(this string value)
    {
        // Expects "id*count"; for example, "1001*5" initialises the item with id 1001 and count 5.
        // The text must contain a '*' with both parts present.
        string[] kv_value = value.Split('*');
        ItemInfo itemInfo = ReferencePool.Acquire<ItemInfo>();
        itemInfo.Init(kv_value[0].ToInt32(), kv_value[1].ToUInt64());
        return itemInfo;
    }
    
    public static List<ItemInfo> ToItemList(this string value)
    {
        List<ItemInfo> list = new List<ItemInfo>();
        string[] temps = value.Split(';');
        foreach (var temp in temps)
        {
            // Entries are ';'-separated. Empty entries, such as the one after a trailing ';', are
            // skipped, and entries without a '*' count are dropped, so "1001*5;;1002" yields one
            // item.
            if (string.IsNullOrEmpty(temp))
                continue;
            string[] kv_value = temp.Split('*');
            if (kv_value.Length >= 2)
            {
                ItemInfo itemInfo = ReferencePool.Acquire<ItemInfo>();
                itemInfo.Init(kv_value[0].ToInt32(), kv_value[1].ToUInt64());
                list.Add(itemInfo);
            }
        }

        return list;
    }
    
    public static List<ItemInfo> ToPartItemList(this string value, int roleId)
    {
        List<ItemInfo> list = new List<ItemInfo>();
        string[] temps = value.Split(';');
        foreach (var temp in temps)
        {
            if (string.IsNullOrEmpty(temp))
                continue;
            // Each entry has the form "rsp_rarity*count", split on both '_' and '*' into three
            // parts; the first two are resolved through the culture table to a part id for the
            // given role.
            string[] kv_value = temp.Split('_', '*');
            int RspId = kv_value[0].ToInt32();
            int rarity = kv_value[1].ToInt32();
            int partId = GameEntry.Table.Culture.GetPartIdByRSP(roleId, RspId, rarity);
            ItemInfo itemInfo = ReferencePool.Acquire<ItemInfo>();
            itemInfo.Init(partId, kv_value[2].ToUInt64());
            list.Add(itemInfo);
        }

        return list;
    }
}
