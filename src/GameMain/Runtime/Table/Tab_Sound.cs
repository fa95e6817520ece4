/*
 * Holds one row of a sound configuration table: an asset path, a group name, a priority, a loop
 * flag and a volume, keyed by an integer ID. ReadTable parses one row of string columns into a new
 * instance and adds it to the caller's dictionary. The properties then expose the values
 * read-only.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
    //【全局›音效管理 属性表】
    public class Tab_Sound : TableData
    {
        /// <summary>
        /// 【声音ID】
        /// </summary>
        private int _id;
        /// <summary>
        /// 【资源路径】
        /// </summary>
        private string _assetPath;
        /// <summary>
        /// 【分组】
        /// </summary>
        private string _groupName;
        /// <summary>
        /// 【优先级】
        /// </summary>
        private int _priority;
        /// <summary>
        /// 【是否循环】
        /// </summary>
        private bool _loop;
        /// <summary>
        /// 【音量】
        /// </summary>
        private float _volume;
        /// <summary>
        /// 【声音ID】
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// 【资源路径】
        /// </summary>
        public string AssetPath
        {
            get
            {
                return _assetPath;
            }
        }
        /// <summary>
        /// 【分组】
        /// </summary>
        public string GroupName
        {
            get
            {
                return _groupName;
            }
        }
        /// <summary>
        /// 【优先级】
        /// </summary>
        public int Priority
        {
            get
            {
                return _priority;
            }
        }
        /// <summary>
        /// 【是否循环】
        /// </summary>
        public bool Loop
        {
            get
            {
                return _loop;
            }
        }
        /// <summary>
        /// 【音量】
        /// </summary>
        public float Volume
        {
            get
            {
                return _volume;
            }
        }

        /// <summary>
        /// Index 1 supplies the key and indices 3 to 7 the data, with 0 and 2 unread. Fewer than 8
        /// entries throws.
        /// </summary>
        public static void ReadTable(List<string> values, Dictionary<int, Tab_Sound> _hash)
        {
            Tab_Sound ins = new Tab_Sound();
            ins._id = values[1].ToInt32();
            ins._assetPath = values[3];
            ins._groupName = values[4];
            ins._priority = values[5].ToInt32();
            // The loop column is the only one in these tables converted with ToBoolean. Flag-like
            // columns in the other tables are kept as ints.
            ins._loop = values[6].ToBoolean();
            ins._volume = values[7].ToSingle();
            // A repeated ID makes Dictionary.Add throw ArgumentException.
            _hash.Add(ins._id, ins);
        }
    }
}
