using System.Collections.Generic;

/// <summary>
/// Texts of Resources/Localisation.csv: one row a key, one column a language.
/// </summary>
public static class LocalisationSystem
{
    public static string language = "English";

    static Dictionary<string, Dictionary<string, string>> localisation;

    /// <summary>
    /// Text of key in the current language. When the language has no text for it, the key itself
    /// is returned if returnKey is set, else an empty string.
    /// </summary>
    public static string Get(string key, bool returnKey)
    {
        // The table is read on the first lookup and kept.
        if (localisation == null) localisation = EvnoraFunc.CSVRead("Localisation");

        Dictionary<string, string> row;
        string value;
        if (localisation.TryGetValue(key, out row))
        {
            if (row.TryGetValue(language, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
        }

        return returnKey ? key : string.Empty;
    }
}
