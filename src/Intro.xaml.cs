/*
 * Entry page of the app. The hardware back key is intercepted and replaced by a quit confirmation.
 * Tapping the ellipse resets the SaveConvo setting to "0", then goes to the terms page while no
 * TermsApproved setting exists and to the main page after that.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;

namespace Zentetec
{
    public partial class Intro : PhoneApplicationPage
    {
        PhoneApplicationService appService = PhoneApplicationService.Current;

        public Intro()
        {
            InitializeComponent();
            BackKeyPress += new EventHandler<System.ComponentModel.CancelEventArgs>(Intro_BackKeyPress);
        }

        public void Intro_BackKeyPress(Object o, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelled first, so the page stays where it is even when the user picks Cancel.
            e.Cancel = true;

            MessageBoxResult result = MessageBox.Show("\n\n\nDo you want to quit the application?\n\n\n\n",
                 "Quit Zentetec", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                Exit();
            }
        }

        #region exitmethod
        private void Exit()
        {
           // Empties the navigation back stack one entry at a time, then hands the back key to the
           // base page handler with a fresh, uncancelled argument.
           while (NavigationService.BackStack.Any())
           {
               NavigationService.RemoveBackEntry();
               NavigationService.BackStack.GetEnumerator().MoveNext();
           }

           base.OnBackKeyPress(new System.ComponentModel.CancelEventArgs());
        }
        #endregion
        private void ellipse1_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {

            IsolatedStorageSettings.ApplicationSettings["SaveConvo"] = "0";
            IsolatedStorageSettings.ApplicationSettings.Save();

            // Only whether the key exists is checked, not its value.
            if (!IsolatedStorageSettings.ApplicationSettings.Contains("TermsApproved"))
            {
                this.NavigationService.Navigate(new Uri("/Terms.xaml", UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                MainPage mainPage = new MainPage();
                mainPage.setChatToBottom(); 
            }
       
        }


    }
}
