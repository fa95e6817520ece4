/*
 * Holds one device profile row: GPU, CPU and model strings together with a screen value, a bloom
 * flag and a frame rate, filled from a row of column strings.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Tab_MobileType : TableData
    {
        private int _id;
        private string _gPU;
        private string _cPU;
        private string _deviceModel;
        private int _screenPixel;
        private bool _bloom;
        private int _fPS;

        public int Id
        {
            get { return _id; }
        }

        public string GPU
        {
            get { return _gPU; }
        }

        public string CPU
        {
            get { return _cPU; }
        }

        public string DeviceModel
        {
            get { return _deviceModel; }
        }

        public int ScreenPixel
        {
            get { return _screenPixel; }
        }

        public bool Bloom
        {
            get { return _bloom; }
        }

        public int FPS
        {
            get { return _fPS; }
        }


        public static void ReadTable(List<string> values, Dictionary<int, Tab_MobileType> _hash)
        {
            Tab_MobileType _l_item = new Tab_MobileType();

            // Reads columns 1 and 3 through 8, skipping column 2; the three text columns are
            // stored as is, Bloom goes through ToBoolean and the rest through ToInt32. A duplicate
            // id makes Add throw.
            _l_item._id = ExtendsCSharp.ToInt32(values[1]);
            _l_item._gPU = values[3];
            _l_item._cPU = values[4];
            _l_item._deviceModel = values[5];
            _l_item._screenPixel = ExtendsCSharp.ToInt32(values[6]);
            _l_item._bloom = ExtendsCSharp.ToBoolean(values[7]);
            _l_item._fPS = ExtendsCSharp.ToInt32(values[8]);

            _hash.Add(_l_item._id, _l_item);
        }
    }
}
