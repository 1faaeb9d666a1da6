/*
 * Shows a service's FAQ groups and opens a detail page modally when a question is tapped. The
 * constructor resolves the navigation service, hands it to a new view model and binds to it;
 * OnAppearing then loads data through the view model's Init. Text-to-speech stops whenever the
 * page appears or disappears.
 */
using Prism.Navigation;
using Xamarin.Forms;
using JaldeZo.Helpers;
using Prism.Ioc;
using System;
using JaldeZo.ViewModels;
using Prism.Mvvm;
using JaldeZo.API.Model.API_models;
using JaldeZo.Interfaces;

namespace JaldeZo.Views
{
    public partial class ServiceFaq : ContentPage
    {
        private PageNavigationService _Pagenavigationservice;
        ServiceFaqViewModel _vm;


        bool _IsFromHelp { get; set; }
        public ServiceFaq(bool isFromHelp = false)
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();
            _IsFromHelp = isFromHelp;

            // Arabic mirrors the layout right to left and gives the list a larger bottom margin,
            // 110 instead of 85.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _vm = new ServiceFaqViewModel(_Pagenavigationservice);
            BindingContext = _vm;
            if (Settings.SavedLanguage == "ar")
            {
                listfaq.Margin = new Thickness(0, 0, 0, 110);
            }
            else
            {
                listfaq.Margin = new Thickness(0, 0, 0, 85);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
            await _vm.Init();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // True means the page was pushed modally, so it is popped from the modal stack rather
            // than navigated back.
            if (_IsFromHelp)
            {
                Navigation.PopModalAsync();
            }
            else
            {
                _Pagenavigationservice.GoBackAsync();
            }
        }
        
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                ListView list = sender as ListView;
                // Clearing the selection keeps rows from staying highlighted and lets the same row
                // fire again; the null check skips the event this reset raises.
                if (list != null) list.SelectedItem = null;

            }

        }
        private void Question_Tapped(object sender, EventArgs e)
        {
            object vm = (sender as View).BindingContext;

            if (vm != null)
            {
                // The tapped view's binding context is cast directly; its Name and id go to the
                // detail page.
                FAQGroupModel model = (FAQGroupModel)vm;

                Navigation.PushModalAsync(new ServiceFaqDetails(model.Name, model.id));
            }
        }
    }
}
