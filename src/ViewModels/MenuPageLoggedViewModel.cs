/*
 * Side-menu view model for the logged-in state. It holds the menu items, a login flag and the
 * tapped item, and on a selection it sends "UpdateSelection" and then navigates to the item's
 * TargetType inside a NavigationPage.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Navigation;
using JaldeZo.Model;
using Xamarin.Forms;
using Prism.Services;
using Prism.Unity;
using JaldeZo.Helpers;

namespace JaldeZo.ViewModels
{
    public class MenuPageLoggedViewModel : ViewModelBase
    {
        private ObservableCollection<MenuItemModel> _MenuItems;
        public ObservableCollection<MenuItemModel> MenuItems
        {
            get => _MenuItems;
            set
            {
                // A null or empty assignment is ignored, so the previous list stays in place.
                if (value!=null && value.Count > 0)
                {
                    SetProperty(ref _MenuItems, value);
                }
            }
        }
        private bool _IsLogedIn;

        public bool IsLogedIn
        {
            get => _IsLogedIn;
            set { SetProperty(ref _IsLogedIn, value); }
        }
        public PageNavigationService _navigationService;
        private MenuItemModel _item;

        public MenuItemModel Item
        {
            get { return _item; }
            set { SetProperty(ref _item, value); }
        }
        public DelegateCommand<MenuItemModel> ItemTappedCommand;
        /// <summary>
        /// The base class receives null, so navigation goes only through the stored field.
        /// </summary>
        public MenuPageLoggedViewModel(PageNavigationService navigationService)
             : base(null)
        {
            _navigationService = navigationService;

        }
        public async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            MessagingCenter.Send(this, "UpdateSelection");
            // For example, TargetType "AboutUs" navigates to "NavigationPage/AboutUs". A selected
            // item that is not a MenuItemModel makes the cast null and throws here.
            await _navigationService.NavigateAsync("NavigationPage/"+(e.SelectedItem as MenuItemModel).TargetType);
        }
    }
}
