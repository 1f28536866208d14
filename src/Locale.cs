/*
 * Loads localized strings by numeric id from a text asset chosen by the current SystemLanguage and
 * caches them in a static table. SetLang reloads for a new language, while GetText loads lazily
 * and falls back to the string no text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Locale
{
  /// <summary>
  /// Names are found by casting SystemLanguage to this enum, so entries must keep the same numeric
  /// order. Hugarian shares Hungarian's value, so it adds no position. A value past the list prints
  /// as a number.
  /// </summary>
  public enum ShortSystemLanguage
        {
            Afrikaans,
            arabik,
            Basque,
            Belarusian,
            Bulgarian,
            Catalan,
            ch,
            Czech,
            Danish,
            Dutch,
            en,
            Estonian,
            Faroese,
            Finnish,
            fr,
            de,
            Greek,
            Hebrew,
            Hungarian,
            Hugarian = Hungarian,
            Icelandic,
            Indonesian,
            Italian,
            japan,
            korean,
            Latvian,
            Lithuanian,
            Norwegian,
            pl,
            Portuguese,
            Romanian,
            ru,
            SerboCroatian,
            Slovak,
            Slovenian,
            spanish,
            Swedish,
            Thai,
            Turkish,
            ua,
            Vietnamese,
            Unknown
        }

    private static Dictionary<int, string> m_Locales = new Dictionary<int, string>();

    static SystemLanguage m_CurrLang=SystemLanguage.English;
    internal static void InitLocale()
    {
        m_Locales.Clear();
        var loc = GetShortLocale(m_CurrLang);
        Debug.Log("locales/" + loc);
        // The asset must exist under Resources/locales with the short name, for example en for
        // English. If it is missing, the cast yields null and asset.text throws.
        var asset = (TextAsset)Resources.Load("locales/"+loc);
        Parse(asset.text);
    }

    private static SystemLanguage GetLocaleFromMap(SystemLanguage lng)
    {
        var def = SystemLanguage.English;

        switch (lng)
        {
            case SystemLanguage.Belarusian: return SystemLanguage.Russian;
            case SystemLanguage.Ukrainian: return SystemLanguage.Russian;
            case SystemLanguage.Russian: return SystemLanguage.Russian;
            case SystemLanguage.Chinese: return SystemLanguage.Chinese;
            case SystemLanguage.Arabic: return SystemLanguage.Arabic;
            case SystemLanguage.Portuguese: return SystemLanguage.Portuguese;
            case SystemLanguage.Korean: return SystemLanguage.Korean;
            case SystemLanguage.Japanese: return SystemLanguage.Japanese;
            case SystemLanguage.German: return SystemLanguage.German;
            case SystemLanguage.Spanish: return SystemLanguage.Spanish;
            case SystemLanguage.French: return SystemLanguage.French;
            default: return def;
        }
    }

    private static string GetShortLocale(SystemLanguage lng)
    {
        return ((ShortSystemLanguage)lng).ToString();
    }

    private static void Parse(string txt)
    {
        var joined = txt.Replace("\r\n", "#");
        var lines = joined.Split(new char[]{'#'});
        for (int i = 0; i < lines.Length; i++)
        {
            // Each line is id;text split at the first semicolon only, so the text may hold more
            // semicolons. Lines without one are skipped.
            var fields = lines[i].Split(new char[] {';'}, 2);
            if (fields == null || fields.Length < 2) continue;
            // A non-numeric id makes int.Parse throw and stops the load; for duplicate ids the
            // first text is kept.
            var id = int.Parse(fields[0].Trim());
            // Brace-quote wrappers are stripped wherever they appear: {"Play"} becomes Play.
            var text = fields[1].Replace("{\"", string.Empty);
            text = text.Replace("\"}", string.Empty);
            if (!m_Locales.ContainsKey(id))
            {
                m_Locales.Add(id, text);
            }
        }
    }

    static bool inited = false;
    internal static void SetLang(SystemLanguage lng)
    {
        m_CurrLang = lng;
        inited = false;
        InitLocale();
        inited = true;
    }

    internal static string GetText(int id)
    {
        // An id that is not in the table reloads the whole file on every call before falling back.
        if(!inited || !m_Locales.ContainsKey(id))
        {
            InitLocale();
            inited = true;
            
        }
        if (m_Locales.ContainsKey(id)) return m_Locales[id];
        return "no text";
    }
}
