/*
 * Holds one row of the guide table as read-only values and builds it from a row of column strings.
 * ReadTable parses integers and booleans, keeps Target and UnlockItem as raw text, and adds the
 * row under its Id.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_Guide : TableData
    {
        private int _id;
        private int _guideType;
        private int _guideGroup;
        /// <summary>
        /// NextStep, Open and SingleTrigger are the only boolean columns; they go through
        /// ExtendsCSharp.ToBoolean, so the spellings accepted are whatever that helper takes.
        /// </summary>
        private bool _nextStep;
        private int _sort;
        private int _uINormal;
        /// <summary>
        /// Target is stored as the unparsed column text.
        /// </summary>
        private string _target;
        private int _handPosition;
        private int _showStyle;
        private string _unlockItem;
        private bool _open;
        private int _offset;
        private int _finishEvent;
        private bool _singleTrigger;
        private int _textGuide;

        public int Id
        {
            get { return _id; }
        }

        public int GuideType
        {
            get { return _guideType; }
        }

        public int GuideGroup
        {
            get { return _guideGroup; }
        }

        public bool NextStep
        {
            get { return _nextStep; }
        }

        public int Sort
        {
            get { return _sort; }
        }

        public int UINormal
        {
            get { return _uINormal; }
        }

        public string Target
        {
            get { return _target; }
        }

        public int HandPosition
        {
            get { return _handPosition; }
        }

        public int ShowStyle
        {
            get { return _showStyle; }
        }

        public string UnlockItem
        {
            get { return _unlockItem; }
        }

        public bool Open
        {
            get { return _open; }
        }

        public int Offset
        {
            get { return _offset; }
        }

        public int FinishEvent
        {
            get { return _finishEvent; }
        }

        public bool SingleTrigger
        {
            get { return _singleTrigger; }
        }

        public int TextGuide
        {
            get { return _textGuide; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_Guide> _hash)
        {
            // The id comes from index 1 and the rest from 3 through 16, skipping index 2; a row
            // shorter than 17 entries makes the list indexer throw.
            Tab_Guide _l_item = new Tab_Guide();

            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._guideType = ExtendsCSharp.ToInt32(values[3]);
            _l_item._guideGroup = ExtendsCSharp.ToInt32(values[4]);
            _l_item._nextStep = ExtendsCSharp.ToBoolean(values[5]);
            _l_item._sort = ExtendsCSharp.ToInt32(values[6]);
            _l_item._uINormal = ExtendsCSharp.ToInt32(values[7]);
            _l_item._target = values[8];
            _l_item._handPosition = ExtendsCSharp.ToInt32(values[9]);
            _l_item._showStyle = ExtendsCSharp.ToInt32(values[10]);
            _l_item._unlockItem = values[11];
            _l_item._open = ExtendsCSharp.ToBoolean(values[12]);
            _l_item._offset = ExtendsCSharp.ToInt32(values[13]);
            _l_item._finishEvent = ExtendsCSharp.ToInt32(values[14]);
            _l_item._singleTrigger = ExtendsCSharp.ToBoolean(values[15]);
            _l_item._textGuide = ExtendsCSharp.ToInt32(values[16]);

            // Id must be unique across the file, because Add throws on a duplicate key rather than
            // replacing the earlier row.
            _hash.Add(_l_item._id, _l_item);
        }
    }
}
