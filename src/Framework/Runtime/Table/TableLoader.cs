/*
 * Loads one tab-separated text table through the resource system and fills tableMap with objects
 * keyed by int, leaving the row format to subclasses. LoadTable requests the text asset.
 * LoadTableFinish splits it into rows and fields, passes each usable row to ParseRow, calls
 * ParseFinish, marks the table loaded, unloads the asset and then invokes the stored callback.
 * Once the table is loaded, later LoadTable calls answer at once from memory until Clear resets
 * it.
 */
using System;
using System.Collections.Generic;

namespace Framework.Runtime.Table
{
    /// <summary>
    /// 配表加载器，只支持tab格式txt表格的读取
    /// </summary>
    public abstract class TableLoader<T> where T : class, new()
    {
        /// <summary>
        /// 配表数据
        /// </summary>
        protected Dictionary<int, T> tableMap = new Dictionary<int, T>();

        /// <summary>
        /// 加载成功后的回调方法
        /// </summary>
        private Action Callback;

        /// <summary>
        /// 标记配置已加载
        /// </summary>
        private bool m_IsLoaded;

        /// <summary>
        /// 获取需要加载的表格全称
        /// </summary>
        /// <returns></returns>
        protected virtual string GetTableName()
        {
            return string.Empty;
        }

        /// <summary>
        /// 当解析数据完成时执行，对数据库的数据进行整理时可重写
        /// </summary>
        protected virtual void ParseFinish()
        {
        }

        /// <summary>
        /// 解析一行数据进表格字典中，子类根据表格结构进行重写
        /// </summary>
        /// <param name="values">配置项，根据表格结构重写具体的解析内容</param>
        /// <param name="tableMap">解析完的数据集合</param>
        protected virtual void ParseRow(List<string> values, Dictionary<int, T> tableMap)
        {
        }

        /// <summary>
        /// 加载配表
        /// </summary>
        /// <param name="callback">加载成功时的执行的回调方法</param>
        public void LoadTable(Action callback)
        {
            // When the data is already in memory, the callback runs synchronously, before
            // LoadTable returns.
            if (m_IsLoaded)
            {
                callback();
                return;
            }

            // Only one pending callback is kept; a second call before the load finishes replaces
            // it and requests the asset again.
            Callback = callback;

            string tableName = GetTableName();
            // The table name is also sent as user data, so LoadTableFinish can unload the same
            // asset.
            GameEntry.Resource.LoadAsset(tableName, typeof(UnityEngine.TextAsset), 0, tableName, LoadTableFinish);
        }

        /// <summary>
        /// 清除缓存的配表数据
        /// </summary>
        public void Clear()
        {
            tableMap.Clear();
            // Resetting the flag makes the next LoadTable fetch and parse the file again.
            m_IsLoaded = false;
        }

        /// <summary>
        /// 获取表格数据
        /// </summary>
        /// <param name="id">表格Id</param>
        /// <returns></returns>
        public T this[int id]
        {
            get
            {
                T t = default;
                // A missing id logs a warning with the table name and returns null, since T is a
                // reference type.
                if (!tableMap.TryGetValue(id, out t))
                {
                    GameEntry.Logger.Warning("{0} 不存在Id {1}", GetTableName(), id);
                }

                return t;
            }
        }

        /// <summary>
        /// 获取表里的所有数据
        /// </summary>
        /// <returns></returns>
        public List<T> GetAll()
        {
            // Builds a new list on each call, in dictionary order, so changing the list does not
            // change the table.
            List<T> list = new List<T>();
            foreach (var item in tableMap)
            {
                list.Add(item.Value);
            }

            return list;
        }

        /// <summary>
        /// 获得配表总数据量
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return tableMap.Count;
        }

        private void LoadTableFinish(object asset, object userData)
        {
            // A missing or non-text asset parses no rows, yet the table is still marked loaded and
            // the callback still runs.
            ParseData(asset as UnityEngine.TextAsset);
            ParseFinish();
            m_IsLoaded = true;
            string tableName = userData as string;

            GameEntry.Resource.UnloadAsset(tableName);

            if (Callback != null)
            {
                Callback();
            }
        }

        /// <summary>
        /// 将Textasset转为所需字符
        /// </summary>
        /// <param name="textAsset"></param>
        private void ParseData(UnityEngine.TextAsset textAsset)
        {
            if (textAsset == null)
            {
                return;
            }

            ParseString(textAsset.text);
        }

        /// <summary>
        /// 解析字符
        /// </summary>
        /// <param name="tableStr"></param>
        private void ParseString(string tableStr)
        {
            // Splits on tabs for fields and on line breaks for rows, with \r\n and \n\r each
            // counted as one break. Example: 1\ta\r\n2\tb gives rows [1, a] and [2, b]; the last
            // row comes from the block after the loop.
            int startIndex = 0;
            string filedStr = string.Empty;
            List<string> textRow = new List<string>();
            for (int i = 0, size = tableStr.Length; i < size; i++)
            {
                switch (tableStr[i])
                {
                    case '\t':
                        filedStr = GetFiled(tableStr, startIndex, i);
                        textRow.Add(filedStr);
                        startIndex = i + 1;
                        break;
                    case '\n':
                        filedStr = GetFiled(tableStr, startIndex, i);
                        textRow.Add(filedStr);
                        if (size > i + 1 && tableStr[i + 1] == '\r')
                        {
                            i++;
                        }

                        startIndex = i + 1;
                        // The same list is reused for every row and cleared right after, so
                        // ParseRow must copy any values it keeps instead of storing the list.
                        ParseTextRow(textRow);
                        textRow.Clear();
                        break;
                    case '\r':
                        filedStr = GetFiled(tableStr, startIndex, i);
                        textRow.Add(filedStr);
                        if (size > i + 1 && tableStr[i + 1] == '\n')
                        {
                            i++;
                        }

                        startIndex = i + 1;
                        ParseTextRow(textRow);
                        textRow.Clear();
                        break;
                }
            }

            // Flushes a final row that had no line break. Text ending in a line break leaves
            // nothing here, because the row is empty and startIndex equals the length.
            if (textRow.Count > 0 || startIndex < tableStr.Length)
            {
                textRow.Add(GetFiled(tableStr, startIndex, tableStr.Length));
                ParseTextRow(textRow);
                textRow.Clear();
            }
        }

        /// <summary>
        /// 将列表转为表格，并存入字典里
        /// </summary>
        /// <param name="list"></param>
        private void ParseTextRow(List<string> list)
        {
            // Rows with fewer than two fields, or with an empty second field, are skipped. A blank
            // line becomes one empty field and is dropped here.
            if (list == null || list.Count < 2)
            {
                return;
            }

            if (string.IsNullOrEmpty(list[1]))
            {
                return;
            }

            // An exception in one row is logged with the table name and the row's second field,
            // and parsing continues with the next row.
            try
            {
                ParseRow(list, tableMap);
            }
            catch (Exception ex)
            {
                GameEntry.Logger.Error("{0} {1}解析错误", GetTableName(), list[1]);
                GameEntry.Logger.Error("{0}\n{1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// 获取该行的字段
        /// </summary>
        /// <param name="tableStr"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        private string GetFiled(string tableStr, int startIndex, int endIndex)
        {
            // Two separators in a row, as in a\t\tb, give an empty field rather than a failure.
            if (endIndex <= startIndex)
            {
                return string.Empty;
            }
            else
            {
                return tableStr.Substring(startIndex, endIndex - startIndex);
            }
        }
    }
}
