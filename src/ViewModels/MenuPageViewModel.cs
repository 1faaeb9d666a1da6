/*
 * Side-menu view model for the guest state. It builds a fixed list of six entries with localized
 * titles, icons and navigation targets, all marked hidden. It reacts to a selection only when the
 * item's title matches the localized login title, and then it navigates to "Login".
 */
using System;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Navigation;
using JaldeZo.Model;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class MenuPageViewModel : ViewModelBase
    {
        private PageNavigationService _navigationService;
        public ObservableCollection<MenuItemModel> MenuItems { get; set; }
        private MenuItemModel _item;

        public MenuItemModel Item
        {
            get { return _item; }
            set { SetProperty(ref _item, value); }
        }

        public DelegateCommand<MenuItemModel> ItemTappedCommand;
        /// <summary>
        /// The base class receives null, so the handler navigates through the stored field.
        /// </summary>
        public MenuPageViewModel(PageNavigationService navigationService)
            :base(null)
        {
            _navigationService = navigationService;
            // The ids are 0 and 3 to 7, not consecutive, and ISVisible is false on every entry;
            // the settings entry targets the main detail page.
            MenuItems = new ObservableCollection<MenuItemModel>(new[]
            {
                new MenuItemModel{ Id = 0, Title = Resources.ApplicationResource.Login, TargetType="CustomNavigationPage/Login",Icon="loginicon.png",ISVisible=false },
                new MenuItemModel{ Id = 3, Title = Resources.ApplicationResource.SettingMenuHeader, Icon="settingsicon.png",TargetType="CustomNavigationPage/MenuPageDetail" ,ISVisible=false},
                new MenuItemModel{ Id = 4, Title = Resources.ApplicationResource.AboutMenuHeader, TargetType="CustomNavigationPage/AboutUs",Icon="aboutusicon.png",ISVisible=false },
                new MenuItemModel{ Id = 5, Title = Resources.ApplicationResource.ContactMenuHeader,Icon="contactusicon.png", TargetType="CustomNavigationPage/ContactUs",ISVisible=false },
                new MenuItemModel{ Id = 6, Title = Resources.ApplicationResource.ServicesFAQ, TargetType="CustomNavigationPage/ServicesFaq",Icon="servicesicon.png",ISVisible=false },
                 new MenuItemModel{ Id = 7, Title = Resources.ApplicationResource.LiveChat, TargetType="CustomNavigationPage/LiveChatPage",Icon="servicesicon.png" ,ISVisible=false},
            });
        }
        

        async public void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // The match is made on the localized title text, not on Id or TargetType. Other items,
            // and a null selection that gives a null title, do nothing here.
            if ((e.SelectedItem as MenuItemModel)?.Title == Resources.ApplicationResource.Login)
            {
                // Navigates to the plain "Login" path, not to the item's TargetType.
                await _navigationService.NavigateAsync("Login");
            }
        }
    }
}
