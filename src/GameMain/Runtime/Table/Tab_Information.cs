/*
 * Holds a row of two integers, an id and a Name value, read from columns 1 and 3 of a row's
 * strings; the row is added under its id, so ids must be unique.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Information : TableData
    {
        private int _id;
        private int _name;

        public int Id
        {
            get { return _id; }
        }

        public int Name
        {
            get { return _name; }
        }

        public static void ReadTable(List<string> values, Dictionary<int, Tab_Information> _hash)
        {
            Tab_Information _l_item = new Tab_Information();

            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._name = ExtendsCSharp.ToInt32(values[3]);

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
