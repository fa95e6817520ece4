/*
 * Holds one row of a shop configuration table as read-only values and builds rows from text
 * columns. ReadTable is the only code that writes the private fields. It turns one row's list of
 * strings into a new instance and stores it in the caller's dictionary under the ID column.
 * Callers then look rows up by that ID and read them through the getter-only properties, so a row
 * does not change after loading.
 */
using System.Collections.Generic;
using System;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
    //【商城›商品 属性表】
    public class Tab_Shop : TableData
    {
        /// <summary>
        /// 【ID】
        /// </summary>
        private int _id;
        /// <summary>
        /// 【类型】
        /// </summary>
        private int _type;
        /// <summary>
        /// 【排序】
        /// </summary>
        private int _sort;
        /// <summary>
        /// 【价格货币】
        /// </summary>
        private int _currency;
        /// <summary>
        /// 【价格数值】
        /// </summary>
        private float _count;
        /// <summary>
        /// 【获得物品】
        /// </summary>
        private string _goods;
        /// <summary>
        /// 【图片】
        /// </summary>
        private string _image;
        /// <summary>
        /// 【是否支持批量购买】
        /// </summary>
        private int _canBuyMultiples;
        /// <summary>
        /// 【每日限购次数】
        /// </summary>
        private int _buyLimitDay;
        /// <summary>
        /// 【是否需要二次确认】
        /// </summary>
        private int _confirmBuy;
        /// <summary>
        /// 【触发直购包条件】
        /// </summary>
        private string _trigger;
        /// <summary>
        /// 【商品限购时间】
        /// </summary>
        private int _timeLimit;
        /// <summary>
        /// 【ios对应SKU】
        /// </summary>
        private string _iOSID;
        /// <summary>
        /// 【ID】
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// 【类型】
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }
        }
        /// <summary>
        /// 【排序】
        /// </summary>
        public int Sort
        {
            get
            {
                return _sort;
            }
        }
        /// <summary>
        /// 【价格货币】
        /// </summary>
        public int Currency
        {
            get
            {
                return _currency;
            }
        }
        /// <summary>
        /// 【价格数值】
        /// </summary>
        public float Count
        {
            get
            {
                return _count;
            }
        }
        /// <summary>
        /// 【获得物品】
        /// </summary>
        public string Goods
        {
            get
            {
                return _goods;
            }
        }
        /// <summary>
        /// 【图片】
        /// </summary>
        public string Image
        {
            get
            {
                return _image;
            }
        }
        /// <summary>
        /// 【是否支持批量购买】
        /// </summary>
        public int CanBuyMultiples
        {
            get
            {
                return _canBuyMultiples;
            }
        }
        /// <summary>
        /// 【每日限购次数】
        /// </summary>
        public int BuyLimitDay
        {
            get
            {
                return _buyLimitDay;
            }
        }
        /// <summary>
        /// 【是否需要二次确认】
        /// </summary>
        public int ConfirmBuy
        {
            get
            {
                return _confirmBuy;
            }
        }
        /// <summary>
        /// 【触发直购包条件】
        /// </summary>
        public string Trigger
        {
            get
            {
                return _trigger;
            }
        }
        /// <summary>
        /// 【商品限购时间】
        /// </summary>
        public int TimeLimit
        {
            get
            {
                return _timeLimit;
            }
        }
        /// <summary>
        /// 【ios对应SKU】
        /// </summary>
        public string IOSID
        {
            get
            {
                return _iOSID;
            }
        }

        /// <summary>
        /// Builds one row from values, where each list position is a fixed column. Index 1 is the
        /// key, indices 3 through 14 fill the other fields, and indices 0 and 2 are not read. The
        /// list needs at least 15 entries, otherwise the indexer throws ArgumentOutOfRangeException
        /// before anything is added.
        /// </summary>
        public static void ReadTable(List<string> values, Dictionary<int, Tab_Shop> _hash)
        {
            Tab_Shop ins = new Tab_Shop();
            ins._id = values[1].ToInt32();
            ins._type = values[3].ToInt32();
            ins._sort = values[4].ToInt32();
            ins._currency = values[5].ToInt32();
            // The price is parsed as a float rather than an int, so fractional values in the table
            // are kept.
            ins._count = values[6].ToSingle();
            // The goods, image, trigger and iOS columns are stored as raw strings, without any
            // parsing.
            ins._goods = values[7];
            ins._image = values[8];
            ins._canBuyMultiples = values[9].ToInt32();
            ins._buyLimitDay = values[10].ToInt32();
            ins._confirmBuy = values[11].ToInt32();
            ins._trigger = values[12];
            ins._timeLimit = values[13].ToInt32();
            ins._iOSID = values[14];
            // Dictionary.Add throws ArgumentException on a repeated ID, so IDs must be unique
            // across the table, and the instance built above is lost when that happens.
            _hash.Add(ins._id, ins);
        }
    }
}
