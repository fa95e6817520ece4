/*
 * Holds one package row: an id, a reward string, a weight and two integer name keys, built from a
 * row of column strings and added under its id.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Package : TableData
    {
        private int _id;
        /// <summary>
        /// Kept as raw text; Package_TableLoader turns it into items with ToItemList and keeps only
        /// the first.
        /// </summary>
        private string _reward;
        /// <summary>
        /// Summed into running totals by Package_TableLoader.Random, so a larger weight gives
        /// proportionally higher odds.
        /// </summary>
        private int _weight;
        private int _nameKeyUp;
        private int _nameKeyDown;

        public int Id
        {
            get { return _id; }
        }

        public string Reward
        {
            get { return _reward; }
        }

        public int Weight
        {
            get { return _weight; }
        }

        public int NameKeyUp
        {
            get { return _nameKeyUp; }
        }

        public int NameKeyDown
        {
            get { return _nameKeyDown; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Package> _hash)
        {
            Tab_Package _l_item = new Tab_Package();

            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._reward = values[3];
            _l_item._weight = ExtendsCSharp.ToInt32(values[4]);
            _l_item._nameKeyUp = ExtendsCSharp.ToInt32(values[5]);
            _l_item._nameKeyDown = ExtendsCSharp.ToInt32(values[6]);

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
