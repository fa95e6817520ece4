/*
 * Shows localized text from the language table on a Text component and redraws it whenever a
 * language-change event fires. SetText and SetRich store a key, an optional name key, format
 * arguments and a line index, then rebuild. ResetText applies the per-language font size and font
 * and formats the string, and ShowText picks one '|'-separated segment before assigning it. The
 * original font and size are read once from the component and used as the base for every rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Runtime;
using Utility;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Text))]
    public class TextExtend : MonoBehaviour
    {
        [SerializeField]
        private int m_DefaultKey;

        [SerializeField]
        private int EnglishSize;

        [SerializeField]
        private bool BestFit;

        Text m_Text;

        /// <summary>
        /// Format arguments; null or empty means the key's string is used unformatted.
        /// </summary>
        object[] paramData = null;

        /// <summary>
        /// Language key whose string is inserted as the first format argument; 0 or below disables
        /// rich formatting.
        /// </summary>
        int NameKey = 0;

        Font m_font;

        int m_DefaultSize = 0;

        /// <summary>
        /// 用|分割的text文本的第几行
        /// </summary>
        int LineIndex = -1;

        private void Start()
        {
            // Renders the serialized key, or the state left by a SetText or SetRich call made
            // before Start, since those fields persist.
            LoadText();
            
            ResetText();

            GameEntry.Event.Subscribe(BaseEvent.Language, OnLanguage);
        }

        private void OnDestroy()
        {
            // Unsubscribing a handler that Start never subscribed does nothing.
            GameEntry.Event.Unsubscribe(BaseEvent.Language, OnLanguage);
        }


        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="textKey">Tid</param>
        public void SetText(int textKey)
        {
            m_DefaultKey = textKey;
            NameKey = 0;
            paramData = null;
            LineIndex = -1;

            LoadText();

            ResetText();
        }

        public void SetText(int textKey, int lineIdx, params object[] args)
        {
            m_DefaultKey = textKey;
            paramData = args;
            NameKey = 0;
            LineIndex = lineIdx;

            LoadText();

            ResetText();
        }

        public void SetRich(int textKey, int nameKey)
        {
            m_DefaultKey = textKey;
            NameKey = nameKey;
            paramData = null;
            LineIndex = -1;

            LoadText();

            ResetText();
        }

        public void SetRich(int textKey, int nameKey, params object[] args)
        {
            m_DefaultKey = textKey;
            NameKey = nameKey;
            paramData = args;
            LineIndex = -1;

            LoadText();

            ResetText();
        }
        public void SetRich(int textKey, int nameKey, int lineIdx, params object[] args)
        {
            m_DefaultKey = textKey;
            NameKey = nameKey;
            paramData = args;
            LineIndex = lineIdx;

            LoadText();

            ResetText();
        }


        private void LoadText()
        {
            // Caches the component and its original font and size only once, so later font swaps
            // never replace the stored originals.
            if (m_Text != null)
                return;
            m_Text = GetComponent<Text>();
            if(m_Text != null)
            {
                m_font = m_Text.font;
                m_DefaultSize = m_Text.fontSize;
            }
        }

        private void ResetText()
        {
            if (m_Text == null)
                return;

            // An EnglishSize of 0 or less leaves the font size untouched; otherwise English gets
            // that size and every other language gets the original size.
            if (EnglishSize > 0)
            {
                if (GameEntry.Localization.Language == Framework.Runtime.Localization.LanguageType.English)
                {
                    m_Text.fontSize = EnglishSize;
                }
                else
                {
                    m_Text.fontSize = m_DefaultSize;
                }
            }

            // Checks the original font's name rather than the current one, so the font is swapped
            // again on every rebuild after a language change.
            if (m_font != null && m_font.name == "ChineseFont")
            {
                m_Text.font = GameEntry.Localization.GetFont();
            }
            
            if (NameKey > 0)
            {
                ResetRichText();
            }
            else
            {
                string languageText = string.Empty;
                if (paramData == null || paramData.Length < 1)
                {
                    languageText = GameEntry.Table.Language.GetString(m_DefaultKey);
                }
                else
                {
                    languageText = GameEntry.Table.Language.GetString(m_DefaultKey, paramData);
                }

                ShowText(languageText);
            }
        }

        private void ResetRichText()
        {
            string languageText = string.Empty;
            // The name is looked up first and prepended, so with args (5) the key's string is
            // formatted with (name, 5).
            string name = GameEntry.Table.Language.GetString(NameKey);
            if (paramData == null || paramData.Length < 1)
            {
                languageText = GameEntry.Table.Language.GetString(m_DefaultKey, name);
            }
            else
            {
                List<object> formatArgs = new List<object>();
                formatArgs.Add(name);
                foreach(var arg in paramData)
                {
                    formatArgs.Add(arg);
                }

                languageText = GameEntry.Table.Language.GetString(m_DefaultKey, formatArgs.ToArray());
            }

            ShowText(languageText);
        }
        
        private void ShowText(string languageText)
        {
            // With text "A|B|C", LineIndex 1 shows "B" and LineIndex 5 shows an empty string.
            if(LineIndex >= 0)
            {
                string[] lines = languageText.Split('|');
                if (lines.Length > LineIndex)
                {
                    // Resolves to the private string overload, not the public key overload.
                    SetText(lines[LineIndex]);
                }
                else
                {
                    SetText(string.Empty);
                }
            }
            else
            {
                SetText(languageText);
            }
        }

        private void SetText(string text)
        {
            // Unchanged text returns early, before the best-fit check.
            if (m_Text.text == text)
                return;
            m_Text.text = text;
            
            if (BestFit)
            {
                // Best fit is turned on only when the text's preferred height exceeds the rect's
                // height, and turned off again when the text fits.
                if (m_Text.preferredHeight > m_Text.rectTransform.sizeDelta.y)
                {
                    m_Text.resizeTextForBestFit = true;
                }
                else
                {
                    m_Text.resizeTextForBestFit = false;
                }
            }
        }

        /// <summary>
        /// 当切换语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnLanguage(object sender, GameEventArgs eventArgs)
        {
           ResetText();
        }
    }
}
