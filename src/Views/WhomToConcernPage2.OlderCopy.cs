/*
 * Page code-behind that sends taps on its back button to a back navigation through Prism's
 * navigation service.
 */
using Prism.Navigation;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhomToConcernPage2 : BaseView
    {
        public WhomToConcernPage2()
        {
            InitializeComponent();
            // Subscribes only after InitializeComponent, because that call builds the XAML and
            // sets the named backButton field.
            backButton.Tapped += OnBackButtonClick;
        }

        private void OnBackButtonClick(object sender, System.EventArgs e)
        {
            navigationService.GoBackAsync();
        }

    }
}
