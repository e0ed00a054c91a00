/*
 * Runs a language settings page that lets the user choose a language from a ListPicker or from
 * buttons and shows that language's native name in SettingsTextBlock. A choice made in the picker
 * is saved in IsolatedStorageSettings under "languageValue" (the short code) and "languageName"
 * (the picker label). A button only changes the displayed text. The text in SettingsTextBlock also
 * acts as the page's selection flag: Ok_Click reads it to decide whether to continue to MainPage.
 * A counter, ctr, is shared between filling the list and the selection handler, and it decides
 * when picker changes start being saved.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Newtonsoft.Json;
using Microsoft.Phone.Shell;
using System.Windows.Documents;

namespace Zentetec
{
    public partial class Language : PhoneApplicationPage
    {
        LanguageData languageData = new LanguageData();
        List<LanguageData> languageDataList = new List<LanguageData>();
        List<DataNeeded> dataNeededList = new List<DataNeeded>();
        bool LanguageSelected = false;
        /// <summary>
        /// Shape of a JSON response: an int result code, a list of LanguageData rows under nctable,
        /// and a msg string, with property names matching the JSON keys as written.
        /// </summary>
        public class RootObject
        {
            public int result { get; set; }
            public List<LanguageData> nctable { get; set; }
            public string msg { get; set; }
        }
        /// <summary>
        /// Row type holding an int dbcnt and two strings, nc and vnc. It is the element type of
        /// RootObject.nctable and of languageDataList.
        /// </summary>
        public class LanguageData
        {
            public int dbcnt { get; set; }
            public string nc { get; set; }
            public string vnc { get; set; }
        }
        /// <summary>
        /// Pairs a display name with a short code, the same two property names the picker items of
        /// type MainPage.Language carry.
        /// </summary>
        public class DataNeeded
        {
            public string LanguageName { get; set; }
            public string LanguageValue { get; set; }
        }

        /// <summary>
        /// Field initializers, including languageList and ctr, run before this body, so the list
        /// exists and ctr is 0 when LanguagePopulateList is called.
        /// </summary>
        public Language()
        {
            InitializeComponent();
            // "None Selected" is set only when no code is stored yet. Ok_Click compares against
            // this exact string, so changing either one without the other changes whether Ok
            // proceeds.
            if (!IsolatedStorageSettings.ApplicationSettings.Contains("languageValue"))
            {
                SettingsTextBlock.Text = "None Selected";
            }
            // Filling the list here raises ctr from 0 to 1, which counts toward the threshold in
            // lp_SelectionChanged.
            LanguagePopulateList();
        }

        //  This function shows the name of the stored language in the settings text block
        private void SetLanguageText()
        {
            // When no code is stored, the text block is left as it is, for example "None Selected"
            // from the constructor.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("languageValue"))
            {
                // Maps the stored short code to the name shown to the user. For example, a stored
                // "de" gives "Deutsch". Some labels differ from the picker's: "ch" shows "简体中文",
                // while the picker lists "Chinese – Simplified (簡體)". An unknown code falls to the
                // default case and shows "none", which Ok_Click still counts as a selection
                // because it is not "None Selected".
                switch (IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString())
                {
                    case "af":
                        SettingsTextBlock.Text = "Afrikaans";
                        break;
                    case "ar":
                        SettingsTextBlock.Text = "العربية";
                        break;
                    case "bg":
                        SettingsTextBlock.Text = "Български";
                        break;
                    case "ca":
                        SettingsTextBlock.Text = "catala";
                        break;
                    case "ch":
                        SettingsTextBlock.Text = "简体中文";
                        break;
                    case "cs":
                        SettingsTextBlock.Text = "čeština";
                        break;
                    case "cy":
                        SettingsTextBlock.Text = "Cymraeg";
                        break;
                    case "da":
                        SettingsTextBlock.Text = "Dansk";
                        break;
                    case "de":
                        SettingsTextBlock.Text = "Deutsch";
                        break;
                    case "el":
                        SettingsTextBlock.Text = "Ελληνικά";
                        break;
                    case "en":
                        SettingsTextBlock.Text = "English";
                        break;
                    case "es":
                        SettingsTextBlock.Text = "Español";
                        break;
                    case "eu":
                        SettingsTextBlock.Text = "Euskara";
                        break;
                    case "fi":
                        SettingsTextBlock.Text = "Suomi";
                        break;
                    case "fr":
                        SettingsTextBlock.Text = "Français";
                        break;
                    case "he":
                        SettingsTextBlock.Text = "עברית";
                        break;
                    case "hi":
                        SettingsTextBlock.Text = "Hindi";
                        break;
                    case "hr":
                        SettingsTextBlock.Text = "Hrvatski";
                        break;
                    case "hu":
                        SettingsTextBlock.Text = "magyar";
                        break;
                    case "id":
                        SettingsTextBlock.Text = "Bahasa Indonesia";
                        break;
                    case "it":
                        SettingsTextBlock.Text = "Italiano";
                        break;
                    case "ja":
                        SettingsTextBlock.Text = "日本語";
                        break;
                    case "kh":
                        SettingsTextBlock.Text = "Khmer";
                        break;
                    case "ko":
                        SettingsTextBlock.Text = "한국어";
                        break;
                    case "lt":
                        SettingsTextBlock.Text = "Lietuvių";
                        break;
                    case "ml":
                        SettingsTextBlock.Text = "Malayalam";
                        break;
                    case "ms":
                        SettingsTextBlock.Text = "Bahasa Melayu";
                        break;
                    case "nb":
                        SettingsTextBlock.Text = "Norsk (Bokmål)";
                        break;
                    case "nl":
                        SettingsTextBlock.Text = "Nederlands";
                        break;
                    case "pa":
                        SettingsTextBlock.Text = "Punjabi";
                        break;
                    case "ph":
                        SettingsTextBlock.Text = "Filipino";
                        break;
                    case "pl":
                        SettingsTextBlock.Text = "Polski";
                        break;
                    case "pt":
                        SettingsTextBlock.Text = "Português";
                        break;
                    case "ro":
                        SettingsTextBlock.Text = "Română";
                        break;
                    case "rs":
                        SettingsTextBlock.Text = "Српски";
                        break;
                    case "ru":
                        SettingsTextBlock.Text = "Русский";
                        break;
                    case "sk":
                        SettingsTextBlock.Text = "Slovenčina";
                        break;
                    case "sv":
                        SettingsTextBlock.Text = "Svenska";
                        break;
                    case "ta":
                        SettingsTextBlock.Text = "Tamil";
                        break;
                    case "te":
                        SettingsTextBlock.Text = "Telugu";
                        break;
                    case "th":
                        SettingsTextBlock.Text = "ภาษาไทย";
                        break;
                    case "tr":
                        SettingsTextBlock.Text = "Türkçe";
                        break;
                    case "uk":
                        SettingsTextBlock.Text = "українець";
                        break;
                    case "vn":
                        SettingsTextBlock.Text = "tieng viet";
                        break;
                    case "zh":
                        SettingsTextBlock.Text = "繁體中文";
                        break;
                    default:
                        SettingsTextBlock.Text = "none";
                        break;
                }
            }
        }

        /// <summary>
        /// The text is refreshed when leaving the page as well as when arriving, so it always
        /// matches whatever code is stored at that moment.
        /// </summary>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            SetLanguageText();
        }

        /// <summary>
        /// On arrival, the stored code overrides the constructor's "None Selected" text, so a user
        /// who already chose a language sees that language's name.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SetLanguageText();
        }

        /// <summary>
        /// Adds 45 entries, each a display name plus a short code, in a fixed order that is not
        /// alphabetical. Every code added here has a matching case in the switches of this class,
        /// so choosing one never shows "none". The list is not cleared first, so a second call
        /// would append a second copy of each entry.
        /// </summary>
        public void LanguagePopulateList()
        {
            #region PopulateList
            languageList.Add(new MainPage.Language { LanguageName = "한국어", LanguageValue = "ko" });
            languageList.Add(new MainPage.Language { LanguageName = "English", LanguageValue = "en" });
            languageList.Add(new MainPage.Language { LanguageName = "Chinese – Traditional (繁體)", LanguageValue = "zh" });
            languageList.Add(new MainPage.Language { LanguageName = "Filipino", LanguageValue = "ph" });
            languageList.Add(new MainPage.Language { LanguageName = "עברית", LanguageValue = "he" });
            languageList.Add(new MainPage.Language { LanguageName = "ภาษาไทย", LanguageValue = "th" });
            languageList.Add(new MainPage.Language { LanguageName = "Chinese – Simplified (簡體)", LanguageValue = "ch" });
            languageList.Add(new MainPage.Language { LanguageName = "日本語", LanguageValue = "ja" });
            languageList.Add(new MainPage.Language { LanguageName = "Bahasa Indonesia", LanguageValue = "id" });
            languageList.Add(new MainPage.Language { LanguageName = "tieng viet", LanguageValue = "vn" });
            languageList.Add(new MainPage.Language { LanguageName = "العربية", LanguageValue = "ar" });
            languageList.Add(new MainPage.Language { LanguageName = "Deutsch", LanguageValue = "de" });
            languageList.Add(new MainPage.Language { LanguageName = "Bahasa Melayu", LanguageValue = "ms" });
            languageList.Add(new MainPage.Language { LanguageName = "Русский", LanguageValue = "ru" });
            languageList.Add(new MainPage.Language { LanguageName = "Português", LanguageValue = "pt" });
            languageList.Add(new MainPage.Language { LanguageName = "Español", LanguageValue = "es" });
            languageList.Add(new MainPage.Language { LanguageName = "Svenska", LanguageValue = "sv" });
            languageList.Add(new MainPage.Language { LanguageName = "Français", LanguageValue = "fr" });
            languageList.Add(new MainPage.Language { LanguageName = "Dansk", LanguageValue = "da" });
            languageList.Add(new MainPage.Language { LanguageName = "Norsk (Bokmål)", LanguageValue = "nb" });
            languageList.Add(new MainPage.Language { LanguageName = "Italiano", LanguageValue = "it" });
            languageList.Add(new MainPage.Language { LanguageName = "Nederlands", LanguageValue = "nl" });
            languageList.Add(new MainPage.Language { LanguageName = "Türkçe", LanguageValue = "tr" });
            languageList.Add(new MainPage.Language { LanguageName = "Malayalam", LanguageValue = "ml" });
            languageList.Add(new MainPage.Language { LanguageName = "Polski", LanguageValue = "pl" });
            languageList.Add(new MainPage.Language { LanguageName = "Hindi", LanguageValue = "hi" });
            languageList.Add(new MainPage.Language { LanguageName = "Ελληνικά", LanguageValue = "el" });
            languageList.Add(new MainPage.Language { LanguageName = "Română", LanguageValue = "ro" });
            languageList.Add(new MainPage.Language { LanguageName = "Suomi", LanguageValue = "fi" });
            languageList.Add(new MainPage.Language { LanguageName = "Hrvatski", LanguageValue = "hr" });
            languageList.Add(new MainPage.Language { LanguageName = "Tamil", LanguageValue = "ta" });
            languageList.Add(new MainPage.Language { LanguageName = "magyar", LanguageValue = "hu" });
            languageList.Add(new MainPage.Language { LanguageName = "Khmer", LanguageValue = "kh" });
            languageList.Add(new MainPage.Language { LanguageName = "Български", LanguageValue = "bg" });
            languageList.Add(new MainPage.Language { LanguageName = "Punjabi", LanguageValue = "pa" });
            languageList.Add(new MainPage.Language { LanguageName = "українець", LanguageValue = "uk" });
            languageList.Add(new MainPage.Language { LanguageName = "catala", LanguageValue = "ca" });
            languageList.Add(new MainPage.Language { LanguageName = "Српски", LanguageValue = "rs" });
            languageList.Add(new MainPage.Language { LanguageName = "Slovenčina", LanguageValue = "sk" });
            languageList.Add(new MainPage.Language { LanguageName = "Lietuvių", LanguageValue = "lt" });
            languageList.Add(new MainPage.Language { LanguageName = "Afrikaans", LanguageValue = "af" });
            languageList.Add(new MainPage.Language { LanguageName = "čeština", LanguageValue = "cs" });
            languageList.Add(new MainPage.Language { LanguageName = "Telugu", LanguageValue = "te" });
            languageList.Add(new MainPage.Language { LanguageName = "Euskara", LanguageValue = "eu" });
            languageList.Add(new MainPage.Language { LanguageName = "Cymraeg", LanguageValue = "cy" });
            #endregion
            // Clearing ItemsSource before assigning makes the picker drop any earlier items before
            // it takes the new ones.
            lp.ItemsSource = null;
            // ToList hands the picker a new list holding the current entries, so entries added to
            // languageList afterwards would not appear until ItemsSource is set again.
            lp.ItemsSource = languageList.ToList();
            // This increment counts the list fill as one step, so only two more SelectionChanged
            // calls are ignored before selections start being saved.
            ctr++;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            //  If the language is selected already, go to MainPage
            if (SettingsTextBlock.Text != "None Selected")
            {
                //  This is to make sure that this page is run once
                if (!IsolatedStorageSettings.ApplicationSettings.Contains("TermsApproved"))
                {
                    // The value is written only when the key is absent, so later presses of Ok
                    // leave it unchanged. Save writes it to storage right away.
                    IsolatedStorageSettings.ApplicationSettings["TermsApproved"] = "approved";
                    IsolatedStorageSettings.ApplicationSettings.Save();
                }

                // Only reached when the text shows a language, whether that text came from stored
                // settings, the picker, or a LanguageCheck button.
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            }
            else
            {
                // Shown whenever the text is still exactly "None Selected", and the page stays
                // where it is.
                MessageBox.Show("Please Select a Language.");
            }
        }

        //  This function is part of the language List Picker
        int ctr = 0;
        /// <summary>
        /// Backing list for the picker, filled by LanguagePopulateList and copied into
        /// lp.ItemsSource. The selection handler expects each item to be a MainPage.Language.
        /// </summary>
        List<MainPage.Language> languageList = new List<MainPage.Language>();
        /// <summary>
        /// The counter ctr gates saving. It starts at 1 after the list is filled; the first two
        /// calls here raise it to 2 and 3 and do nothing else. The third call makes it 4, which is
        /// greater than 3, so that selection and every later one is stored. Each call raises ctr
        /// whether or not anything is saved.
        /// </summary>
        private void lp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ctr++;
            if (ctr > 3)
            {
                ListPicker lPicker = sender as ListPicker;
                // Items come from languageList, so SelectedItem is expected to be a
                // MainPage.Language carrying both a code and a label.
                MainPage.Language selectedItem = lPicker.SelectedItem as MainPage.Language;

                var languageSelected = selectedItem.LanguageValue;
                var languageNameSelected = selectedItem.LanguageName;

                // The code and the label are stored under separate keys, each followed by its own
                // Save, so the code is already persisted before the label is written.
                IsolatedStorageSettings.ApplicationSettings["languageValue"] = languageSelected.ToString();
                IsolatedStorageSettings.ApplicationSettings.Save();

                // The label stored here is the picker's text, for example "Chinese – Traditional
                // (繁體)" for "zh", not the shorter name the switch below shows.
                IsolatedStorageSettings.ApplicationSettings["languageName"] = languageNameSelected.ToString();
                IsolatedStorageSettings.ApplicationSettings.Save();

                var selectedContainer = lp.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListPickerItem;

                // Reads back the code that was just saved rather than using the local variable, so
                // the text shows exactly what storage now holds. Picking "fr", for example, stores
                // "fr" and shows "Français".
                switch (IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString())
                {
                    case "af":
                        SettingsTextBlock.Text = "Afrikaans";
                        break;
                    case "ar":
                        SettingsTextBlock.Text = "العربية";
                        break;
                    case "bg":
                        SettingsTextBlock.Text = "Български";
                        break;
                    case "ca":
                        SettingsTextBlock.Text = "catala";
                        break;
                    case "ch":
                        SettingsTextBlock.Text = "简体中文";
                        break;
                    case "cs":
                        SettingsTextBlock.Text = "čeština";
                        break;
                    case "cy":
                        SettingsTextBlock.Text = "Cymraeg";
                        break;
                    case "da":
                        SettingsTextBlock.Text = "Dansk";
                        break;
                    case "de":
                        SettingsTextBlock.Text = "Deutsch";
                        break;
                    case "el":
                        SettingsTextBlock.Text = "Ελληνικά";
                        break;
                    case "en":
                        SettingsTextBlock.Text = "English";
                        break;
                    case "es":
                        SettingsTextBlock.Text = "Español";
                        break;
                    case "eu":
                        SettingsTextBlock.Text = "Euskara";
                        break;
                    case "fi":
                        SettingsTextBlock.Text = "Suomi";
                        break;
                    case "fr":
                        SettingsTextBlock.Text = "Français";
                        break;
                    case "he":
                        SettingsTextBlock.Text = "עברית";
                        break;
                    case "hi":
                        SettingsTextBlock.Text = "Hindi";
                        break;
                    case "hr":
                        SettingsTextBlock.Text = "Hrvatski";
                        break;
                    case "hu":
                        SettingsTextBlock.Text = "magyar";
                        break;
                    case "id":
                        SettingsTextBlock.Text = "Bahasa Indonesia";
                        break;
                    case "it":
                        SettingsTextBlock.Text = "Italiano";
                        break;
                    case "ja":
                        SettingsTextBlock.Text = "日本語";
                        break;
                    case "kh":
                        SettingsTextBlock.Text = "Khmer";
                        break;
                    case "ko":
                        SettingsTextBlock.Text = "한국어";
                        break;
                    case "lt":
                        SettingsTextBlock.Text = "Lietuvių";
                        break;
                    case "ml":
                        SettingsTextBlock.Text = "Malayalam";
                        break;
                    case "ms":
                        SettingsTextBlock.Text = "Bahasa Melayu";
                        break;
                    case "nb":
                        SettingsTextBlock.Text = "Norsk (Bokmål)";
                        break;
                    case "nl":
                        SettingsTextBlock.Text = "Nederlands";
                        break;
                    case "pa":
                        SettingsTextBlock.Text = "Punjabi";
                        break;
                    case "ph":
                        SettingsTextBlock.Text = "Filipino";
                        break;
                    case "pl":
                        SettingsTextBlock.Text = "Polski";
                        break;
                    case "pt":
                        SettingsTextBlock.Text = "Português";
                        break;
                    case "ro":
                        SettingsTextBlock.Text = "Română";
                        break;
                    case "rs":
                        SettingsTextBlock.Text = "Српски";
                        break;
                    case "ru":
                        SettingsTextBlock.Text = "Русский";
                        break;
                    case "sk":
                        SettingsTextBlock.Text = "Slovenčina";
                        break;
                    case "sv":
                        SettingsTextBlock.Text = "Svenska";
                        break;
                    case "ta":
                        SettingsTextBlock.Text = "Tamil";
                        break;
                    case "te":
                        SettingsTextBlock.Text = "Telugu";
                        break;
                    case "th":
                        SettingsTextBlock.Text = "ภาษาไทย";
                        break;
                    case "tr":
                        SettingsTextBlock.Text = "Türkçe";
                        break;
                    case "uk":
                        SettingsTextBlock.Text = "українець";
                        break;
                    case "vn":
                        SettingsTextBlock.Text = "tieng viet";
                        break;
                    case "zh":
                        SettingsTextBlock.Text = "繁體中文";
                        break;
                    default:
                        SettingsTextBlock.Text = "none";
                        break;
                }
            }
        }

        #region LanguageCheck Buttons
        /// <summary>
        /// Uses the Name of the element that raised the event as the short code, so a button named
        /// "ja" shows "日本語". Only SettingsTextBlock changes; nothing is written to settings. After
        /// such a press, Ok_Click proceeds while "languageValue" keeps its earlier value or stays
        /// absent.
        /// </summary>
        private void LanguageCheck(object sender, RoutedEventArgs e)
        {
            string lang = (sender as FrameworkElement).Name;

            // Same code-to-name table as SetLanguageText. A Name that matches no case shows
            // "none", which Ok_Click treats as a selection.
            switch (lang)
            {
                case "af":
                    SettingsTextBlock.Text = "Afrikaans";
                    break;
                case "ar":
                    SettingsTextBlock.Text = "العربية";
                    break;
                case "bg":
                    SettingsTextBlock.Text = "Български";
                    break;
                case "ca":
                    SettingsTextBlock.Text = "catala";
                    break;
                case "ch":
                    SettingsTextBlock.Text = "简体中文";
                    break;
                case "cs":
                    SettingsTextBlock.Text = "čeština";
                    break;
                case "cy":
                    SettingsTextBlock.Text = "Cymraeg";
                    break;
                case "da":
                    SettingsTextBlock.Text = "Dansk";
                    break;
                case "de":
                    SettingsTextBlock.Text = "Deutsch";
                    break;
                case "el":
                    SettingsTextBlock.Text = "Ελληνικά";
                    break;
                case "en":
                    SettingsTextBlock.Text = "English";
                    break;
                case "es":
                    SettingsTextBlock.Text = "Español";
                    break;
                case "eu":
                    SettingsTextBlock.Text = "Euskara";
                    break;
                case "fi":
                    SettingsTextBlock.Text = "Suomi";
                    break;
                case "fr":
                    SettingsTextBlock.Text = "Français";
                    break;
                case "he":
                    SettingsTextBlock.Text = "עברית";
                    break;
                case "hi":
                    SettingsTextBlock.Text = "Hindi";
                    break;
                case "hr":
                    SettingsTextBlock.Text = "Hrvatski";
                    break;
                case "hu":
                    SettingsTextBlock.Text = "magyar";
                    break;
                case "id":
                    SettingsTextBlock.Text = "Bahasa Indonesia";
                    break;
                case "it":
                    SettingsTextBlock.Text = "Italiano";
                    break;
                case "ja":
                    SettingsTextBlock.Text = "日本語";
                    break;
                case "kh":
                    SettingsTextBlock.Text = "Khmer";
                    break;
                case "ko":
                    SettingsTextBlock.Text = "한국어";
                    break;
                case "lt":
                    SettingsTextBlock.Text = "Lietuvių";
                    break;
                case "ml":
                    SettingsTextBlock.Text = "Malayalam";
                    break;
                case "ms":
                    SettingsTextBlock.Text = "Bahasa Melayu";
                    break;
                case "nb":
                    SettingsTextBlock.Text = "Norsk (Bokmål)";
                    break;
                case "nl":
                    SettingsTextBlock.Text = "Nederlands";
                    break;
                case "pa":
                    SettingsTextBlock.Text = "Punjabi";
                    break;
                case "ph":
                    SettingsTextBlock.Text = "Filipino";
                    break;
                case "pl":
                    SettingsTextBlock.Text = "Polski";
                    break;
                case "pt":
                    SettingsTextBlock.Text = "Português";
                    break;
                case "ro":
                    SettingsTextBlock.Text = "Română";
                    break;
                case "rs":
                    SettingsTextBlock.Text = "Српски";
                    break;
                case "ru":
                    SettingsTextBlock.Text = "Русский";
                    break;
                case "sk":
                    SettingsTextBlock.Text = "Slovenčina";
                    break;
                case "sv":
                    SettingsTextBlock.Text = "Svenska";
                    break;
                case "ta":
                    SettingsTextBlock.Text = "Tamil";
                    break;
                case "te":
                    SettingsTextBlock.Text = "Telugu";
                    break;
                case "th":
                    SettingsTextBlock.Text = "ภาษาไทย";
                    break;
                case "tr":
                    SettingsTextBlock.Text = "Türkçe";
                    break;
                case "uk":
                    SettingsTextBlock.Text = "українець";
                    break;
                case "vn":
                    SettingsTextBlock.Text = "tieng viet";
                    break;
                case "zh":
                    SettingsTextBlock.Text = "繁體中文";
                    break;
                default:
                    SettingsTextBlock.Text = "none";
                    break;
            }
        }
        #endregion

        #region Language Button

        /// <summary>
        /// Records "Language.xaml" under "From" and saves it before navigating, so the value is
        /// already in storage when LanguageSelection.xaml loads.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IsolatedStorageSettings.ApplicationSettings["From"] = "Language.xaml";
            IsolatedStorageSettings.ApplicationSettings.Save();

            NavigationService.Navigate(new Uri("/LanguageSelection.xaml", UriKind.RelativeOrAbsolute));
        }
        #endregion

        /// <summary>
        /// Empty handler, so a failed image load changes nothing on the page and does not affect
        /// the selection state.
        /// </summary>
        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }
    }
}
