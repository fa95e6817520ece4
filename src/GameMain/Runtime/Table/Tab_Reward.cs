/*
 * Holds a daily reward row keyed by day rather than by an id, with the reward kept as raw text.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Reward : TableData
    {
        private int _day;
        private string _reward;

        public int Day
        {
            get { return _day; }
        }

        public string Reward
        {
            get { return _reward; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Reward> _hash)
        {
            Tab_Reward _l_item = new Tab_Reward();

            _l_item._day = ExtendsCSharp.ToInt32(values[1]);
            _l_item._reward = values[3];

            // The day is the dictionary key, so Reward_TableLoader's results are keyed by day and
            // each day may appear once.
            _hash.Add(_l_item._day, _l_item);
        }
    }
}
