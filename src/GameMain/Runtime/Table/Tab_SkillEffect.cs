/*
 * Holds one row of a per-level skill effect table, loaded from a list of string columns by
 * ReadTable and then exposed through getter-only properties. Each row sits in the caller's
 * dictionary under its own ID. The skill type and level are plain fields and are not part of that
 * key.
 */
using System.Collections.Generic;
using System;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
    //【技能›技能配表 属性表】
    public class Tab_SkillEffect : TableData
    {
        /// <summary>
        /// 【ID】
        /// </summary>
        private int _id;
        /// <summary>
        /// 【名称】
        /// </summary>
        private int _name;
        /// <summary>
        /// 【次级按钮名称】
        /// </summary>
        private int _name2;
        /// <summary>
        /// 【技能类型】
        /// </summary>
        private int _type;
        /// <summary>
        /// 【技能等级】
        /// </summary>
        private int _level;
        /// <summary>
        /// 【数值类型】
        /// </summary>
        private int _numberType;
        /// <summary>
        /// 【技能效果值】
        /// </summary>
        private long _effect;
        /// <summary>
        /// 【消耗的技能点】
        /// </summary>
        private float _consume;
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
        /// 【名称】
        /// </summary>
        public int Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// 【次级按钮名称】
        /// </summary>
        public int Name2
        {
            get
            {
                return _name2;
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
        /// 【技能等级】
        /// </summary>
        public int Level
        {
            get
            {
                return _level;
            }
        }
        /// <summary>
        /// 【数值类型】
        /// </summary>
        public int NumberType
        {
            get
            {
                return _numberType;
            }
        }
        /// <summary>
        /// 【技能效果值】
        /// </summary>
        public long Effect
        {
            get
            {
                return _effect;
            }
        }
        /// <summary>
        /// 【消耗的技能点】
        /// </summary>
        public float Consume
        {
            get
            {
                return _consume;
            }
        }

        /// <summary>
        /// Reads column 1 as the key and columns 3 through 9 as data, skipping 0 and 2, so at least
        /// 10 entries are needed.
        /// </summary>
        public static void ReadTable(List<string> values, Dictionary<int, Tab_SkillEffect> _hash)
        {
            Tab_SkillEffect ins = new Tab_SkillEffect();
            ins._id = values[1].ToInt32();
            // Both name columns are parsed as ints, not kept as text.
            ins._name = values[3].ToInt32();
            ins._name2 = values[4].ToInt32();
            ins._type = values[5].ToInt32();
            ins._level = values[6].ToInt32();
            ins._numberType = values[7].ToInt32();
            // The effect value is parsed as a 64-bit integer and the cost as a float, unlike the
            // int columns before them.
            ins._effect = values[8].ToInt64();
            ins._consume = values[9].ToSingle();
            // A repeated ID makes Dictionary.Add throw ArgumentException.
            _hash.Add(ins._id, ins);
        }
    }
}
