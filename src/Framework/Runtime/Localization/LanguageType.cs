namespace Framework.Runtime.Localization
{
    /// <summary>
    /// Saved as its int value; the order follows the Language table's columns.
    /// </summary>
    public enum LanguageType
    {
        ChineseSimplified,
        English,
        Spanish,
        Japanese,
        Korean,
        Russian,
        ChineseTraditional,
        Spanish_LatinAmerica,
        French,
        Portuguese_Brazil,
        Portuguese_Portugal,
        German,
    }
}
