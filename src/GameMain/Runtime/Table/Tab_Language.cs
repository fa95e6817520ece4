/*
 * Holds one row of the language table: an integer id plus one text per language, all kept as the
 * raw column strings. ReadTable builds the row from a list of columns and adds it under its id.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Language : TableData
    {
        private int _id;
        /// <summary>
        /// The twelve text fields map one to one, in declaration order, to columns 3 through 14.
        /// </summary>
        private string _chineseSimplified;
        private string _english;
        private string _spanish_Spain;
        private string _japanese;
        private string _korean;
        private string _russian;
        private string _chineseTraditional;
        private string _spanish_LatinAmerica;
        private string _french;
        private string _portuguese_Brazil;
        private string _portuguese_Portugal;
        private string _german;

        public int Id
        {
            get { return _id; }
        }

        public string ChineseSimplified
        {
            get { return _chineseSimplified; }
        }

        public string English
        {
            get { return _english; }
        }

        public string Spanish_Spain
        {
            get { return _spanish_Spain; }
        }

        public string Japanese
        {
            get { return _japanese; }
        }

        public string Korean
        {
            get { return _korean; }
        }

        public string Russian
        {
            get { return _russian; }
        }

        public string ChineseTraditional
        {
            get { return _chineseTraditional; }
        }

        public string Spanish_LatinAmerica
        {
            get { return _spanish_LatinAmerica; }
        }

        public string French
        {
            get { return _french; }
        }

        public string Portuguese_Brazil
        {
            get { return _portuguese_Brazil; }
        }

        public string Portuguese_Portugal
        {
            get { return _portuguese_Portugal; }
        }

        public string German
        {
            get { return _german; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Language> _hash)
        {
            Tab_Language _l_item = new Tab_Language();

            // Column 2 is never read; with the last language at column 14, a row must hold at
            // least 15 entries.
            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            // No text is trimmed or checked here; each cell is stored exactly as it arrives in
            // values.
            _l_item._chineseSimplified = values[3];
            _l_item._english = values[4];
            _l_item._spanish_Spain = values[5];
            _l_item._japanese = values[6];
            _l_item._korean = values[7];
            _l_item._russian = values[8];
            _l_item._chineseTraditional = values[9];
            _l_item._spanish_LatinAmerica = values[10];
            _l_item._french = values[11];
            _l_item._portuguese_Brazil = values[12];
            _l_item._portuguese_Portugal = values[13];
            _l_item._german = values[14];

            // A repeated id throws from Add instead of overriding the earlier text, so each id can
            // appear only once in the file.
            _hash.Add(_l_item._id, _l_item);
        }
    }
}
