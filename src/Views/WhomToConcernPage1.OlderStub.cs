/*
 * Declares part of a XAML-compiled Xamarin.Forms page that loads its controls when built and
 * blocks the device back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhomToConcernPage1 : BaseView
    {
        public WhomToConcernPage1()
        {
            {
                InitializeComponent();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
