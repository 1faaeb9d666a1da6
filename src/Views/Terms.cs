/*
 * Code-behind for a terms page: it sets the reading direction from the saved language, binds a
 * view model taken from the app container, stops speech on show and hide, and closes itself on
 * tap.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Terms : ContentPage
    {
        TermsViewModel _vm;
        public Terms()
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; any other value, including null,
            // keeps left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _vm = AppClient.CurrentContainer.Resolve<TermsViewModel>();
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Speech is stopped before Init, so audio started elsewhere does not carry onto this
            // page.
            DependencyService.Get<ITextToSpeech>().Stop();
            _vm.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Closes the page by popping it off the modal stack.
            await Navigation.PopModalAsync();
        }
    }
}
