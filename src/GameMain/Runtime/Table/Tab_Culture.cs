/*
 * Holds one row of the culture table as read-only values and builds it from a row's list of column
 * strings. ReadTable fills the private fields directly, since the properties have only getters,
 * and stores the row in the caller's dictionary under its Id.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Culture : TableData
    {
        private int _id;
        private int _role;
        private int _system;
        private int _systemName;
        private int _name;
        private int _paintType;
        /// <summary>
        /// Icon, model, image path and unlock data stay as raw column text; every other field is
        /// parsed to int.
        /// </summary>
        private string _systemIcon;
        private string _modelName;
        private int _part;
        private int _sort;
        private int _partName;
        private string _imagePath;
        private string _partUnlock;
        private int _maxLevel;
        private int _production;
        private int _cost;

        public int Id
        {
            get { return _id; }
        }

        public int Role
        {
            get { return _role; }
        }

        public int System
        {
            get { return _system; }
        }

        public int SystemName
        {
            get { return _systemName; }
        }

        public int Name
        {
            get { return _name; }
        }

        public int PaintType
        {
            get { return _paintType; }
        }

        public string SystemIcon
        {
            get { return _systemIcon; }
        }

        public string ModelName
        {
            get { return _modelName; }
        }

        public int Part
        {
            get { return _part; }
        }

        public int Sort
        {
            get { return _sort; }
        }

        public int PartName
        {
            get { return _partName; }
        }

        public string ImagePath
        {
            get { return _imagePath; }
        }

        public string PartUnlock
        {
            get { return _partUnlock; }
        }

        public int MaxLevel
        {
            get { return _maxLevel; }
        }

        public int Production
        {
            get { return _production; }
        }

        public int Cost
        {
            get { return _cost; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Culture> _hash)
        {
            // Column 1 is the id and column 2 is not read; the data fields follow in order from
            // column 3 through 17, so a row needs at least 18 entries or the list indexer throws
            // ArgumentOutOfRangeException.
            Tab_Culture _l_item = new Tab_Culture();

            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._role = ExtendsCSharp.ToInt32(values[3]);
            _l_item._system = ExtendsCSharp.ToInt32(values[4]);
            _l_item._systemName = ExtendsCSharp.ToInt32(values[5]);
            _l_item._name = ExtendsCSharp.ToInt32(values[6]);
            _l_item._paintType = ExtendsCSharp.ToInt32(values[7]);
            _l_item._systemIcon = values[8];
            _l_item._modelName = values[9];
            _l_item._part = ExtendsCSharp.ToInt32(values[10]);
            _l_item._sort = ExtendsCSharp.ToInt32(values[11]);
            _l_item._partName = ExtendsCSharp.ToInt32(values[12]);
            _l_item._imagePath = values[13];
            // PartUnlock is kept as text; it is not split or checked here.
            _l_item._partUnlock = values[14];
            _l_item._maxLevel = ExtendsCSharp.ToInt32(values[15]);
            _l_item._production = ExtendsCSharp.ToInt32(values[16]);
            _l_item._cost = ExtendsCSharp.ToInt32(values[17]);

            // Dictionary.Add throws ArgumentException when the id is already present, so a
            // repeated id in the file stops loading at its second row.
            _hash.Add(_l_item._id, _l_item);
        }
    }
}
