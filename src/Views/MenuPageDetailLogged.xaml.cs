/*
 * Drives the logged-in home screen: it wires item templates, sets layout direction from the saved
 * language, and reacts to taps by pushing pages, switching dashboard tabs or navigating by route.
 * Data comes from a view model resolved from the app container, which loads content on each online
 * appearance and supplies the favourites and services lists the handlers read. Most handlers first
 * check connectivity and show an error alert instead of navigating when offline. Many tap handlers
 * share a guard: they set vm.IsClicked before acting and call vm.CheckClickable on every exit, so
 * a second tap while the flag is set only reaches that call. Scrolling reshapes the header frame
 * and shifts the scroll view's top margin, with separate rules for iOS and Android.
 */
using JaldeZo.Controls;
using JaldeZo.Datatemplates;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Model.UiModels;
using JaldeZo.ViewModels;
using JaldeZo.Views.MyApplication;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ScrolledEventArgs = Xamarin.Forms.ScrolledEventArgs;

namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageDetailLogged : ContentPage , IPageLifeCycle
	{
        protected INavigationService NavigationService { get; set; }
        public ObservableCollection<ServiceLevelModel> Items { get; set; }
        public ObservableCollection<ServicesCatalogModel> Items2 { get; set; }
        public ObservableCollection<string> Items3 { get; set; }
        ServiceCatalogBL maneger;
        /// <summary>
        /// Resolved in the constructor and used for route-based navigation in the search, login,
        /// home and notification handlers, as opposed to the Navigation push calls used elsewhere.
        /// </summary>
        private PageNavigationService _Pagenavigationservice;
        /// <summary>
        /// Page's binding context; handlers also read its lists and its click flag directly.
        /// </summary>
        public MenuPageDetailLoggedViewModel vm;
        public MenuPageDetailLogged()
		{
            // Resolved before InitializeComponent, so it is already set when any XAML-wired
            // handler can run.
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();


            InitializeComponent();
            // Starting top margin of -20; the scroll handler later moves it between roughly -20
            // and 60 and resets it to -20 or -10.
            scroll_view.Margin = new Thickness(0, -20, 0, 0);
            vm = AppClient.CurrentContainer.Resolve<MenuPageDetailLoggedViewModel>();
            BindingContext = vm;
            // Each popular-services cell gets a fresh ServiceItemTemplate layout from the factory
            // delegate.
            CVPopularServices.ItemTemplate = new DataTemplate(() => new ServiceItemTemplate().LoadDataTemplate());
            // Favourite cells reuse the popular-services template for real services and a separate
            // template for the add-service tile, chosen per item by the selector.
            CVFavoriteServices.ItemTemplate = new ServiceDataTemplateSelector { ServiceTemplate = CVPopularServices.ItemTemplate, AddServiceTemplate = CreateAddServiceItemTemplate() };

            // Only the exact value "ar" switches to right-to-left; any other value, including
            // null, gives left-to-right.
            if (Settings.SavedLanguage == "ar")
            {
                this.FlowDirection = FlowDirection.RightToLeft;

            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;

            }
        }

        /// <summary>
        /// Returning false leaves the default hardware back behaviour in place rather than
        /// consuming the press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }



        /// <summary>
        /// Runs on every appearance: speech is stopped first, and when offline the method alerts
        /// and returns before the two controls are enabled and before any data loads.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }


            // The view-services control is disabled by Btn_viewservices_Tapped just before it
            // pushes the catalog; this is where it is enabled again.
            viewservices.IsEnabled = true;
            btn_notification.IsEnabled = true;
            // Awaited in sequence, so the applications counter is fetched only after the main data
            // load finishes.
            await vm.LoadData();
            await vm.LoadMyApplicationsCounter();
        }
        /// <summary>
        /// Pushes the settings page onto the navigation stack when online; unlike the guarded
        /// handlers it does not use vm.IsClicked.
        /// </summary>
        private async void GotoSettings_Tapped(object sender, EventArgs e)
        {


            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }

            await Navigation.PushAsync(new Setting());



        }

        /// <summary>
        /// Builds a new command object on every get; its action repeats GotoSettings_Tapped, and
        /// CommonUtils.IsNavigating is passed as the handler's second delegate.
        /// </summary>
        public DelegateCommand GotoSettingsCommand
        {
            get
            {
                return new BaseCommandHandler(async () =>
                {
                    if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {


                        await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                        return;
                    }

                    await Navigation.PushAsync(new Setting());
                },
                () => CommonUtils.IsNavigating
                );
            }
        }


        /// <summary>
        /// Casts the tapped item to ServicesCatalogModel and opens its service card modally by ID;
        /// an item of another type makes the cast null and the ID access throws.
        /// </summary>
        private async void Favourite_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);

                return;
            }
            await Navigation.PushModalAsync(new ServiceCard((e.Item as ServicesCatalogModel).ID));

        }
        private async void view_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }
            Items.IndexOf((e.Item as ServiceLevelModel));

        }

        /// <summary>
        /// Switches the dashboard to the tab whose root page is a News page inside a
        /// NavigationPage.
        /// </summary>
        private async void GotMedia_Tapped(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }


            try
            {
                // First throws when no child matches; that exception, and any from a missing
                // dashboard instance, is caught below and reported instead of crashing the
                // handler.
                Page page = App.DashboardPageInstance.Children.First(x => x.GetType() == typeof(Xamarin.Forms.NavigationPage) && ((Xamarin.Forms.NavigationPage)x).RootPage.GetType() == typeof(News));


                App.DashboardPageInstance.CurrentPage = page;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }


        }

        private async void Search_Tapped(object sender, EventArgs e)
        {

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }

          // Each of the route handlers below navigates by a route string through the resolved
          // navigation service, with NavigationPage as the first segment of each route.
          await _Pagenavigationservice.NavigateAsync("NavigationPage/ServiceInquiry");

        }


        private async void Login_Tapped(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }

          await _Pagenavigationservice.NavigateAsync("NavigationPage/Login");
        }
        private async void Home_Tapped(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }

          await _Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetailLogged");

        }
        private async void Notification_Tapped(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }

           await _Pagenavigationservice.NavigateAsync("NavigationPage/NotificationPage");

        }


        /// <summary>
        /// Animates the header as the user scrolls; everything runs inside a try so an exception is
        /// only written to the console.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try {
            // The handler does nothing until the header frame exists.
            if (frameBackground != null)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    // Worked example on iOS: ScrollY 90 gives corner radius 30 and, if the current
                    // top margin is between -20 and 60, a new top margin of 30.
                    if (e.ScrollY < 120 && e.ScrollY > 1)
                    {

                        frameBackground.CornerRadius = (float)(e.ScrollY / 3);

                        // The margin is only moved while its current top lies in [-20, 60]; once a
                        // value above 60 is set, later scrolls in this range stop moving it until
                        // the reset branch runs.
                        if (scroll_view.Margin.Top >= -20)
                        {
                            if (scroll_view.Margin.Top <= 60)
                            {
                                scroll_view.Margin = new Thickness(0, (int)(e.ScrollY / 3), 0, 0);
                            }
                        }


                    }
                    else if (e.ScrollY > 120)
                    {
                        frameBackground.CornerRadius = 35;

                        if (scroll_view.Margin.Top >= -20)
                        {
                            if (scroll_view.Margin.Top <= 60)
                            {
                                scroll_view.Margin = new Thickness(0, (e.ScrollY / 3), 0, 0);
                            }
                        }


                    }
                    else
                    {
                        frameBackground.CornerRadius = 0;
                        // Steps a non-negative margin back by 5 per event (20 becomes 15); a
                        // negative top is set straight to -10.
                        if (scroll_view.Margin.Top >= 0)
                        {
                            scroll_view.Margin = new Thickness(0, scroll_view.Margin.Top - 5, 0, 0);
                        }
                        else
                        {
                                scroll_view.Margin = new Thickness(0, -10, 0, 0);
                            }



                    }
                }
                // Android also resizes the header frame, lifts it by 60 and starts a half-second
                // fade-out of the login area on every scroll event.
                if (Device.RuntimePlatform == "Android")
                {
                    frameBackground.HeightRequest = 240;
                    frameBackground.Margin = new Thickness(0, -60, 0, 0);
                    loginContainer.FadeTo(0, 500);
                    // Worked example on Android: ScrollY 100 gives radius about 33.3 and, with the
                    // current top in [-20, 60], a top margin of (int)(100 / 2.5) = 40.
                    if (e.ScrollY < 120 && e.ScrollY > 1)
                    {

                        frameBackground.CornerRadius = (float)(e.ScrollY / 3);

                            if(scroll_view.Margin.Top >= -20)
                            {
                                if (scroll_view.Margin.Top <= 60)
                                {
                                    scroll_view.Margin = new Thickness(0, (int)(e.ScrollY / 2.5), 0, 0);
                                }
                            }


                        loginContainer.Opacity = -1 * (float)(e.ScrollY * 0.003f);
                    }
                    else if (e.ScrollY > 120)
                    {
                        frameBackground.CornerRadius = 35;

                            if (scroll_view.Margin.Top >= -20)
                            {
                                if (scroll_view.Margin.Top <= 60)
                                {
                                    scroll_view.Margin = new Thickness(0, (e.ScrollY / 2.5), 0, 0);
                                }
                            }


                        }
                    else
                    {
                        frameBackground.CornerRadius = 0;
                        frameBackground.Margin = new Thickness(0, 0, 0, 0);
                        frameBackground.HeightRequest = 180;

                        loginContainer.FadeTo(1, 500);
                            // A top of 1 or more resets to -20; anything below 1 becomes -10.
                            if (scroll_view.Margin.Top >= 1)
                            {
                                scroll_view.Margin = new Thickness(0, -20, 0, 0);
                            }
                            else
                            {
                                scroll_view.Margin = new Thickness(0, -10, 0, 0);
                            }


                    }
                }

            }
            }catch(Exception ex)
            {
                Console.WriteLine(ex.Message);

            }
        }

        /// <summary>
        /// Clearing SelectedItem raises ItemSelected again with a null item, which the null check
        /// returns on, so the highlight is removed without looping.
        /// </summary>
        private void View1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is null)
                return;
            ListView lv = sender as ListView;
            if (lv != null)
                lv.SelectedItem = null;
        }

        private void View2_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is null)
                return;
            ListView lv = sender as ListView;
            if (lv != null)
                lv.SelectedItem = null;
        }

        /// <summary>
        /// Opens the service catalog modally; the IsClicked check keeps a fast second tap from
        /// pushing a second page.
        /// </summary>
        private async void View1_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);

                    vm.CheckClickable();
                    return;
                }

                await Navigation.PushModalAsync(new NewServiceCatalog());
            }
            vm.CheckClickable();
        }
        private async void Btn_viewservices_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);

                    vm.CheckClickable();
                    return;
                }
                // Disabled before the push and only re-enabled in OnAppearing after an online
                // appearance.
                viewservices.IsEnabled = false;
                await Navigation.PushModalAsync(new NewServiceCatalog());
            }
            vm.CheckClickable();
        }
        private void View3_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is null)
                return;
            ListView lv = sender as ListView;
            if (lv != null)
                lv.SelectedItem = null;
        }

        private async void View3_ItemTapped_1(object sender, ItemTappedEventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // The tapped item is cast directly to NewsUIModel, so an item of another type
                // throws here.
                var detailPage = new NewsDetails(((NewsUIModel)e.Item));
                await Navigation.PushModalAsync(detailPage);
            }
            vm.CheckClickable();
        }
        private async void Btn_allservice_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }

                await Navigation.PushModalAsync(new NewServiceCatalog());
            }
            vm.CheckClickable();
        }

        private async void Btn_higher_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }

                // Same catalog page as the all-services handler but constructed with 2; the
                // general handler below passes 3.
                await Navigation.PushModalAsync(new NewServiceCatalog(2));
            }
            vm.CheckClickable();
        }

        private async void Btn_general_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }

                await Navigation.PushModalAsync(new NewServiceCatalog(3));

            }
            vm.CheckClickable();
        }




        /// <summary>
        /// Stops any speech in progress when the page is hidden, matching the stop at the start of
        /// OnAppearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();

        }


        /// <summary>
        /// Opens the happiness meter modally under the click guard; this handler has no
        /// connectivity check.
        /// </summary>
        private async void GotoHappinces_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                await Navigation.PushModalAsync(new HappinessMeterView("0", 0.ToString(), false,true));

            }
            vm.CheckClickable();

        }

        private async void ServicesItemTapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;

                // The sender's gesture parameter must be a ServicesCatalogModel; the casts give
                // null otherwise and the ID read below throws.
                var tappedEventArgs = e as TappedEventArgs;
                var serviceModel = tappedEventArgs.Parameter as ServicesCatalogModel;
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);

                    vm.CheckClickable();
                    return;
                }

                // An ID of 0 marks the add-service tile and opens the add-favourite page instead
                // of a service card.
                if (serviceModel.ID == 0)
                {
                    // Called without await, so vm.CheckClickable runs as soon as the add-favourite
                    // handler reaches its first await.
                    GoToAddFavoriteServiceTapped(null, null);
                }
                else
                {


                    // Looks up the full service by card ID; when none matches, null is passed as
                    // the third argument to the card.
                    var service = vm.services.FirstOrDefault(x => x.ServiceCardId == serviceModel.ID);

                    await Navigation.PushModalAsync(new ServiceCard(serviceModel.ID, null, service));
                }
            }
            vm.CheckClickable();
        }

        /// <summary>
        /// Also reached directly from the two service tap paths with null arguments; the offline
        /// branch calls vm.CheckClickable itself so the shared click flag is released there too.
        /// </summary>
        private async void GoToAddFavoriteServiceTapped(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {


                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                vm.CheckClickable();
                return;
            }

            // Copies the favourites without the "Dummy" placeholder entries, so the add page gets
            // only real services and the view model's list is not handed over itself.
            var favouriteList5 = new ObservableCollection<NewServiceUIModel>(vm.FavouritesList.Where(x => x.Id != "Dummy"));
            await Navigation.PushModalAsync(new AddFavoriteServicePage(favouriteList5));
        }

        /// <summary>
        /// Interface member that calls only the base OnAppearing, skipping this class's override
        /// and with it the speech stop, connectivity check and data reload.
        /// </summary>
        public async Task OnPageAppering()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Opens the search page modally under the click guard; the push is not awaited, so
        /// vm.CheckClickable runs right after it starts.
        /// </summary>
        private void SearchBarTapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                Navigation.PushModalAsync(new SearchPage());

            }
            vm.CheckClickable();
        }

        private async void NotificationIconTapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!CrossConnectivity.Current.IsConnected)
                {


                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);

                    vm.CheckClickable();
                    return;
                }
                // Uses a stack push rather than a modal push, unlike most handlers here.
                await Navigation.PushAsync(new NotificationPage());


            }
            vm.CheckClickable();
        }

        /// <summary>
        /// New command per get; it repeats the online check and notification push but without the
        /// click guard.
        /// </summary>
        public DelegateCommand GoToNotificationCommand
        {
            get
            {
                return new BaseCommandHandler(async () =>
                {
                    if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {


                        await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                        return;
                    }

                    await Navigation.PushAsync(new NotificationPage());

                },
                () => CommonUtils.IsNavigating);
            }
        }

        /// <summary>
        /// Command counterpart of ServicesItemTapped for NewServiceUIModel items, where the
        /// placeholder is marked by Id "Dummy" instead of ID 0.
        /// </summary>
        public DelegateCommand<NewServiceUIModel> ServicesItemCommand
        {
            get
            {
                return new BaseCommandHandler<NewServiceUIModel>(async (serviceModel) =>
                {
                    if (!vm.IsClicked)
                    {
                        vm.IsClicked = true;
                        if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                        {
                            await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                            vm.CheckClickable();
                            return;
                        }

                        if (serviceModel.Id == "Dummy")
                        {
                            GoToAddFavoriteServiceTapped(null, null);
                        }
                        else
                        {
                            // Passes the tapped model itself as the service, so no lookup in
                            // vm.services is needed.
                            await Navigation.PushModalAsync(new ServiceCard(serviceModel.ServiceCardId, null, serviceModel));
                        }
                    }
                    vm.CheckClickable();
                },
                () => CommonUtils.IsNavigating);
            }
        }

        /// <summary>
        /// No connectivity check here; the frame's IsEnabled acts as a second guard alongside the
        /// click flag.
        /// </summary>
        private async void GoToMyApplications_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (viewAllMyAppsFrame.IsEnabled)
                {
                    viewAllMyAppsFrame.IsEnabled = false;
                    await Navigation.PushModalAsync(new MyApplicationPage(new SelectionUIModel()));
                    // Re-enabled once the modal push task completes, which allows the frame to be
                    // tapped again.
                    viewAllMyAppsFrame.IsEnabled = true;
                }
            }
            vm.CheckClickable();

        }
    }
}
