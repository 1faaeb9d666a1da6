/*
 * Code-behind for a news list page. The constructor resolves the view model and a navigation
 * service from the app container, binds the page to the view model and sets right-to-left layout
 * when the saved language is "ar". When the page appears, news is loaded only if the list is
 * empty, and text-to-speech is stopped both on appearing and on disappearing. Tapping an item, or
 * running the selection command, pushes a details page. A shared _isRunning flag drops taps that
 * arrive while a push is still in progress.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using JaldeZo.Enums;
using JaldeZo.Resources;

namespace JaldeZo.Views
{
    public partial class News : ContentPage ,IPageLifeCycle
    {
        private PageNavigationService _Pagenavigationservice;
        private NewsViewModel vm;
        /// <summary>
        /// Shared by the tap handler and the command, and reset in finally blocks so a push that
        /// throws does not leave later taps blocked.
        /// </summary>
        private bool _isRunning;
        
        public News()
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();

            vm = AppClient.CurrentContainer.Resolve<NewsViewModel>();
            BindingContext = vm;

            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            NewsView.SelectedItem = null;
        }

        public async Task OnPageAppering()
        {

            // A null list counts as empty, so null or a count of 0 triggers LoadData, while a list
            // already holding items is kept without reloading.
            if ((vm.NewsList?.Count ?? 0) == 0)
            {
                await vm.LoadData();
            }
            Xamarin.Forms.DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Xamarin.Forms.DependencyService.Get<ITextToSpeech>().Stop();
        }

        private async void NewsView_ItemTapped_1(object sender, ItemTappedEventArgs e)
        {
            if (_isRunning)
                return;
            _isRunning = true;
            var news = e.Item as NewsUIModel;
            // Clearing the selection lets the same row be tapped again later.
            NewsView.SelectedItem = null;
            try
            {
                
                // Skips the push when the top of the navigation stack is already a NewsDetails
                // page, guarding against stacking duplicates.
                if (this.Navigation.NavigationStack.Last().GetType() != typeof(NewsDetails))
                    await Navigation.PushAsync(new NewsDetails(news));
             
            }
            finally
            {
                _isRunning = false;
            }
        }

        private async void gotosettings_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Setting());
        }

        public ICommand NewsSelectedCommand
        {
            get
            {
                // Each read of the property builds a new Command, but all of them share the same
                // _isRunning flag.
                return new Command<NewsUIModel>(async (newsUIModel) =>
                {
                    if (_isRunning)
                        return;

                    _isRunning = true;
                    try
                    {
                        var isConnected = CrossConnectivity.Current.IsConnected;
                        // With no connection, an error alert is shown and nothing is pushed, and
                        // the finally block still clears the flag.
                        if (!isConnected)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                            return;
                        }

                        await Navigation.PushAsync(new NewsDetails(newsUIModel));
                    }
                    finally
                    {
                        _isRunning = false;
                    } 
                });
            }
        }

        void ViewNewsEventHandler(System.Object sender, System.EventArgs e)
        {
            // Only cells whose view is a NewsGrid get their image reloaded, and any other sender
            // is ignored.
            var viewCell = sender as ViewCell;

            if (viewCell != null)
            {
                var layoutWithContent = viewCell.View as Controls.NewsGrid;

                if (layoutWithContent != null)
                {
                    // reload image.
                    layoutWithContent.ImageNews.ReloadImage();
                }
            }
        }
    }
}
