using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Interfaces;
using Prism.Ioc;
using Prism.Navigation;
using JaldeZo.ViewModels;
using JaldeZo.Helpers;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : MasterDetailPage
    {
        private PageNavigationService _navigationService;

        protected INavigationService NavigationService { get; set; }
        public MenuPage()
        {
            _navigationService = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();
            var viewModel = AppClient.CurrentContainer.Resolve<MenuPageViewModel>();
            this.BindingContext = viewModel;
            // A saved language of "ar" mirrors the whole menu right-to-left; any other value,
            // including no saved value, keeps left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Tapped fires even when the item is already selected, so the Login entry responds on
            // every tap.
            MenuItemsListView.ItemTapped += MenuItemsListView_ItemTapped;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the menu stops any speech in progress so it does not carry on over the next
            // page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                DependencyService.Get<ITextToSpeech>().Stop();
            }
            catch(Exception ex)
            {

            }
        }

        private async void MenuItemsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Items are matched by their localized title, so Login is found in the current
            // language. Other items, or items that are not menu models, only lose their selection.
            if ((e.Item as Model.MenuItemModel)?.Title == JaldeZo.Resources.ApplicationResource.Login)
            {
                await _navigationService.NavigateAsync("Login");
            }
            // Clearing the selection after navigating removes the highlight and lets the same item
            // be tapped again.
            MenuItemsListView.SelectedItem = null;
        }

        void MenuItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with null, and this
            // return ends that second call.
            if (e.SelectedItem == null)
                return;

            var listView = sender as ListView;
            if (listView != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
