/*
 * Welcome page whose content comes entirely from its XAML.
 */
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class Welcome : ContentPage
    {
        public Welcome()
        {
            InitializeComponent();
        }
    }
}
