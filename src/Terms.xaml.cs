/*
 * Terms page: Agree moves on to Language.xaml, while Disagree only shows a message and leaves the
 * user on this page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Zentetec
{
    public partial class Terms : PhoneApplicationPage
    {
        public Terms()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing is stored when the user agrees.
        /// </summary>
        private void Agree_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Language.xaml", UriKind.Relative));
        } 

        private void Disagree_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("You cannot continue without agreeing to the terms and agreement.");
        } 
    }
}
