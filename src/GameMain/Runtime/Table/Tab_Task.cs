/*
 * Holds one row of a task table: an integer name, a completion type, a required count and a reward
 * string, keyed by ID. ReadTable converts a row of string columns into an instance and stores it
 * in the caller's dictionary. After that the values can only be read through the properties.
 */
using System.Collections.Generic;
using System;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
    //【任务›奖励任务配表 属性表】
    public class Tab_Task : TableData
    {
        /// <summary>
        /// 【ID】
        /// </summary>
        private int _id;
        /// <summary>
        /// 【任务名称】
        /// </summary>
        private int _name;
        /// <summary>
        /// 【完成类型】
        /// </summary>
        private int _type;
        /// <summary>
        /// 【任务完成数量】
        /// </summary>
        private int _count;
        /// <summary>
        /// 【奖励】
        /// </summary>
        private string _reward;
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
        /// 【任务名称】
        /// </summary>
        public int Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// 【完成类型】
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }
        }
        /// <summary>
        /// 【任务完成数量】
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
        }
        /// <summary>
        /// 【奖励】
        /// </summary>
        public string Reward
        {
            get
            {
                return _reward;
            }
        }

        /// <summary>
        /// Reads index 1 as the key and indices 3 to 6 as data, leaving 0 and 2 unread. It needs at
        /// least 7 entries, and a repeated ID makes Add throw.
        /// </summary>
        public static void ReadTable(List<string> values, Dictionary<int, Tab_Task> _hash)
        {
            Tab_Task ins = new Tab_Task();
            ins._id = values[1].ToInt32();
            ins._name = values[3].ToInt32();
            ins._type = values[4].ToInt32();
            ins._count = values[5].ToInt32();
            // The reward column stays an unparsed string.
            ins._reward = values[6];
            _hash.Add(ins._id, ins);
        }
    }
}
