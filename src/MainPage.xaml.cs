/*
 * Runs a chat page that sends the user's text with a stored language code to a web service and
 * appends each exchange to dataNeededList, the in-memory conversation that the list box lbo shows
 * as a fresh copy. The language code lives in isolated storage under "languageValue". It is
 * written on first run by populateLanguage and later by the picker, and it is read by HiLanguage
 * and DownloadJson. Send_Click picks avatars and calls DownloadJson, whose completion handler
 * DownloadedJson adds the lines. The chat is saved under "ZenteTecChat" and restored by the
 * constructor according to "SaveConvo".
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using Newtonsoft.Json;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using Microsoft.Phone.Controls;
using Microsoft.Advertising.Mobile.UI;
using System.Windows.Navigation;
using System.Windows.Controls;
using System.Net;

namespace Zentetec
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Shown in a message box for failed or cancelled requests and for service results 400, 401
        /// and 500.
        /// </summary>
        private string ZentetecErrorMessage = "Oops. Something is wrong.Please try again later. :)";
        /// <summary>
        /// Counts picker selection changes in lp_SelectionChanged; only changes after the third are
        /// stored.
        /// </summary>
        private int ctr = 0;
        ZentetecData zentetec = new ZentetecData();

        List<ZentetecData> zentetecList = new List<ZentetecData>();
        /// <summary>
        /// The live conversation. The list box only ever gets copies made with ToList, and the
        /// value saved under "ZenteTecChat" is such a copy too.
        /// </summary>
        List<DataNeeded> dataNeededList = new List<DataNeeded>();
        List<Language> languageList = new List<Language>();
        private PhoneApplicationService appService = PhoneApplicationService.Current;
        private string languageString;
        /// <summary>
        /// Avatar image paths chosen anew in Send_Click and read later by DownloadedJson, so
        /// sending again before a reply arrives changes the icons that reply uses.
        /// </summary>
        private string randomizedChar;
        private string randomizedUser;

        public MainPage()
        {
            InitializeComponent();
            // Called before the greeting is built, so on the very first run HiLanguage finds the
            // "en" that it stores.
            populateLanguage();

            // With "SaveConvo" at "0", a saved chat is restored if one exists; otherwise a fresh
            // conversation starts with just the greeting.
            if (IsolatedStorageSettings.ApplicationSettings["SaveConvo"].ToString() == "0")
            {
      
                    if (IsolatedStorageSettings.ApplicationSettings.Contains("ZenteTecChat"))
                    {
                        dataNeededList = IsolatedStorageSettings.ApplicationSettings["ZenteTecChat"] as List<DataNeeded>;
                        lbo.ItemsSource = dataNeededList.ToList();
                        setChatToBottom();
                    }
                    else
                    {
                        DoLanguageFromTo();
                    }                              
           }
            // "1" is set just before going to Settings, and "ZenteTecChat" is written next to it,
            // so here the saved chat is restored without checking the key. Nothing shown sets
            // "SaveConvo" back to "0".
            if (IsolatedStorageSettings.ApplicationSettings["SaveConvo"].ToString() == "1")
            {
                dataNeededList = IsolatedStorageSettings.ApplicationSettings["ZenteTecChat"] as List<DataNeeded>;
                lbo.ItemsSource = dataNeededList.ToList();
                setChatToBottom();
            }  
                // Reads the device's unique ID as bytes and converts it to Base64 text.
                byte[] byteArray = (byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId");
                string MyDeviceID = Convert.ToBase64String(byteArray);
                // Scrolls to the last item once more, after whichever branch above filled the
                // list.
                setChatToBottom();
                // Hooking BackKeyPress routes the hardware back button through the quit prompt in
                // MainPage_BackKeyPress.
                BackKeyPress += new EventHandler<CancelEventArgs>(MainPage_BackKeyPress);
        }

        public void MainPage_BackKeyPress(object o, CancelEventArgs e)
        {
            // Cancelling first keeps the page open whatever the user answers; only OK goes on to
            // Exit.
            e.Cancel = true;
            MessageBoxResult result = System.Windows.MessageBox.Show("\n\n\nDo you want to quit the application?\n\n\n\n", "Quit Zentetec", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                Exit();
            }
        }

        private void Exit()
        {     
           // Empties the back stack, so the uncancelled back press below ends the app.
           while (NavigationService.BackStack.Any())
            {
                NavigationService.RemoveBackEntry();
                NavigationService.BackStack.GetEnumerator().MoveNext();
            }
            OnBackKeyPress(new System.ComponentModel.CancelEventArgs());
        }
        public void setChatToBottom()
        {
            // BeginInvoke defers the scroll until the dispatcher has finished the current work, so
            // items from a just-assigned ItemsSource are in lbo.Items when Last() is taken.
            Dispatcher.BeginInvoke(() => lbo.ScrollIntoView(lbo.Items.Last()));                           
            lbo.UpdateLayout();
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {       
            base.OnNavigatedTo(e);
            // Returning to the page, for example from Settings, scrolls the chat to its newest
            // line.
            setChatToBottom();                          
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {          
            base.OnNavigatedFrom(e);
            setChatToBottom();                                  
        }

        private void DoLanguageFromTo()
        {
            // Resets the chat to one left-aligned greeting line from HiLanguage, with a randomly
            // chosen bot icon and the user icon hidden.
            dataNeededList.Clear();
            // List<T> raises no change notifications, so lbo only shows new content when
            // ItemsSource is replaced; nulling it first drops the old items before the new copy is
            // assigned.
            lbo.ItemsSource = null;                               

                randomizedChar = RandomZentetecCharacter();

                dataNeededList.Add(new DataNeeded { message = HiLanguage(), color = "Transparent", textAlign = "Left", huCharVisibility = "Collapsed", simCharVisibility = "Visible", simChar = randomizedChar });
                lbo.ItemsSource = dataNeededList.ToList(); 
        }
        public string HiLanguage()
        {
            // Maps the stored "languageValue" code to a greeting word; for example, "fr" gives
            // "Bonjour". Without the key the method returns the text "en" itself, and a code
            // missing from the switch, such as "xx", comes back unchanged.
            string message = "en";

            if (IsolatedStorageSettings.ApplicationSettings.Contains("languageValue"))
            {
                message = IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString(); 

                switch (message)
                {
                    case "af":
                        message = "Hallo";
                        break;
                    case "ar":
                        message = "مرحبًا";
                        break;
                    case "bg":
                        message = "здравей";
                        break;
                    case "ca":
                        message = "Bon dia";
                        break;
                    case "ch":
                        message = "nǐ hǎo";
                        break;
                    case "cs":
                        message = "Ahoj\u00A0";
                        break;
                    case "cy":
                        message = "Shwmael";
                        break;
                    case "da":
                        message = "Hej";
                        break;
                    case "de":
                        message = "Guten Tag.";
                        break;
                    case "el":
                        message = "Γεια σας";
                        break;
                    case "en":
                        message = "hello";
                        break;
                    case "es":
                        message = "¡Hola!";
                        break;
                    case "eu":
                        message = "Kaixo";
                        break;
                    case "fi":
                        message = "Moi!";
                        break;
                    case "fr":
                        message = "Bonjour";
                        break;
                    case "he":
                        message = "שלום";
                        break;
                    case "hi":
                        message = " नमस्ते";
                        break;
                    case "hr":
                        message = "Bok";
                        break;
                    case "hu":
                        message = "Szervusz";
                        break;
                    case "id":
                        message = "Apa kabar?";
                        break;
                    case "it":
                        message = "Ciao!";
                        break;
                    case "ja":
                        message = "こんにちは";
                        break;
                    case "kh":
                        message = "Hello";
                        break;
                    case "ko":
                        message = "안녕?";
                        break;
                    case "lt":
                        message = "Labas";
                        break;
                    case "ml":
                        message = "നമസ്കാരം";
                        break;
                    case "ms":
                        message = "Apa khabar";
                        break;
                    case "nb":
                        message = "God dag!";
                        break;
                    case "nl":
                        message = "Dag";
                        break;
                    case "pa":
                        message = "Sat Sri Akal";
                        break;
                    case "ph":
                        message = "Kumusta";
                        break;
                    case "pl":
                        message = "Cześć.";
                        break;
                    case "pt":
                        message = "ola";
                        break;
                    case "ro":
                        message = "Salut";
                        break;
                    case "rs":
                        message = "Здраво";
                        break;
                    case "ru":
                        message = "Привет";
                        break;
                    case "sk":
                        message = "Živijo";
                        break;
                    case "sv":
                        message = "Hej";
                        break;
                    case "ta":
                        message = "Vanakkam";
                        break;
                    case "te":
                        message = "నమస్కారం";
                        break;
                    case "th":
                        message = "สวัสดี";
                        break;
                    case "tr":
                        message = "Merhaba";
                        break;
                    case "uk":
                        message = "Доброго здоров'я";
                        break;
                    case "vn":
                        message = "Chào";
                        break;
                    case "zh":
                        message = "你好";
                        break;
                }
            }

            return message;
        }

        private void ScrollConversationToEnd()
        {
        }     
        public void populateLanguage()
        {         
            // On first run this stores "en" and saves it at once. In that case languageString is
            // not set here, but DownloadJson reads the setting again before each request.
            if (!IsolatedStorageSettings.ApplicationSettings.Contains("languageValue"))
            {
                IsolatedStorageSettings.ApplicationSettings["languageValue"] = "en";
                IsolatedStorageSettings.ApplicationSettings.Save();
            }
            else
            {
                languageString = IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString();
            }     
        }

        public void DownloadJson(string message)
        {
            // Builds the request URI from the stored language code, a fixed ft value and the
            // escaped text; for "how are you", the text parameter becomes "how%20are%20you".
            languageString = IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString();
            ApiHelper api = new ApiHelper();

            var url = api.ApiUrl(languageString, message);
            var uri = string.Format("http://api.aicr.zentetec.com/request.p?key=YOUR_API_KEY&lc={0}&ft={1}&text={2}", languageString, "0.0", Uri.EscapeDataString(message));
       
                // Each call uses a new WebClient with its own handler. The sent message rides
                // along as user state, so DownloadedJson can echo it when the reply comes in.
                WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(DownloadedJson);
            client.DownloadStringAsync(new Uri(uri), message);
        }

        public void DownloadedJson(object sender, DownloadStringCompletedEventArgs e)
        {
            // Runs when the request finishes. A successful download is parsed with Json.NET into
            // ZentetecData, and its numeric result code decides what is added to the chat.
            if (e.Cancelled == false && e.Error == null)
            {
                string downloadData = e.Result;
                zentetec = JsonConvert.DeserializeObject<ZentetecData>(downloadData);

                // Only 100 and 404 add lines. 400, 401 and 500 show the error box, and any other
                // code adds nothing. In every case the list is then redisplayed, the progress bar
                // hidden and the text box emptied.
                switch (zentetec.result.ToString())
                {
                    case "100":
                        // The user's line is the message that was sent, handed on as the request's
                        // user state, even if the text box changed while the reply was pending.
                        dataNeededList.Add(new DataNeeded { message = e.UserState as string, color = "Transparent", huCharVisibility = "Visible", simCharVisibility = "Collapsed", huChar = randomizedUser });
                        // The reply text from the service, shown with the bot icon picked for this
                        // send.
                        dataNeededList.Add(new DataNeeded { message = zentetec.response, color = "Transparent", huCharVisibility = "Collapsed", simCharVisibility = "Visible", simChar = randomizedChar });
                        break;
                    case "400":           
                            MessageBox.Show(ZentetecErrorMessage); 
                        break;
                    case "401":                
                            MessageBox.Show(ZentetecErrorMessage);     
                        break;
                    case "404":
                        dataNeededList.Add(new DataNeeded { message = e.UserState as string, color = "Transparent", huCharVisibility = "Visible", simCharVisibility = "Collapsed", huChar = randomizedUser });
                        // For 404, a fixed reply with a fixed bot image stands in the place of the
                        // service's answer.
                        dataNeededList.Add(new DataNeeded { message = "i have no response", color = "Transparent", textAlign = "Left", huCharVisibility = "Collapsed", simCharVisibility = "Visible", simChar = "Images/SimChar/icon_sim04@2x.png" });
                        break;
                    case "500":               
                            MessageBox.Show(ZentetecErrorMessage);        
                        break;
                }
                lbo.ItemsSource = dataNeededList.ToList();
                progressBar.Visibility = Visibility.Collapsed;          
                ZentetecTextBox.Text = "";
            }
            else
            {
                // A failed or cancelled request shows the error box and keeps the typed text.
                MessageBox.Show(ZentetecErrorMessage);
                progressBar.Visibility = Visibility.Collapsed;
            }
            // Scrolls down after both outcomes.
            setChatToBottom();
        }     
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            // Resets the two buttons and picks fresh avatars. It then either starts a request or,
            // with no network, adds the text and a network-problem line locally.
            button1.Visibility = Visibility.Visible;
            button2.Visibility = Visibility.Collapsed;         

            randomizedChar = RandomZentetecCharacter();
            randomizedUser = RandomHuCharacter();

            if (InternetIsAvailable() == true)
            {
                progressBar.Visibility = Visibility.Visible;
                // Lowercased only for the two fixed comparisons below. Each match shows a message
                // box, and the text is still sent like any other.
                string easterEgg = ZentetecTextBox.Text.ToLower();
         
                if (easterEgg == "msp123")
                {
                    System.Windows.MessageBox.Show("I <3 MSP! \n-Sam Rivera");
                }
                if(easterEgg == "samjo123")
                {
                    System.Windows.MessageBox.Show("I MISS YOU JOJO!! :P");
                }
                // Only exactly empty text is refused here; a run of spaces is still sent.
                if (ZentetecTextBox.Text == "")
                {
                    System.Windows.MessageBox.Show("Say something!");       
                    progressBar.Visibility = Visibility.Collapsed;
                }
                else
                {
                    try
                    {
                        // DownloadJson returns at once; the progress bar stays visible until
                        // DownloadedJson hides it.
                        DownloadJson(ZentetecTextBox.Text);
                    }
                    catch (Exception)
                    {
                    }     
                }    
            }
            else
            {
                // Bubble widths are 11 units per character, capped at 270. The 27-character
                // network message gives 297, cut to 270, and a 10-character entry gives 110.
                string networkMSG = "Network connection problem.";            
                int totalLength = networkMSG.Length;
                int zentetecTextBoxLength = ZentetecTextBox.Text.Length;

                totalLength = totalLength * 11;              
                zentetecTextBoxLength = zentetecTextBoxLength * 11;

                if (totalLength > 270)
                {
                    totalLength = 270;
                }
                if (zentetecTextBoxLength > 270)
                {
                    zentetecTextBoxLength = 270;
                }

                // The user's line is right-aligned with the user icon, and the reply is
                // left-aligned with a fixed bot image; both carry their computed width as text.
                dataNeededList.Add(new DataNeeded { message = ZentetecTextBox.Text, color = "Transparent", textAlign = "Right", huCharVisibility = "Visible", simCharVisibility = "Collapsed", huChar = randomizedUser, huTextWidth = zentetecTextBoxLength.ToString() });
                dataNeededList.Add(new DataNeeded { message = "Network connection problem.", color = "Transparent", textAlign = "Left", huCharVisibility = "Collapsed", simCharVisibility = "Visible", simChar = "Images/SimChar/icon_sim04@2x.png", simTextWidth = totalLength.ToString() });

                lbo.ItemsSource = dataNeededList.ToList();
                setChatToBottom();

                // Emptied only after the text was copied into the user's line above.
                ZentetecTextBox.Text = "";
            }
        }

 
        public void ZentetecTextBox_GotFocus(object sender, RoutedEventArgs e)
        {  
        }

        private void lp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {  
                // The first three selection changes only raise ctr. From the fourth on, the picked
                // Language's LanguageValue is saved as "languageValue" at once, and later
                // greetings and requests use it.
                ctr++;
            
                if (ctr > 3)
                {
                    var picker = sender as ListPicker;      
                    var item = picker.SelectedItem as Language;
    
                    string languageValue = item.LanguageValue;

                    IsolatedStorageSettings.ApplicationSettings["languageValue"] = languageValue.ToString();
                    IsolatedStorageSettings.ApplicationSettings.Save();
                }          
        }

        private void lbo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private string RandomZentetecCharacter()
        {
            string path = "Images/SimChar/icon_sim01@2x.png";
            Random myrand = new Random();
     
                // Random.Next excludes its upper bound, so Next(1, 3) gives 1 or 2 and the path
                // ends in icon_sim01 or icon_sim02; the starting path is always overwritten.
                path = String.Format("Images/SimChar/icon_sim0{0}@2x.png", myrand.Next(1, 3));      
            return path;
        }

        private string RandomHuCharacter()
        {
            string path = "Images/HuChar/icon_hu01@2x.png";
            Random myrand = new Random();
     
                // Same choice as in RandomZentetecCharacter, here between icon_hu01 and icon_hu02.
                path = String.Format("Images/HuChar/icon_hu0{0}@2x.png",myrand.Next(1,3));        
            return path;
        }

        private void ZentetecTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only spaces are removed before the test, so text of spaces alone shows button1,
            // while a tab or newline counts as content and shows button2.
            var replaced = ZentetecTextBox.Text.Replace(" ", "");    

            if (replaced != "")
            {
                button1.Visibility = Visibility.Collapsed;
                button2.Visibility = Visibility.Visible;
            }
            else
            {
                button1.Visibility = Visibility.Visible;
                button2.Visibility = Visibility.Collapsed; 
            }
        }

        private void ZentetecTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            
            // Repeats the TextChanged test when focus leaves, so the buttons match the final text.
            var replaced = ZentetecTextBox.Text.Replace(" ", "");        
            
            if (replaced != "")
            {
                button1.Visibility = Visibility.Collapsed;
                button2.Visibility = Visibility.Visible;
                         
            }
            else 
            {
                button1.Visibility = Visibility.Visible;
                button2.Visibility = Visibility.Collapsed; 
            }
        }


        private bool InternetIsAvailable()
        {             
            // GetIsNetworkAvailable reports whether any network interface is up, not whether the
            // service can be reached; a failed request still ends in DownloadedJson's error
            // branch.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void TalkTab(object sender, System.Windows.Input.GestureEventArgs e)
        {
         
        }

        private void TeachTab(object sender, System.Windows.Input.GestureEventArgs e)
        {
        
        }

        private void QuotesTab(object sender, System.Windows.Input.GestureEventArgs e)
        {
            
        }

        private void SettingsTab(object sender, System.Windows.Input.GestureEventArgs e)
        {
        
        }
        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Sets "SaveConvo" to "1" and stores a copy of the chat before navigating, so the
            // constructor can restore the conversation. Later additions to dataNeededList do not
            // change that stored list.
            IsolatedStorageSettings.ApplicationSettings["SaveConvo"] = "1";
            IsolatedStorageSettings.ApplicationSettings.Save();

            IsolatedStorageSettings.ApplicationSettings["ZenteTecChat"] = dataNeededList.ToList();
            IsolatedStorageSettings.ApplicationSettings.Save();
            NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

        /// <summary>
        /// After clearing, the greeting added by DoLanguageFromTo is what gets saved, so
        /// "ZenteTecChat" always holds at least one item here.
        /// </summary>
        private void ClearButton_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Nothing changes unless the user picks OK.
            MessageBoxResult result = System.Windows.MessageBox.Show("\n\n\nAre you sure you want to delete the conversation?\n\n\n\n", "ZenteTec", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                dataNeededList.Clear();
                lbo.ItemsSource = null;

                DoLanguageFromTo();

                IsolatedStorageSettings.ApplicationSettings["ZenteTecChat"] = dataNeededList.ToList();
                IsolatedStorageSettings.ApplicationSettings.Save();
            }
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Scrolls to the newest line once the page has loaded, deferred through the dispatcher
            // as in setChatToBottom.
            Dispatcher.BeginInvoke(() => lbo.ScrollIntoView(lbo.Items.Last()));
        }
        /// <summary>
        /// One chat line. Every property is a string, including visibilities ("Visible" or
        /// "Collapsed"), alignments ("Left" or "Right"), image paths, and widths such as "270"
        /// written as text.
        /// </summary>
        public class DataNeeded
        {
            public string message { get; set; }
            public string color { get; set; }
            public string textAlign { get; set; }
            public string simChar { get; set; }
            public string huChar { get; set; }
            public string simCharVisibility { get; set; }
            public string huCharVisibility { get; set; }
            public string simTextWidth { get; set; }
            public string huTextWidth { get; set; }
            public string simTextHeight { get; set; }
            public string huTextHeight { get; set; }
        }

        /// <summary>
        /// Shape of the JSON reply: result carries the status code that DownloadedJson switches on,
        /// and response carries the reply text.
        /// </summary>
        public class ZentetecData
        {

            public string response { get; set; }
            public int id { get; set; }
            public int result { get; set; }
            public string msg { get; set; }

        }

        /// <summary>
        /// A picker entry; LanguageValue is the code saved under "languageValue" when it is
        /// selected.
        /// </summary>
        public class Language
        {
            public string LanguageName { get; set; }
            public string LanguageValue { get; set; }
        }

    }
}
