/*
 * Settings page for the app's language choice. The constructor fills the ListPicker lp with a
 * fixed list of display names and short codes. Picking an entry writes the code and the name to
 * IsolatedStorageSettings under languageValue and languageName, but a counter makes the first few
 * selection events after construction do nothing. Each time the page is shown, the stored
 * languageValue is mapped back to a native-script label and displayed in SettingsTextBlock. The
 * buttons go to MainPage.xaml, and the language button records this page under the From setting
 * before opening LanguageSelection.xaml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Newtonsoft.Json;
using System.IO.IsolatedStorage;

namespace Zentetec
{
    public partial class Settings : PhoneApplicationPage
    {

        /// <summary>
        /// Row shape with an integer count and two string fields; it is the element type of
        /// RootObject.nctable.
        /// </summary>
        public class LanguageData
        {
            public int dbcnt {get; set;}
            public string nc {get; set;}
            public string vnc {get; set;}
        }

        /// <summary>
        /// Container for an integer result, a list of LanguageData rows and a message string;
        /// Json.NET, imported here, matches JSON keys to property names like these
        /// case-insensitively by default.
        /// </summary>
        public class RootObject
        {
            public int result { get; set; }
            public List<LanguageData> nctable { get; set; }
            public string msg { get; set; }
        }

        LanguageData languageData = new LanguageData();
        List<LanguageData> languageDataList = new List<LanguageData>();

        /// <summary>
        /// Name/value pair with the same two property names that MainPage.Language is initialised
        /// with below.
        /// </summary>
        public class DataNeeded
        {
            public string LanguageName { get; set; }
            public string LanguageValue { get; set; }
        }

        bool LanguageSelected = false;

        /// <summary>
        /// Counts one for LanguagePopulateList plus one for each SelectionChanged event, and
        /// lp_SelectionChanged stores a choice only once the count passes 3. As an instance field
        /// it starts at 0 for every new page. Example: if no event fires during population, ctr is
        /// 1 after construction, so the first two selection changes raise it to 2 and 3 and are
        /// ignored, and the third makes it 4 and is saved.
        /// </summary>
        int ctr = 0;

         List<DataNeeded> dataNeededList = new List<DataNeeded>();
         /// <summary>
         /// Backing list for the picker; lp receives a copy of it, so changes made to it after
         /// LanguagePopulateList do not reach the control.
         /// </summary>
         List<MainPage.Language> languageList = new List<MainPage.Language>();

        /// <summary>
        /// InitializeComponent must run before LanguagePopulateList, because lp is a XAML-declared
        /// control that is only assigned inside InitializeComponent.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
            LanguagePopulateList();
        }

        /// <summary>
        /// Builds the languages shown in the picker, in display order, each pairing a label with
        /// the short code that is stored on selection. It is only called from the constructor;
        /// languageList is never cleared, so any further call would append every entry again.
        /// </summary>
        public void LanguagePopulateList()
        {

            // Each code added here has a matching case in OnNavigatedTo, which compares plain
            // strings, so the same spelling must be used in both places, for example ch for the
            // Simplified and zh for the Traditional Chinese entry. A code without a case there
            // would be shown as none.
            languageList.Add(new MainPage.Language() { LanguageName = "한국어", LanguageValue = "ko" });
            languageList.Add(new MainPage.Language() { LanguageName = "English", LanguageValue = "en" });            
            languageList.Add(new MainPage.Language() { LanguageName = "Chinese – Traditional (繁體)", LanguageValue = "zh" });
            languageList.Add(new MainPage.Language() { LanguageName = "Filipino", LanguageValue = "ph" });
            languageList.Add(new MainPage.Language() { LanguageName = "עברית", LanguageValue = "he" });
            languageList.Add(new MainPage.Language() { LanguageName = "ภาษาไทย", LanguageValue = "th" });
            languageList.Add(new MainPage.Language() { LanguageName = "Chinese – Simplified (簡體)", LanguageValue = "ch" });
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

            // Clearing ItemsSource first makes the picker drop its old items before binding;
            // ToList hands it a separate copy of languageList.
            lp.ItemsSource = null;
            lp.ItemsSource = languageList.ToList();

            // Counts this population step toward the selection gate in lp_SelectionChanged.
            ctr++;
        }          
        

        /// <summary>
        /// Navigate moves forward to MainPage.xaml, so this page is pushed onto the back stack
        /// instead of returning to an earlier MainPage entry.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Stores the picked language once the ctr gate is passed; earlier events only advance the
        /// counter. The code and the name are written as two separate settings, and each Save call
        /// flushes the settings to isolated storage, languageValue first.
        /// </summary>
        private void lp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ctr++;
           
            if (ctr > 3)
            {
                // Requires SelectedItem to be a MainPage.Language; the as-casts give null
                // otherwise, and the property reads below would then throw NullReferenceException.
                MainPage.Language language = (sender as ListPicker).SelectedItem as MainPage.Language;

               
                string languageValue = language.LanguageValue;
                string languageName = language.LanguageName;
                // languageValue is the key that OnNavigatedTo reads back to choose the label.
                IsolatedStorageSettings.ApplicationSettings["languageValue"] = languageValue.ToString();

                IsolatedStorageSettings.ApplicationSettings.Save();


                // languageName keeps the picker's display text; OnNavigatedTo does not read it.
                IsolatedStorageSettings.ApplicationSettings["languageName"] = languageName.ToString();

                IsolatedStorageSettings.ApplicationSettings.Save();

               ListPickerItem containerForSelectedListPickerItem = lp.ItemContainerGenerator.ContainerFromItem(language) as ListPickerItem;
                
            }
        }

        /// <summary>
        /// Runs on every arrival at the page, including back navigation, so the label reflects the
        /// latest stored code.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            String nameOfLanguage = "";

            // The indexer throws KeyNotFoundException if languageValue was never stored, so this
            // setting must be written before the page is first shown.
            string item_settings_language = IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString();


            // Chooses the label from the code alone. For most codes it equals the picker name, but
            // not for ch and zh: a stored ch shows 简体中文 while the picker lists Chinese –
            // Simplified (簡體).
            switch (item_settings_language)
            {
                case "af":
                    {
                        nameOfLanguage = "Afrikaans";
                        break;
                    }
                case "ar":
                    {
                        nameOfLanguage = "العربية";
                        break;
                    }
                case "bg":
                    {
                        nameOfLanguage = "Български";
                        break;
                    }
                case "ca":
                    {
                        nameOfLanguage = "catala";
                        break;
                    }
                case "ch":
                    {
                        nameOfLanguage = "简体中文";
                        break;
                    }
                case "cs":
                    {
                        nameOfLanguage = "čeština";
                        break;
                    }
                case "cy":
                    {
                        nameOfLanguage = "Cymraeg";
                        break;
                    }
                case "da":
                    {
                        nameOfLanguage = "Dansk";
                        break;
                    }
                case "de":
                    {
                        nameOfLanguage = "Deutsch";
                        break;
                    }
                case "el":
                    {
                        nameOfLanguage = "Ελληνικά";
                        break;
                    }

                case "en":
                    {
                        nameOfLanguage = "English";
                        break;
                    }
                case "es":
                    {
                        nameOfLanguage = "Español";
                        break;
                    }
                case "eu":
                    {
                        nameOfLanguage = "Euskara";
                        break;
                    }
                case "fi":
                    {
                        nameOfLanguage = "Suomi";
                        break;
                    }
                case "fr":
                    {
                        nameOfLanguage = "Français";
                        break;
                    }
                case "he":
                    {
                        nameOfLanguage = "עברית";
                        break;
                    }
                case "hi":
                    {
                        nameOfLanguage = "Hindi";
                        break;
                    }
                case "hr":
                    {
                        nameOfLanguage = "Hrvatski";
                        break;
                    }
                case "hu":
                    {
                        nameOfLanguage = "magyar";
                        break;
                    }
                case "id":
                    {
                        nameOfLanguage = "Bahasa Indonesia";
                        break;
                    }
                case "it":
                    {
                        nameOfLanguage = "Italiano";
                        break;
                    }
                case "ja":
                    {
                        nameOfLanguage = "日本語";
                        break;
                    }
                case "kh":
                    {
                        nameOfLanguage = "Khmer";
                        break;
                    }
                case "ko":
                    {
                        nameOfLanguage = "한국어";
                        break;
                    }
                case "lt":
                    {
                        nameOfLanguage = "Lietuvių";
                        break;
                    }
                case "ml":
                    {
                        nameOfLanguage = "Malayalam";
                        break;
                    }
                case "ms":
                    {
                        nameOfLanguage = "Bahasa Melayu";
                        break;
                    }
                case "nb":
                    {
                        nameOfLanguage = "Norsk (Bokmål)";
                        break;
                    }
                case "nl":
                    {
                        nameOfLanguage = "Nederlands";
                        break;
                    }
                case "pa":
                    {
                        nameOfLanguage = "Punjabi";
                        break;
                    }
                case "ph":
                    {
                        nameOfLanguage = "Filipino";
                        break;
                    }
                case "pl":
                    {
                        nameOfLanguage = "Polski";
                        break;
                    }
                case "pt":
                    {
                        nameOfLanguage = "Português";
                        break;
                    }
                case "ro":
                    {
                        nameOfLanguage = "Română";
                        break;
                    }
                case "rs":
                    {
                        nameOfLanguage = "Српски";
                        break;
                    }
                case "ru":
                    {
                        nameOfLanguage = "Русский";
                        break;
                    }
                case "sk":
                    {
                        nameOfLanguage = "Slovenčina";
                        break;
                    }
                case "sv":
                    {
                        nameOfLanguage = "Svenska";
                        break;
                    }
                case "ta":
                    {
                        nameOfLanguage = "Tamil";
                        break;
                    }
                case "te":
                    {
                        nameOfLanguage = "Telugu";
                        break;
                    }
                case "th":
                    {
                        nameOfLanguage = "ภาษาไทย";
                        break;
                    }
                case "tr":
                    {
                        nameOfLanguage = "Türkçe";
                        break;
                    }
                case "uk":
                    {
                        nameOfLanguage = "українець";
                        break;
                    }
                case "vn":
                    {
                        nameOfLanguage = "tieng viet";
                        break;
                    }
                case "zh":
                    {
                        nameOfLanguage = "繁體中文";
                        break;
                    }
                // Any stored code without a case here shows the literal text none.
                default:
                    {
                        nameOfLanguage = "none";
                        break;
                    }

            }

            SettingsTextBlock.Text = nameOfLanguage;
      }

        /// <summary>
        /// Same destination as Ok_Click.
        /// </summary>
        private void TalkButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));

        }

       



        private void SettingsTextBlock_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {

        }

        /// <summary>
        /// Writes Settings.xaml under the From setting and saves it before navigating, so the value
        /// is already in isolated storage when LanguageSelection.xaml loads.
        /// </summary>
        private void LanguageClick(object sender, RoutedEventArgs e)
        {
            IsolatedStorageSettings.ApplicationSettings["From"] = "Settings.xaml";
            IsolatedStorageSettings.ApplicationSettings.Save();

            NavigationService.Navigate(new Uri("/LanguageSelection.xaml", UriKind.Relative));

        }
    }
}
