/*
 * Holds one remould row linking a role and a part to a prefab, display names, an icon, cost fields
 * and a colour, built from a row of column strings. Remould_TableLoader filters these rows by
 * RoleId.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Remould : TableData
    {
        private int _id;
        private int _roleId;
        private int _partId;
        private string _prefabPath;
        private int _sort;
        private int _name2;
        private int _name;
        private string _icon;
        /// <summary>
        /// _procedure and _moneyCount are the only float fields, parsed with
        /// ExtendsCSharp.ToSingle; the other numeric fields are integers.
        /// </summary>
        private float _procedure;
        private int _moneyType;
        private int _shop;
        private float _moneyCount;
        private int _needCount;
        /// <summary>
        /// Colour stays as the raw column text; no colour parsing happens here.
        /// </summary>
        private string _colour;

        public int Id
        {
            get { return _id; }
        }

        public int RoleId
        {
            get { return _roleId; }
        }

        public int PartId
        {
            get { return _partId; }
        }

        public string PrefabPath
        {
            get { return _prefabPath; }
        }

        public int Sort
        {
            get { return _sort; }
        }

        public int Name2
        {
            get { return _name2; }
        }

        public int Name
        {
            get { return _name; }
        }

        public string Icon
        {
            get { return _icon; }
        }

        public float Procedure
        {
            get { return _procedure; }
        }

        public int MoneyType
        {
            get { return _moneyType; }
        }

        public int Shop
        {
            get { return _shop; }
        }

        public float MoneyCount
        {
            get { return _moneyCount; }
        }

        public int NeedCount
        {
            get { return _needCount; }
        }

        public string Colour
        {
            get { return _colour; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Remould> _hash)
        {
            Tab_Remould _l_item = new Tab_Remould();

            // Id comes from column 1 and the rest from columns 3 through 15 in field order,
            // skipping column 2, so each row needs at least 16 entries.
            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            // RoleId is the value GetRefitsByRoleId compares against its argument.
            _l_item._roleId = ExtendsCSharp.ToInt32(values[3]);
            _l_item._partId = ExtendsCSharp.ToInt32(values[4]);
            _l_item._prefabPath = values[5];
            _l_item._sort = ExtendsCSharp.ToInt32(values[6]);
            _l_item._name2 = ExtendsCSharp.ToInt32(values[7]);
            _l_item._name = ExtendsCSharp.ToInt32(values[8]);
            _l_item._icon = values[9];
            _l_item._procedure = ExtendsCSharp.ToSingle(values[10]);
            _l_item._moneyType = ExtendsCSharp.ToInt32(values[11]);
            _l_item._shop = ExtendsCSharp.ToInt32(values[12]);
            _l_item._moneyCount = ExtendsCSharp.ToSingle(values[13]);
            _l_item._needCount = ExtendsCSharp.ToInt32(values[14]);
            _l_item._colour = values[15];

            // Add rejects a duplicate id with an exception, so ids must be unique within the file.
            _hash.Add(_l_item._id, _l_item);
        }
    }
}
