/*
 * Holds tip strings keyed by TextId, parsed from a tab-separated text table with two columns per
 * row. Each row's position becomes its TextId, so the table's row order must follow the TextId
 * numbering.
 */
using System.Collections.Generic;
using Framework.Runtime.Logger;
using UnityEngine;

namespace Framework.Runtime.Localization
{
    public class UpdateTipsConfig
    {
        private LoggerManager Logger = GameEntry.Logger;

        private Dictionary<TextId, string> m_data = new();

        public UpdateTipsConfig()
        {
        }

        /// <summary>
        ///     解析行数据
        /// </summary>
        /// <param name="testAsset">表格文本</param>
        public void ParseTable(TextAsset testAsset)
        {
            // Splits on '\n' only. A '\r' at the end of a line stays in the second column, and a
            // trailing newline produces an empty last row that is logged as an error.
            string[] tableText = testAsset.text.Split('\n');

            for (int i = 0; i < tableText.Length; i++)
            {
                string[] dataSplit = tableText[i].Split('\t');
                if (dataSplit.Length != 2)
                {
                    Logger.Error("update tip error: row data format error");
                    continue;
                }

                // The key is the row index i, not a count of valid rows, so a skipped row leaves a
                // gap. Parsing a second table into the same instance makes Dictionary.Add throw on
                // the repeated keys.
                m_data.Add((TextId)i, dataSplit[1]);
            }
        }

        public string GetTipById(TextId id)
        {
            string text = string.Empty;
            // TryGetValue sets text to null on a miss, so an unknown id returns null after the
            // warning, not the empty string assigned above.
            if (!m_data.TryGetValue(id, out text))
            {
                Logger.Warning("Text for id '{0}' not found in UpdateTips.", id);
            }

            return text;
        }
    }
}
