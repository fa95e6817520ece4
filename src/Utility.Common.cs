/*
 * Formats values for display: numbers are shortened with a magnitude suffix (K, M, B, T, Q, Qs,
 * S), second counts become hh:mm:ss, and a money type maps to an icon name. The decimal and double
 * FormatNumber overloads pick a tier by comparing against powers of 1000 and pass the quotient to
 * a matching GetNumber, which trims trailing zeros. The ulong overload goes through decimal.
 * IsJson checks only the outer bracket characters.
 */
using System;

namespace Utility
{
    /// <summary>
    /// 常用的实用函数。
    /// </summary>
    public class Common
    {
        // 数量级
        private const UInt64 Thousand = 1000u;
        private const UInt64 Million = 1000u * Thousand;
        private const UInt64 Billion = 1000u * Million;
        private const UInt64 Trillion = 1000u * Billion;
        private const UInt64 Quadrillion = 1000u * Trillion;
        private const UInt64 Quintillion = 1000u * Quadrillion;
        /// <summary>
        /// 1e21 is above the UInt64 maximum, so this tier is a decimal computed from Quintillion
        /// rather than another UInt64 constant.
        /// </summary>
        private static readonly decimal Sextillion = (decimal)Quintillion * 1000;

        /// <summary>
        /// 判断字符串是否为Json格式
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static bool IsJson(string jsonData)
        {
            // Only the first and last characters are checked, so "{oops}" counts as JSON, while
            // text with surrounding whitespace does not.
            if (jsonData.StartsWith("{") && jsonData.EndsWith("}"))
                return true;
            if (jsonData.StartsWith("[") && jsonData.EndsWith("]"))
                return true;
            return false;
        }

        /// <summary>
        /// 格式化数量单位
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string FormatNumber(decimal number)
        {
            // Tiers are tested from largest down, so the first threshold the value reaches sets
            // the suffix. Anything under 1000, including negatives, is printed unchanged.
            if (number >= Sextillion)
                return GetNumber(number, Sextillion) + "S";
            else if (number >= Quintillion)
                return GetNumber(number, Quintillion) + "Qs";
            else if (number >= Quadrillion)
                return GetNumber(number, Quadrillion) + "Q";
            else if (number >= Trillion)
                return GetNumber(number, Trillion) + "T";
            else if (number >= Billion)
                return GetNumber(number, Billion) + "B";
            else if (number >= Million)
                return GetNumber(number, Million) + "M";
            else if (number >= Thousand)
                return GetNumber(number, Thousand) + "K";
            else
                return number.ToString();
        }

        /// <summary>
        /// Whole counts (coins, item counts) format as decimals, so they stay exact.
        /// </summary>
        public static string FormatNumber(ulong number)
        {
            return FormatNumber((decimal)number);
        }

        public static string FormatNumber(double number)
        {
            // Uses the same tiers as the decimal overload, but values under 1000 still pass
            // through GetNumber with ratio 1, so 12.3 prints as "12.3" rather than as the raw
            // double.
            if (number >= 1e21)
                return GetNumber(number, 1e21) + "S";
            else if (number >= 1e18)
                return GetNumber(number, 1e18) + "Qs";
            else if (number >= 1e15)
                return GetNumber(number, 1e15) + "Q";
            else if (number >= 1e12)
                return GetNumber(number, 1e12) + "T";
            else if (number >= 1e9)
                return GetNumber(number, 1e9) + "B";
            else if (number >= 1e6)
                return GetNumber(number, 1e6) + "M";
            else if (number >= 1e3)
                return GetNumber(number, 1e3) + "K";
            else
                return GetNumber(number, 1);
        }

        private static string GetNumber(decimal number, decimal ratio)
        {
            var remainder = number % ratio;
            decimal num = number / ratio;
            // Exact multiples print with no decimals: 5000 with Thousand gives "5".
            if (remainder == 0)
                return num.ToString();
            string ret = num.ToString("f3");
            bool isEndZero = false;
            bool isEndZeroZero = false;
            bool isEndZeroZeroZero = false;
            // Drops the zeros that f3 rounding leaves at the end. 1500 / 1000 gives "1.500", which
            // has two trailing zeros, so it becomes "1.5". 2.0001 gives "2.000" and becomes "2".
            if (ret[ret.Length - 1] == '0')
            {
                isEndZero = true;
                if (ret[ret.Length - 2] == '0')
                {
                    isEndZeroZero = true;
                    if (ret[ret.Length - 3] == '0')
                        isEndZeroZeroZero = true;
                }
            }

            if (isEndZero && isEndZeroZero && isEndZeroZeroZero) // 尾数为1/1000
                ret = ((int)num).ToString();
            else if (isEndZero && isEndZeroZero)    // 尾数为1/100
                ret = num.ToString("f1");
            else if (isEndZero) // 尾数为1/10
                ret = num.ToString("f2");
            // Caps the text at five characters by cutting rather than rounding: 123.4567 gives
            // "123.457" and then "123.4". A four-digit whole part such as "1234.567" is cut to
            // "1234" so no dangling dot is left.
            if (ret.Length > 5)
            {
                if (ret[4] == '.')
                    ret = ret.Substring(0, 4);
                else
                    ret = ret.Substring(0, 5);
            }

            return ret;
        }

        private static string GetNumber(double number, double ratio)
        {
            double num = number / ratio;
            string str = num.ToString("f2");
            // Keeps two decimals and removes trailing zeros. 2000 / 1e3 gives "2.00" and then "2";
            // 1500 / 1e3 gives "1.50" and then "1.5"; 1234 / 1e3 gives "1.23".
            if (str[str.Length - 1] == '0')
            {
                if (str[str.Length - 2] == '0')
                    return ((long)num).ToString();
                else
                    return num.ToString("f1");
            }
            else
                return str;
        }

        /// <summary>
        /// 获取购买货币类型显示图标
        /// </summary>
        /// <param name="moneyType"></param>
        /// <returns></returns>
        public static string GetBuyMoneyIcon(GameMain.Runtime.EMoneyType moneyType)
        {
            string img = string.Empty;
            // Money types with no case here return an empty string.
            switch (moneyType)
            {
                case GameMain.Runtime.EMoneyType.Coin:
                    img = "ui-tubiao-qiyou1";
                    break;
                case GameMain.Runtime.EMoneyType.Diamond:
                    img = "ui-tubiao-zuanshi1";
                    break;
            }
            return img;
        }

        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="time">秒</param>
        /// <returns></returns>
        public static string FormatTime(UInt32 time)
        {
            TimeSpan ts = new TimeSpan(0, 0, (int)time);
            // Days are folded into the hour field so durations past a day keep counting: 90000
            // seconds prints as "25:00:00".
            return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
        }

        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="time">秒</param>
        /// <returns></returns>
        public static string FormatTime(int time)
        {
            TimeSpan ts = new TimeSpan(0, 0, time);
            return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
        }
    }
}
