/*
 * Holds one role row with its sort position, name values, asset paths, unlock data, an open flag
 * and a colour, built from a row of column strings and filed by id. Role_TableLoader uses Open,
 * UnlockItems and Sort to find roles.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Role : TableData
    {
        private int _id;
        private int _sort;
        private int _name;
        private string _imagePath;
        private string _modelPath;
        /// <summary>
        /// Kept as text, not parsed: GetDefault checks it against the exact string "0".
        /// </summary>
        private string _unlockItems;
        /// <summary>
        /// Stored as an int rather than a bool; GetDefault treats only the value 1 as open.
        /// </summary>
        private int _open;
        private string _atlasPath;
        private int _name2;
        private string _colour;

        public int Id
        {
            get { return _id; }
        }

        public int Sort
        {
            get { return _sort; }
        }

        public int Name
        {
            get { return _name; }
        }

        public string ImagePath
        {
            get { return _imagePath; }
        }

        public string ModelPath
        {
            get { return _modelPath; }
        }

        public string UnlockItems
        {
            get { return _unlockItems; }
        }

        public int Open
        {
            get { return _open; }
        }

        public string AtlasPath
        {
            get { return _atlasPath; }
        }

        public int Name2
        {
            get { return _name2; }
        }

        public string Colour
        {
            get { return _colour; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Role> _hash)
        {
            Tab_Role _l_item = new Tab_Role();

            // Column 1 is the id and columns 3 to 11 follow in field order, with column 2 left
            // unread; a duplicate id makes Add throw.
            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._sort = ExtendsCSharp.ToInt32(values[3]);
            _l_item._name = ExtendsCSharp.ToInt32(values[4]);
            _l_item._imagePath = values[5];
            _l_item._modelPath = values[6];
            _l_item._unlockItems = values[7];
            _l_item._open = ExtendsCSharp.ToInt32(values[8]);
            _l_item._atlasPath = values[9];
            _l_item._name2 = ExtendsCSharp.ToInt32(values[10]);
            _l_item._colour = values[11];

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
