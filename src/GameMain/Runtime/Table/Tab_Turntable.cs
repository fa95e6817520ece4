/*
 * Holds one row of a turntable table: a reward string, an integer weight and an icon name, keyed
 * by ID. ReadTable fills a new instance from a row of string columns and adds it to the caller's
 * dictionary.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
    //【模式›乐园转盘管理 属性表】
    public class Tab_Turntable : TableData
    {
        /// <summary>
        /// 【转盘ID】
        /// </summary>
        private int _id;
        /// <summary>
        /// 【奖励】
        /// </summary>
        private string _goods;
        /// <summary>
        /// 【权重】
        /// </summary>
        private int _weight;
        /// <summary>
        /// 【图标】
        /// </summary>
        private string _icon;
        /// <summary>
        /// 【转盘ID】
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// 【奖励】
        /// </summary>
        public string Goods
        {
            get
            {
                return _goods;
            }
        }
        /// <summary>
        /// 【权重】
        /// </summary>
        public int Weight
        {
            get
            {
                return _weight;
            }
        }
        /// <summary>
        /// 【图标】
        /// </summary>
        public string Icon
        {
            get
            {
                return _icon;
            }
        }

        /// <summary>
        /// Index 1 is the key and indices 3 to 5 are the data, with 0 and 2 skipped. Fewer than 6
        /// entries throws, as does a repeated ID in Add.
        /// </summary>
        public static void ReadTable(List<string> values, Dictionary<int, Tab_Turntable> _hash)
        {
            Tab_Turntable ins = new Tab_Turntable();
            ins._id = values[1].ToInt32();
            ins._goods = values[3];
            // Apart from the key, weight is the only parsed number here; the goods and icon
            // columns stay raw strings.
            ins._weight = values[4].ToInt32();
            ins._icon = values[5];
            _hash.Add(ins._id, ins);
        }
    }
}
