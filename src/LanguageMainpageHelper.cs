/*
 * Builds the fixed list of languages offered in the language picker, each pairing a display name
 * with the short code that is stored in settings and sent as the request's language parameter.
 * Talk.populateLanguage creates a new helper, binds the returned list to its picker and selects
 * index 10, which is the English entry.
 */
using System.Collections.Generic;
namespace Zentetec
{
    /// <summary>
    /// Each instance keeps its own list, so a new helper starts empty and fills it only when
    /// Populate is called.
    /// </summary>
    public  class LanguageMainpageHelper
    {
        /// <summary>
        /// Filled by Populate and handed out by reference, so callers get this same list object
        /// rather than a copy.
        /// </summary>
        List<MainPage.Language> languageList = new List<MainPage.Language>();
        #region Populate
        /// <summary>
        /// Appends 44 entries in a fixed order and returns the field. The order matters because
        /// positions are used as indexes elsewhere, with English at index 10 (af 0, ar 1, bg 2, ca
        /// 3, ch 4, cs 5, cy 6, da 7, de 8, el 9, en 10). A second call on the same instance
        /// appends all 44 again and returns 88 entries, each one twice.
        /// </summary>
        public List<MainPage.Language> Populate()
        {
            // LanguageName is what the picker shows and LanguageValue is what lp_SelectionChanged
            // saves under the languageValue setting. Inserting an entry before English shifts the
            // index that populateLanguage selects.
            languageList.Add(new MainPage.Language() { LanguageName = "Afrikaans", LanguageValue = "af" });
            languageList.Add(new MainPage.Language() { LanguageName = "العربية", LanguageValue = "ar" });
            languageList.Add(new MainPage.Language() { LanguageName = "Български", LanguageValue = "bg" });
            languageList.Add(new MainPage.Language() { LanguageName = "catala", LanguageValue = "ca" });
            languageList.Add(new MainPage.Language() { LanguageName = "Chinese – Simplified (簡體)", LanguageValue = "ch" });
            languageList.Add(new MainPage.Language() { LanguageName = "čeština", LanguageValue = "cs" });
            languageList.Add(new MainPage.Language() { LanguageName = "Cymraeg", LanguageValue = "cy" });
            languageList.Add(new MainPage.Language() { LanguageName = "Dansk", LanguageValue = "da" });
            languageList.Add(new MainPage.Language() { LanguageName = "Deutsch", LanguageValue = "de" });
            languageList.Add(new MainPage.Language() { LanguageName = "Ελληνικά", LanguageValue = "el" });
            languageList.Add(new MainPage.Language() { LanguageName = "English", LanguageValue = "en" });
            languageList.Add(new MainPage.Language() { LanguageName = "Español", LanguageValue = "es" });
            languageList.Add(new MainPage.Language() { LanguageName = "Euskara", LanguageValue = "eu" });
            languageList.Add(new MainPage.Language() { LanguageName = "Suomi", LanguageValue = "fi" });
            languageList.Add(new MainPage.Language() { LanguageName = "Français", LanguageValue = "fr" });
            languageList.Add(new MainPage.Language() { LanguageName = "עברית", LanguageValue = "he" });
            languageList.Add(new MainPage.Language() { LanguageName = "Hindi", LanguageValue = "hi" });
            languageList.Add(new MainPage.Language() { LanguageName = "Hrvatski", LanguageValue = "hr" });
            languageList.Add(new MainPage.Language() { LanguageName = "magyar", LanguageValue = "hu" });
            languageList.Add(new MainPage.Language() { LanguageName = "Bahasa Indonesia", LanguageValue = "id" });
            languageList.Add(new MainPage.Language() { LanguageName = "Italiano", LanguageValue = "it" });
            languageList.Add(new MainPage.Language() { LanguageName = "日本語", LanguageValue = "ja" });
            languageList.Add(new MainPage.Language() { LanguageName = "한국어", LanguageValue = "ko" });
            languageList.Add(new MainPage.Language() { LanguageName = "Lietuvių", LanguageValue = "lt" });
            languageList.Add(new MainPage.Language() { LanguageName = "Malayalam", LanguageValue = "ml" });
            languageList.Add(new MainPage.Language() { LanguageName = "Bahasa Melayu", LanguageValue = "ms" });
            languageList.Add(new MainPage.Language() { LanguageName = "Norsk (Bokmål)", LanguageValue = "nb" });
            languageList.Add(new MainPage.Language() { LanguageName = "Nederlands", LanguageValue = "nl" });
            languageList.Add(new MainPage.Language() { LanguageName = "Punjabi", LanguageValue = "pa" });
            languageList.Add(new MainPage.Language() { LanguageName = "Filipino", LanguageValue = "ph" });
            languageList.Add(new MainPage.Language() { LanguageName = "Polski", LanguageValue = "pl" });
            languageList.Add(new MainPage.Language() { LanguageName = "Português", LanguageValue = "pt" });
            languageList.Add(new MainPage.Language() { LanguageName = "Română", LanguageValue = "ro" });
            languageList.Add(new MainPage.Language() { LanguageName = "Српски", LanguageValue = "rs" });
            languageList.Add(new MainPage.Language() { LanguageName = "Русский", LanguageValue = "ru" });
            languageList.Add(new MainPage.Language() { LanguageName = "Slovenčina", LanguageValue = "sk" });
            languageList.Add(new MainPage.Language() { LanguageName = "Svenska", LanguageValue = "sv" });
            languageList.Add(new MainPage.Language() { LanguageName = "Tamil", LanguageValue = "ta" });
            languageList.Add(new MainPage.Language() { LanguageName = "Telugu", LanguageValue = "te" });
            languageList.Add(new MainPage.Language() { LanguageName = "ภาษาไทย", LanguageValue = "th" });
            languageList.Add(new MainPage.Language() { LanguageName = "Türkçe", LanguageValue = "tr" });
            languageList.Add(new MainPage.Language() { LanguageName = "українець", LanguageValue = "uk" });
            languageList.Add(new MainPage.Language() { LanguageName = "tieng viet", LanguageValue = "vn" });
            // The list is ordered by code rather than by name, so this entry comes last. Names mix
            // native script and English spellings exactly as written here.
            languageList.Add(new MainPage.Language() { LanguageName = "Chinese – Traditional (繁體)", LanguageValue = "zh" });
            
            // Returned without copying, so any change a caller makes to the list also changes this
            // helper's list.
            return languageList;
        }
        #endregion

    }
}
