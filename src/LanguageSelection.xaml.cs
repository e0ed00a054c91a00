/*
 * A Windows Phone page shows a fixed list of 45 languages in the ListBox named lbo. When the user
 * picks one, it writes the language's code and display name to IsolatedStorage application
 * settings and then navigates away. The constructor fills the list once, after the XAML has
 * loaded. Which page comes next depends on a "From" setting that an earlier page must have stored
 * before this one opens. Three nested classes define plain data shapes whose properties simply
 * read and write backing fields.
 */
using Microsoft.Phone.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;


namespace Zentetec
{
    public partial class LanguageSelection : PhoneApplicationPage
    {

        private LanguageData languageData = new LanguageData();
        private List<LanguageData> languageDataList = new List<LanguageData>();
        private List<DataNeeded> dataNeededList = new List<DataNeeded>();
        /// <summary>
        /// Filled only by LanguagePopulateList; the ListBox is bound to a separate copy of this
        /// list, not to the list itself.
        /// </summary>
        private List<MainPage.Language> languageList = new List<MainPage.Language>();



        public LanguageSelection()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because lbo is only created when the XAML is
            // loaded; calling it earlier would leave lbo null.
            LanguagePopulateList();
        }



        /// <summary>
        /// Each call appends all entries again without clearing, so a second call would show every
        /// language twice. Insertion order is display order. The codes are stored exactly as
        /// written, so whatever reads languageValue must recognise these exact strings, for example
        /// "ch" for the simplified Chinese entry and "zh" for the traditional one.
        /// </summary>
        public void LanguagePopulateList()
        {
            languageList.Add(new MainPage.Language() { LanguageName = "한국어", LanguageValue = "ko" });
            languageList.Add(new MainPage.Language() { LanguageName = "English", LanguageValue = "en" });
            languageList.Add(new MainPage.Language() { LanguageName = "繁體中文", LanguageValue = "zh" });
            languageList.Add(new MainPage.Language() { LanguageName = "Filipino", LanguageValue = "ph" });
            languageList.Add(new MainPage.Language() { LanguageName = "עברית", LanguageValue = "he" });
            languageList.Add(new MainPage.Language() { LanguageName = "ภาษาไทย", LanguageValue = "th" });
            languageList.Add(new MainPage.Language() { LanguageName = "简体中文", LanguageValue = "ch" });
            languageList.Add(new MainPage.Language() { LanguageName = "日本語", LanguageValue = "ja" });
            languageList.Add(new MainPage.Language() { LanguageName = "Bahasa Indonesia", LanguageValue = "id" });
            languageList.Add(new MainPage.Language() { LanguageName = "tieng viet", LanguageValue = "vn" });
            languageList.Add(new MainPage.Language() { LanguageName = "العربية", LanguageValue = "ar" });
            languageList.Add(new MainPage.Language() { LanguageName = "Deutsch", LanguageValue = "de" });
            languageList.Add(new MainPage.Language() { LanguageName = "Bahasa Melayu", LanguageValue = "ms" });
            languageList.Add(new MainPage.Language() { LanguageName = "Русский", LanguageValue = "ru" });
            languageList.Add(new MainPage.Language() { LanguageName = "Português", LanguageValue = "pt" });
            languageList.Add(new MainPage.Language() { LanguageName = "Español", LanguageValue = "es" });
            languageList.Add(new MainPage.Language() { LanguageName = "Svenska", LanguageValue = "sv" });
            languageList.Add(new MainPage.Language() { LanguageName = "Français", LanguageValue = "fr" });
            languageList.Add(new MainPage.Language() { LanguageName = "Dansk", LanguageValue = "da" });
            languageList.Add(new MainPage.Language() { LanguageName = "Norsk (Bokmål)", LanguageValue = "nb" });
            languageList.Add(new MainPage.Language() { LanguageName = "Italiano", LanguageValue = "it" });
            languageList.Add(new MainPage.Language() { LanguageName = "Nederlands", LanguageValue = "nl" });
            languageList.Add(new MainPage.Language() { LanguageName = "Türkçe", LanguageValue = "tr" });
            languageList.Add(new MainPage.Language() { LanguageName = "Malayalam", LanguageValue = "ml" });
            languageList.Add(new MainPage.Language() { LanguageName = "Polski", LanguageValue = "pl" });
            languageList.Add(new MainPage.Language() { LanguageName = "Hindi", LanguageValue = "hi" });
            languageList.Add(new MainPage.Language() { LanguageName = "Ελληνικά", LanguageValue = "el" });
            languageList.Add(new MainPage.Language() { LanguageName = "Română", LanguageValue = "ro" });
            languageList.Add(new MainPage.Language() { LanguageName = "Suomi", LanguageValue = "fi" });
            languageList.Add(new MainPage.Language() { LanguageName = "Hrvatski", LanguageValue = "hr" });
            languageList.Add(new MainPage.Language() { LanguageName = "Tamil", LanguageValue = "ta" });
            languageList.Add(new MainPage.Language() { LanguageName = "magyar", LanguageValue = "hu" });
            languageList.Add(new MainPage.Language() { LanguageName = "Khmer", LanguageValue = "kh" });
            languageList.Add(new MainPage.Language() { LanguageName = "Български", LanguageValue = "bg" });
            languageList.Add(new MainPage.Language() { LanguageName = "Punjabi", LanguageValue = "pa" });
            languageList.Add(new MainPage.Language() { LanguageName = "українець", LanguageValue = "uk" });
            languageList.Add(new MainPage.Language() { LanguageName = "catala", LanguageValue = "ca" });
            languageList.Add(new MainPage.Language() { LanguageName = "Српски", LanguageValue = "rs" });
            languageList.Add(new MainPage.Language() { LanguageName = "Slovenčina", LanguageValue = "sk" });
            languageList.Add(new MainPage.Language() { LanguageName = "Lietuvių", LanguageValue = "lt" });
            languageList.Add(new MainPage.Language() { LanguageName = "Afrikaans", LanguageValue = "af" });
            languageList.Add(new MainPage.Language() { LanguageName = "čeština", LanguageValue = "cs" });
            languageList.Add(new MainPage.Language() { LanguageName = "Telugu", LanguageValue = "te" });
            languageList.Add(new MainPage.Language() { LanguageName = "Euskara", LanguageValue = "eu" });
            languageList.Add(new MainPage.Language() { LanguageName = "Cymraeg", LanguageValue = "cy" });

            // ItemsSource is cleared and then given a new List from ToList, so the control
            // rebuilds its items from a fresh source. Later changes to languageList do not reach
            // the ListBox unless this step is repeated.
            lbo.ItemsSource = null;
            lbo.ItemsSource = languageList.ToList();
        }



        /// <summary>
        /// Runs whenever the ListBox selection changes. It persists the choice first and navigates
        /// afterwards, so the next page can read the new settings.
        /// </summary>
        private void ListBoxSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            // If the selection is cleared, or the item is not a MainPage.Language, this yields
            // null and the next line throws a NullReferenceException.
            MainPage.Language selectedLanguage = (sender as ListBox).SelectedItem as MainPage.Language;
            // Each value is saved straight after it is written, so the code is on disk even if
            // something fails before the name is stored.
            IsolatedStorageSettings.ApplicationSettings["languageValue"] = selectedLanguage.LanguageValue.ToString();
            IsolatedStorageSettings.ApplicationSettings.Save();
            IsolatedStorageSettings.ApplicationSettings["languageName"] = selectedLanguage.LanguageName.ToString();
            IsolatedStorageSettings.ApplicationSettings.Save();

            // The indexer throws KeyNotFoundException if "From" was never stored. Any value other
            // than exactly "Language.xaml", such as "Settings.xaml" or "language.xaml", takes the
            // else branch.
            if (IsolatedStorageSettings.ApplicationSettings["From"].ToString() == "Language.xaml")
            {
                // The URI is relative to the app package, so "/Language.xaml" must be a page at
                // the package root.
                NavigationService.Navigate(new Uri("/Language.xaml", UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
            }
        }



        //Inner Class
        public class LanguageData
        {
            /// <summary>
            /// Each of the three properties passes values straight through to its backing field,
            /// with no checks. An unset dbcnt reads as 0, and unset nc and vnc read as null.
            /// </summary>
            private int _dbcnt;
            public int dbcnt
            {
                get { return _dbcnt; }
                set { _dbcnt = value; }
            }


            private string _nc;
            public string nc
            {
                get { return _nc; }
                set { _nc = value; }
            }


            private string _vnc;
            public string vnc
            {
                get { return _vnc; }
                set { _vnc = value; }
            }



        }



        //Inner Class
        public class RootObject
        {
            /// <summary>
            /// result defaults to 0 and msg to null until they are assigned.
            /// </summary>
            private int _result;
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }

            /// <summary>
            /// _nctable starts as null, not as an empty list, so code that iterates nctable must
            /// check for null first unless something has assigned it.
            /// </summary>
            private List<LanguageData> _nctable;
            public List<LanguageData> nctable
            {
                get { return _nctable; }
                set { _nctable = value; }
            }

            private string _msg;
            public string msg
            {
                get { return _msg; }
                set { _msg = value; }
            }
        }



        //Inner Class
        public class DataNeeded
        {
            /// <summary>
            /// Holds the same two property names used on MainPage.Language in this page but is a
            /// distinct type. An item of this type placed in lbo would make the cast in
            /// ListBoxSelectionChange return null.
            /// </summary>
            private string _languageName;
            public string LanguageName
            {
                get { return _languageName; }
                set { _languageName = value; }
            }


            /// <summary>
            /// The code string, such as "en" or "ko", is kept as given, with no validation or
            /// normalisation of case.
            /// </summary>
            private string _languageValue;
            public string LanguageValue
            {
                get { return _languageValue; }
                set { _languageValue = value; }
            }

        }




    }




}
