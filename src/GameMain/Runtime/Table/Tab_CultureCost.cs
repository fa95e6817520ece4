/*
 * Holds one row of the culture cost table: a type, an integer range and three float coefficients,
 * read from a row of column strings and filed by Id.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_CultureCost : TableData
    {
        private int _id;
        private int _type;
        private int _lowerLimit;
        private int _upperLimit;
        /// <summary>
        /// Three coefficients parsed with ToSingle; this class only stores them and applies no
        /// formula itself.
        /// </summary>
        private float _formulaA;
        private float _formulaB;
        private float _formulaC;

        public int Id
        {
            get { return _id; }
        }

        public int Type
        {
            get { return _type; }
        }

        public int LowerLimit
        {
            get { return _lowerLimit; }
        }

        public int UpperLimit
        {
            get { return _upperLimit; }
        }

        public float FormulaA
        {
            get { return _formulaA; }
        }

        public float FormulaB
        {
            get { return _formulaB; }
        }

        public float FormulaC
        {
            get { return _formulaC; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_CultureCost> _hash)
        {
            Tab_CultureCost _l_item = new Tab_CultureCost();

            // Column 1 is the id, column 2 is skipped, and columns 3 to 8 hold the remaining
            // fields, so a row must have at least nine entries; a repeated id makes Add throw.
            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._type = ExtendsCSharp.ToInt32(values[3]);
            _l_item._lowerLimit = ExtendsCSharp.ToInt32(values[4]);
            _l_item._upperLimit = ExtendsCSharp.ToInt32(values[5]);
            _l_item._formulaA = ExtendsCSharp.ToSingle(values[6]);
            _l_item._formulaB = ExtendsCSharp.ToSingle(values[7]);
            _l_item._formulaC = ExtendsCSharp.ToSingle(values[8]);

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
