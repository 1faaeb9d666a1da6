/*
 * A Xamarin.Forms page that shows one group of service FAQs. The constructor creates a view model
 * for the given group id, binds it to the page, sets the title label and sizes the search field by
 * language and platform. Each time the page appears, it stops any text-to-speech and loads its
 * data through the view model's Init. Search text changes are passed to the view model's Search,
 * and the back tap pops the modal stack.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class ServiceFaqDetails : ContentPage
    {
        private ServiceFaqDetailsViewModel vm;

        protected PageNavigationService NavigationService { get; set; }

        public ServiceFaqDetails(string pageTitle, int groupId)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // Arabic ("ar") lays the page out right-to-left; every other saved language is
                // left-to-right.
                FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft
                    : FlowDirection.LeftToRight;

                // The view model gets the navigation service from the app's container and the
                // group id that selects which FAQs to load.
                vm = new ServiceFaqDetailsViewModel(AppClient.CurrentContainer.Resolve<PageNavigationService>(),groupId);
                this.BindingContext = vm;
                string pageTitle1 = pageTitle;
                lblTitle.Text = pageTitle1 + ":";
                // Under Arabic, Android gets a taller search field (55 instead of 45); iOS uses 50
                // either way, and other platforms keep the default height.
                if (Settings.SavedLanguage == "ar")
                {
                    switch (Device.RuntimePlatform)
                    {
                        case "Android":
                            enSearch.HeightRequest = 55;
                            break;
                        case "iOS":
                            enSearch.HeightRequest = 50;
                            break;
                    }
                }
                else
                {
                    switch (Device.RuntimePlatform)
                    {
                        case "Android":
                            enSearch.HeightRequest = 45;
                            break;
                        case "iOS":
                            enSearch.HeightRequest = 50;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Setup errors are logged rather than rethrown, so construction of the page still
                // completes.
                AppCenterLogger.TrackError(ex);
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Stops speech left running elsewhere before this page loads its data.
            DependencyService.Get<ITextToSpeech>().Stop();

            await vm.Init();
        }
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.Search(e.NewTextValue);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech on leaving, so it does not continue over the next page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private void Back_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {

        }

    }
}
