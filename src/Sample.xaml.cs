/*
 * Blank phone page whose constructor only loads its XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Zentetec
{
    public partial class Sample : PhoneApplicationPage
    {
        public Sample()
        {
            InitializeComponent();
        }
    }
}
