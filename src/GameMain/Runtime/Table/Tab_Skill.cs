/*
 * Holds one row of a skill configuration table and builds it from a row of string columns.
 * ReadTable creates the instance, fills its private fields from fixed list positions and adds it
 * to the caller's dictionary under its ID. The properties only read those fields, so rows stay
 * unchanged after loading.
 */
using System.Collections.Generic;
using System;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
    //【技能›技能配表 属性表】
    public class Tab_Skill : TableData
    {
        /// <summary>
        /// 【ID】
        /// </summary>
        private int _id;
        /// <summary>
        /// 【技能类型】
        /// </summary>
        private int _type;
        /// <summary>
        /// 【对应角色】
        /// </summary>
        private int _role;
        /// <summary>
        /// 【技能节点】
        /// </summary>
        private string _systemPart;
        /// <summary>
        /// 【按钮图片】
        /// </summary>
        private string _systemIcon;
        /// <summary>
        /// 【解锁节点】
        /// </summary>
        private string _partUnlock;
        /// <summary>
        /// 【技能满级等级】
        /// </summary>
        private int _maxLevel;
        /// <summary>
        /// 【ID】
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// 【技能类型】
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }
        }
        /// <summary>
        /// 【对应角色】
        /// </summary>
        public int Role
        {
            get
            {
                return _role;
            }
        }
        /// <summary>
        /// 【技能节点】
        /// </summary>
        public string SystemPart
        {
            get
            {
                return _systemPart;
            }
        }
        /// <summary>
        /// 【按钮图片】
        /// </summary>
        public string SystemIcon
        {
            get
            {
                return _systemIcon;
            }
        }
        /// <summary>
        /// 【解锁节点】
        /// </summary>
        public string PartUnlock
        {
            get
            {
                return _partUnlock;
            }
        }
        /// <summary>
        /// 【技能满级等级】
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return _maxLevel;
            }
        }

        /// <summary>
        /// Column 1 is the key and columns 3 through 8 fill the rest, while positions 0 and 2 are
        /// skipped. Fewer than 9 entries makes the indexer throw before the row is added.
        /// </summary>
        public static void ReadTable(List<string> values, Dictionary<int, Tab_Skill> _hash)
        {
            Tab_Skill ins = new Tab_Skill();
            ins._id = values[1].ToInt32();
            ins._type = values[3].ToInt32();
            ins._role = values[4].ToInt32();
            // The node, icon and unlock columns are kept as raw strings, unparsed.
            ins._systemPart = values[5];
            ins._systemIcon = values[6];
            ins._partUnlock = values[7];
            ins._maxLevel = values[8].ToInt32();
            // A repeated ID makes Dictionary.Add throw ArgumentException.
            _hash.Add(ins._id, ins);
        }
    }
}
