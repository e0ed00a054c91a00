/*
 * Runs a chat page where typed text is sent to a web service and each exchange appears as two
 * bubbles, the user's on the right and the reply on the left. Send_Click checks for a network and
 * picks random avatar images. DownloadJson then builds the request from the stored language code
 * and starts an asynchronous download that carries the message as user state, and DownloadedJson
 * parses the JSON reply, chooses bubbles by its result code and rebinds the list. dataNeededList
 * holds every bubble shown, and the languageValue setting in isolated storage links the language
 * picker to the request.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.Net; 
using System.Windows; 
using System.Windows.Controls; 
using Microsoft.Phone.Controls; 
using Microsoft.Phone.Shell; 
using System.IO.IsolatedStorage; 
using Microsoft.Phone.Tasks; 
using Microsoft.Phone.Info;
using Microsoft.Advertising.Mobile.UI;

namespace Zentetec
{
    public partial class Talk : PhoneApplicationPage
    {
        /// <summary>
        /// One chat bubble. Every property is a string, including visibility and width values such
        /// as "Collapsed" and "270". Each bubble fills either the sim* set (reply, left) or the hu*
        /// set (user, right) and collapses the other avatar.
        /// </summary>
        public class DataNeeded
        {
            private string userMessage;
            public string message
            {
                get
                {
                    return userMessage;
                }
                set
                {
                    userMessage = value;
                }
            }
            private string dataColor;
            public string color
            {
                get
                {
                    return dataColor;
                }
                set
                {
                    dataColor = value;
                }
            }
            private string dataAlignment;
            public string textAlign
            {
                get
                {
                    return dataAlignment;
                }
                set
                {
                    dataAlignment = value;
                }
            }
            private string sChar;
            public string simChar
            {
                get
                {
                    return sChar;
                }
                set
                {
                    sChar = value;
                }
            }
            /// <summary>
            /// simChar and huChar hold image paths such as those built by RandomZentetecCharacter
            /// and RandomHuCharacter.
            /// </summary>
            private string hChar;
            public string huChar 
            {
                get
                {
                    return hChar;
                }
                set
                {
                    hChar = value;
                }
            }
            private string simCharVis;
            public string simCharVisibility
            {
                get
                {
                    return simCharVis;
                }
                set
                {
                    simCharVis = value;
                }
            }
            private string huCharVis;
            public string huCharVisibility
            {
                get
                {
                    return huCharVis;
                }
                set
                {
                    huCharVis = value;
                }
            }
            /// <summary>
            /// Widths hold the number from the length × 11 rule, capped at 270, stored as text.
            /// </summary>
            private string simTextW;
            public string simTextWidth
            {
                get
                {
                    return simTextW;
                }
                set
                {
                    simTextW = value;
                }
            }
            private string huTextW;
            public string huTextWidth
            {
                get
                {
                    return huTextW;
                }
                set
                {
                    huTextW = value;
                }
            }
        }

        /// <summary>
        /// Target of JsonConvert.DeserializeObject in DownloadedJson; the reply's fields map onto
        /// these properties by name. Only result and response are read by the page.
        /// </summary>
        public class ZentetecData 
        {
            private string zentetecResponse;
            public string response
            {
                get
                {
                    return zentetecResponse;
                }
                set
                {
                    zentetecResponse = value;
                }
            }
            private int zentetecId;
            public int id
            {
                get
                {
                    return zentetecId;
                }
                set
                {
                    zentetecId = value;
                }
            }
            /// <summary>
            /// Compared as text in the switch in DownloadedJson: 100 and 404 add bubbles, 400, 401
            /// and 500 show the error box, and any other value adds nothing.
            /// </summary>
            private int zentetecResult;
            public int result
            {
                get
                {
                    return zentetecResult;
                }
                set
                {
                    zentetecResult = value;
                }
            }
            private string zentetecMsg;
            public string msg
            {
                get
                {
                    return zentetecMsg;
                }
                set
                {
                    zentetecMsg = value;
                }
            }
           
        }
        
        /// <summary>
        /// Shown for failed downloads and for result codes 400, 401 and 500.
        /// </summary>
        string ZentetecErrorMessage = "Oops. Something is wrong." + "Please try again later. :)";
        /// <summary>
        /// Counts lp_SelectionChanged calls; the handler stores a choice only once this count
        /// passes 3.
        /// </summary>
        int ctr = 0;
        
        /// <summary>
        /// Talk's own name and code pair. The picker is filled with MainPage.Language objects from
        /// the helper, and lp_SelectionChanged casts to that type, not to this one.
        /// </summary>
        public class Language
        {
            private string languageName;
            public string LanguageName
            {
                get
                {
                    return languageName;
                }
                set
                {
                    languageName = value;
                }
            }
            private string languageValue;
            public string LanguageValue
            {
                get
                {
                    return languageValue;
                }
                set
                {
                    languageValue = value;
                }
            }
        }
        // Constructor
        ZentetecData zentetec = new ZentetecData();
        List<ZentetecData> zentetecList = new List<ZentetecData>();
        /// <summary>
        /// Every bubble shown, in order. It is never bound directly: each update binds a fresh copy
        /// from ToList, because a List raises no change events and a new source makes the list box
        /// redraw with the added items.
        /// </summary>
        List<DataNeeded> dataNeededList = new List<DataNeeded>();
        List<Language> languageList = new List<Language>();
        /// <summary>
        /// Seeds two greeting bubbles, a reply on the left with a random avatar and a user bubble
        /// on the right with the first human image, then fills the language picker.
        /// </summary>
        public Talk()
        {
            InitializeComponent();

            byte[] deviceID = (byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId");
            string uniqueID = Convert.ToBase64String(deviceID);
            
            // Set here so the first greeting has an avatar; Send_Click picks a new one before each
            // online send.
            randomizedChar = RandomZentetecCharacter();
            dataNeededList.Add(new DataNeeded { message = "Hi~", color = "Transparent", textAlign = "Left",
            huCharVisibility = "Collapsed", simCharVisibility = "true", simChar = randomizedChar, simTextWidth = "35" });
            dataNeededList.Add(new DataNeeded { message = "~Hello", color="Transparent", textAlign="Right", huCharVisibility = "Visible", simCharVisibility = "Collapsed",
            huChar="Images/HuChar/icon_hu01@2x.png", huTextWidth = "45"});
            lbo.ItemsSource = dataNeededList.ToList();
            populateLanguage();
            
        }

        /// <summary>
        /// Makes sure the languageValue setting exists, defaulting to "en" on first run, then binds
        /// a fresh list from LanguageMainpageHelper. The picker is set to index 10, English,
        /// whatever code is stored. On the first-run path languageString stays unassigned here,
        /// which does not affect requests because DownloadJson reads the setting itself.
        /// </summary>
        public void populateLanguage()
        {
            if (!IsolatedStorageSettings.ApplicationSettings.Contains("languageValue"))
            {
                IsolatedStorageSettings.ApplicationSettings["languageValue"] = "en";
                IsolatedStorageSettings.ApplicationSettings.Save();
            }
            else
            {
                languageString = IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString();
            }
            LanguageMainpageHelper languageMainpageHelper = new LanguageMainpageHelper();
            lp.ItemsSource = languageMainpageHelper.Populate();
            lp.SelectedIndex = 10;
            var value = lp.SelectedItem.ToString();
        }

        private string languageString;
        /// <summary>
        /// Avatar image paths for the next bubbles, set in the constructor and in Send_Click.
        /// randomizedUser is only assigned on an online send, so until then it is null.
        /// </summary>
        private string randomizedChar;
        private string randomizedUser;
        
        /// <summary>
        /// Builds the request address from the key, the stored language code, a fixed ft value of
        /// 0.0 and the message. The message is escaped with Uri.EscapeDataString, so for example
        /// "how are you?" goes out as how%20are%20you%3F. A new WebClient is made per call and the
        /// message is passed as user state, so DownloadedJson gets the text that belongs to its own
        /// request.
        /// </summary>
        public void DownloadJson(string message)
        {
            
            // Read from settings on every call, so a language saved by lp_SelectionChanged applies
            // to the next message without reloading the page. The key exists because
            // populateLanguage, run from the constructor, creates it.
            languageString = IsolatedStorageSettings.ApplicationSettings["languageValue"].ToString();
            string URL = string.Format("http://api.aicr.zentetec.com/request.p?key={0}&lc={1}&ft={2}&text={3}", "YOUR_API_KEY", languageString, "0.0", Uri.EscapeDataString(message));
            WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(DownloadedJson);
            client.DownloadStringAsync(new Uri(URL), message);
        }

        public void DownloadedJson(object sender, DownloadStringCompletedEventArgs e)
        {
            // A cancelled or failed download adds no bubbles and keeps the text box; it shows the
            // error box and hides the progress bar.
            if (!e.Cancelled && e.Error == null)
            {
                string result = e.Result;
                zentetec = Newtonsoft.Json.JsonConvert.DeserializeObject<ZentetecData>(result);
                int BubbleLength;
                int HumanTextBubbleLength;
                // The integer result is turned into text and matched against string cases.
                switch (zentetec.result.ToString())
	            {
                    // On success the user's text goes on the right and the service's response on
                    // the left, using the current random avatar.
                    case "100":

                        BubbleLength = zentetec.response.Length;
                        // The user bubble is sized from the message that was sent, handed on as
                        // the request's user state, which is also the text used for it below.
                        HumanTextBubbleLength = (e.UserState as string).Length;
                        // Width is 11 per character, capped at 270: a 12-character reply gives
                        // 132, and a 30-character one gives 330, which is cut to 270.
                        BubbleLength = BubbleLength * 11;                    
                        HumanTextBubbleLength = HumanTextBubbleLength * 11;
                        if (BubbleLength > 270)
                        {
                            BubbleLength = 270;
                        }
                        if (HumanTextBubbleLength > 270)
                        {
                            HumanTextBubbleLength = 270;
                        }
                        dataNeededList.Add(new DataNeeded
                        {
                            message = e.UserState as string,
                            color = "Transparent",
                            textAlign = "Right",
                            huCharVisibility = "Visible",
                            simCharVisibility = "Collapsed",
                            huChar = randomizedUser,
                            huTextWidth = HumanTextBubbleLength.ToString()
                        });
                        dataNeededList.Add(new DataNeeded
                        {
                            message = zentetec.response,
                            color = "Transparent",
                            textAlign = "Left",
                            huCharVisibility = "Collapsed",
                            simCharVisibility = "Visible",
                            simChar = randomizedChar,
                            simTextWidth = BubbleLength.ToString()
                        });
                        break;
                    // These codes add no bubble, but the code after the switch still rebinds,
                    // scrolls, hides the progress bar and clears the text box.
                    case "400":
                        MessageBox.Show(ZentetecErrorMessage);
                        break;
                    case "401":
                        MessageBox.Show(ZentetecErrorMessage);
                        break;
                    // The reply bubble is sized from the 19-character text with its final period
                    // (19 × 11 = 209) and uses a fixed avatar image instead of randomizedChar.
                    case "404":
                        string NoResponseText = "i have no response.";
                        BubbleLength = NoResponseText.Length;
                        HumanTextBubbleLength = (e.UserState as string).Length;
                        BubbleLength = BubbleLength * 11;
                        HumanTextBubbleLength = HumanTextBubbleLength * 11;
                        if (BubbleLength > 270)
                        {
                            BubbleLength = 270;
                        }
                        if (HumanTextBubbleLength > 270)
                        {
                            HumanTextBubbleLength = 270;
                        }
                        dataNeededList.Add(new DataNeeded
                        {
                            message = e.UserState as string,
                            color = "Transparent",
                            textAlign = "Right",
                            huCharVisibility = "Visible",
                            simCharVisibility = "Collapsed",
                            huChar = randomizedUser,
                            huTextWidth = HumanTextBubbleLength.ToString()
                        });
                        dataNeededList.Add(new DataNeeded
                        {
                            message = "i have no response",
                            color = "Transparent",
                            textAlign = "Left",
                            huCharVisibility = "Collapsed",
                            simCharVisibility = "Visible",
                            simChar = "Images/SimChar/icon_sim04@2x.png",
                            simTextWidth = BubbleLength.ToString()
                        });
                        break;
                    case "500":
                        MessageBox.Show(ZentetecErrorMessage);
                        break;
                    // Any other code adds nothing, and the text box is still cleared after the
                    // switch.
                    default:
                        break;                       
	            }
         
                // Runs for every result code, including those that only showed an error box.
                lbo.ItemsSource = dataNeededList.ToList();
                // This is read after the new bubbles are added, so it scrolls to the reply.
                var lastItem = lbo.Items[lbo.Items.Count - 1];
                lbo.ScrollIntoView(lastItem);
                progressBar.Visibility = Visibility.Collapsed;
                ZentetecTextBox.Text = "";
            }
            else
            {
                MessageBox.Show(ZentetecErrorMessage);
                progressBar.Visibility = Visibility.Collapsed;
            }
             
        }
        #region Send_Click
        /// <summary>
        /// Resets the buttons to the empty-text state, then either sends the text or, with no
        /// network, adds the local no-connection bubbles without making any request.
        /// </summary>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            button1.Visibility = Visibility.Visible;
            button2.Visibility = Visibility.Collapsed;

            if (InternetIsAvailable() == true)
            {
                    
                    randomizedChar = RandomZentetecCharacter();
                    randomizedUser = RandomHuCharacter();
                    progressBar.Visibility = Visibility.Visible;
                    // Only an exactly empty string is refused here; text made only of spaces is
                    // sent.
                    if (ZentetecTextBox.Text == "")
                    {
                        MessageBox.Show("Say something!");
                        progressBar.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        DownloadJson(ZentetecTextBox.Text);
                    }
            }
            else{
                // 31 characters × 11 = 341, capped to 270. On this path the typed text is left in
                // the box and the progress bar is not shown.
                string NetErrorText = "you have no internet connection";
                int BubbleLength = NetErrorText.Length;
                int HumanTextBubbleLength = ZentetecTextBox.Text.Length;
                BubbleLength = BubbleLength * 11;
                HumanTextBubbleLength = HumanTextBubbleLength * 11;
                if (BubbleLength > 270)
                {
                    BubbleLength = 270;
                }
                if (HumanTextBubbleLength > 270)
                {
                    HumanTextBubbleLength = 270;
                }
                // randomizedUser is only assigned in the online branch above, so if no message has
                // been sent online it is null for this bubble.
                dataNeededList.Add(new DataNeeded
                {
                    message = ZentetecTextBox.Text,
                    color = "Transparent",
                    textAlign = "Right",
                    huCharVisibility = "Visible",
                    simCharVisibility = "Collapsed",
                    huChar = randomizedUser,
                    huTextWidth = HumanTextBubbleLength.ToString()
                });
                dataNeededList.Add(new DataNeeded
                {
                    message = "you have no internet connection",
                    color = "Transparent",
                    textAlign = "Left",
                    huCharVisibility = "Collapsed",
                    simCharVisibility = "Visible",
                    simChar = "Images/SimChar/icon_sim04@2x.png",
                    simTextWidth = BubbleLength.ToString()
                });
                lbo.ItemsSource = dataNeededList.ToList();
                // Reads the last item after rebinding, so the list scrolls to the no-connection
                // reply.
                var lastItem = lbo.Items[lbo.Items.Count - 1];
                lbo.ScrollIntoView(lastItem);

            }

        }
        #endregion
        #region Gotfocus
        private void ZentetecTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
           
        }
        #endregion
        #region lp_SelectionChanged

        /// <summary>
        /// The first three selection changes are not stored. From the fourth on, the chosen code is
        /// saved under languageValue, which DownloadJson reads for the next request. ctr is never
        /// reset, so it counts for the life of the page.
        /// </summary>
        private void lp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ctr++;
            if (ctr > 3)
            {
                MainPage.Language selectedLang = (sender as ListPicker).SelectedItem as MainPage.Language;
                string langValue = selectedLang.LanguageValue;
                IsolatedStorageSettings.ApplicationSettings["languageValue"] = langValue.ToString();
                IsolatedStorageSettings.ApplicationSettings.Save();
                ListPickerItem item = lp.ItemContainerGenerator.ContainerFromItem(selectedLang) as ListPickerItem;
            }
        }
        #endregion

        private void lbo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        #region random zentetec character
        /// <summary>
        /// Random.Next(1, 3) excludes 3, so the path ends in icon_sim01 or icon_sim02; the initial
        /// value is always replaced.
        /// </summary>
        private string RandomZentetecCharacter()
        {
            string newCharacter = "Images/SimChar/icon_sim01@2x.png";
            Random newRand = new Random();
            newCharacter = string.Format("Images/SimChar/icon_sim0{0}@2x.png", newRand.Next(1, 3));
            return newCharacter;
        }
        #endregion
        #region random human character
        /// <summary>
        /// Same rule as RandomZentetecCharacter, giving icon_hu01 or icon_hu02.
        /// </summary>
        private string RandomHuCharacter()
        {
            string newHuCharacter = "Images/HuChar/icon_hu01@2x.png";
            Random newRand = new Random();
            newHuCharacter = string.Format("Images/HuChar/icon_hu0{0}@2x.png", newRand.Next(1,3));
            return newHuCharacter;
        }
        #endregion
        #region TextChanged
        /// <summary>
        /// Only spaces are removed before the check, so text made only of spaces counts as empty
        /// and shows button1. Any other character, including a tab or line break, shows button2.
        /// </summary>
        private void ZentetecTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string simText = ZentetecTextBox.Text.Replace(" ", "");
            if (simText != "")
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
        #endregion
        /// <summary>
        /// Repeats the TextChanged rule when focus leaves the box, so the buttons match the text
        /// left in it.
        /// </summary>
        private void ZentetecTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string simText = ZentetecTextBox.Text.Replace(" ", "");
            if (simText != "")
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

        /// <summary>
        /// Reports whether any network connection is up. It does not test that the service can be
        /// reached, so a failed request still ends in DownloadedJson's error branch.
        /// </summary>
        private bool InternetIsAvailable()
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                return true;
            }
            else
                return false;
        }
    }
}
