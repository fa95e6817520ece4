/*
 * Holds a row pairing an integer id with a raw text value, read from columns 1 and 3 of a row and
 * added to the dictionary under the id, which must be unique for Add to succeed.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Define : TableData
    {
        private int _id;
        private string _define;

        public int Id
        {
            get { return _id; }
        }

        public string Define
        {
            get { return _define; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Define> _hash)
        {
            Tab_Define _l_item = new Tab_Define();

            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._define = values[3];

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
