/*
 * Holds an item row: an integer id, an integer Name value and an icon string, read from a row of
 * column strings.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Item : TableData
    {
        private int _id;
        private int _name;
        private string _icon;

        public int Id
        {
            get { return _id; }
        }

        public int Name
        {
            get { return _name; }
        }

        public string Icon
        {
            get { return _icon; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Item> _hash)
        {
            Tab_Item _l_item = new Tab_Item();

            // Reads columns 1, 3 and 4, skipping column 2, and files the row by id; a repeated id
            // makes Add throw.
            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._name = ExtendsCSharp.ToInt32(values[3]);
            _l_item._icon = values[4];

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
