/*
 * Loads the Language table and returns a row's text in the current localization language,
 * optionally formatted with arguments.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using Framework.Runtime.Localization;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 语言字典[id]
	/// </summary> 
	public class Language_TableLoader : TableLoader<Tab_Language>
	{
		protected override string GetTableName()
		{
			return "Tables/Language.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_Language> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_Language.ReadTable(values, tableMap);
		}

		public string GetString(int id)
		{
			// An unknown id returns the id itself as text, so a missing entry shows up as a number
			// instead of failing.
			Tab_Language table = this[id];
			if (table==null)
			{
				return id.ToString();
			}
			return GetLanguage(table);
		}

		public string GetString(int id,params object[] args)
		{
			Tab_Language table = this[id];
			if (table==null)
			{
				return id.ToString();
			}
			string language = GetLanguage(table);
			// Standard string.Format rules apply, so a placeholder index beyond the supplied args
			// throws FormatException.
			return string.Format(language, args);
		}

		private string GetLanguage(Tab_Language language)
		{
			// Spanish reads the Spanish_Spain column, and any language not listed falls back to
			// ChineseSimplified.
			switch (GameEntry.Localization.Language)
			{
				case LanguageType.English:
					return language.English;
				case LanguageType.ChineseSimplified:
					return language.ChineseSimplified;
				case LanguageType.ChineseTraditional:
					return language.ChineseTraditional;
				case LanguageType.Russian:
					return language.Russian;
				case LanguageType.Korean:
					return language.Korean;
				case LanguageType.French:
					return language.French;
				case LanguageType.Spanish:
					return language.Spanish_Spain;
				case LanguageType.Spanish_LatinAmerica:
					return language.Spanish_LatinAmerica;
				case LanguageType.Japanese:
					return language.Japanese;
				case LanguageType.Portuguese_Brazil:
					return language.Portuguese_Brazil;
                case LanguageType.Portuguese_Portugal:
					return language.Portuguese_Portugal;
				case LanguageType.German:
					return language.German;
				default:
					return language.ChineseSimplified;
			}
		}
	}
}
