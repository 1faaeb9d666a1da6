/*
 * Drives the home page: the constructor resolves the view model from the container, asks for a
 * system token when none is stored, binds the page and sets list templates. It then adjusts
 * margins and flow direction for Arabic and per platform, and subscribes to the view model's
 * "refreshmaphome" message, which recentres the map and fills the contact labels. OnAppearing
 * loads the view model's data and re-enables controls that tap handlers disabled. Most tap
 * handlers share one guard: set vm.IsClicked, show an error alert and stop when offline, otherwise
 * navigate, and call vm.CheckClickable on each path out. The news tap uses the page's own
 * _isRunning flag instead, and the scroll handler reshapes the header as the content moves.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.Model;
using JaldeZo.ViewModels;
using Prism.Commands;
using Plugin.Connectivity;
using Prism.Ioc;
using JaldeZo.Interfaces;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;

namespace JaldeZo.Views
{
    public partial class MenuPageDetail : ContentPage, IPageLifeCycle
    {
        /// <summary>
        /// Resolved once in the constructor and read by every handler, including the message
        /// callback, so it must be set before anything else touches the page.
        /// </summary>
        private MenuPageDetailViewModel vm;
  /// <summary>
  /// Re-entry guard used only by View3_ItemTapped_1, separate from vm.IsClicked, so a news tap does
  /// not block or get blocked by the other handlers.
  /// </summary>
  bool _isRunning;
        public MenuPageDetail()
        {
            vm = AppClient.CurrentContainer.Resolve<MenuPageDetailViewModel>();
            // A system token is requested here only when Settings.systemToken is still null; an
            // existing token is reused as is.
            if (Settings.systemToken == null)
            {
                CallApi.GetAccessToken();

            }
            // BindingContext is assigned before InitializeComponent, so the bindings created from
            // the XAML resolve against the view model from the start.
            BindingContext = vm;
            InitializeComponent();
            viewpopular.ItemTemplate = new DataTemplate(CreateServiceItem);
            view3.ItemTemplate = CreateNewsItemTemplate();

            // The pixel size matters for just one case below, where an Android screen of exactly
            // 1080 by 2076 pixels gets its own margin.
            var displayInfo = Device.Info.PixelScreenSize;
            // The -20 top offset is the resting state that ScrollView_Scrolled moves away from and
            // back towards.
            scroll_view.Margin = new Thickness(0, -20, 0, 0);
            // For Arabic the pattern image is shifted 50 units right instead of 50 left, the
            // mirror of the other branch.
            if (Settings.SavedLanguage == "ar")
            {
                patternImageView.TranslationX = 50;
                userimg.Margin = new Thickness(15, 0);

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        OrRegester.Margin = new Thickness(0, -5, 0, 0);
                        break;
                    case Device.Android:
                        // Example: a 1080x2076 Android device gets a -10 top margin on OrRegester,
                        // and any other Android size gets -8.
                        if (displayInfo.Width == 1080 && displayInfo.Height == 2076)
                        {
                            OrRegester.Margin = new Thickness(0, -10, 0, 0);
                        }
                        else
                        {
                            OrRegester.Margin = new Thickness(0, -8, 0, 0);
                        }
                        break;
                }
            }
            else
            {
                userimg.Margin = new Thickness(15, 0);
                patternImageView.TranslationX = -50;
                // Outside Arabic only iOS resets OrRegester's margin, so Android keeps whatever
                // the XAML gives it.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    OrRegester.Margin = new Thickness(0, 0, 0, 0);
                }
            }
            FlowDirection = (Settings.SavedLanguage == "ar") ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            try
            {
                // The subscription is keyed by this page and the message name, and the null source
                // accepts the message from any MenuPageDetailViewModel, not only vm.
                MessagingCenter.Unsubscribe<MenuPageDetailViewModel>(this, "refreshmaphome");
                MessagingCenter.Subscribe<MenuPageDetailViewModel>(this, "refreshmaphome", (sender) =>
                {
                    try
                    {
                        if (vm != null)
                        {
                            if (vm.SelectedHomeContact != null)
                            {
                                // The handler always reads vm.SelectedHomeContact rather than the
                                // sender, so the contact must be set on vm before the message is
                                // sent.
                                mapcontrol.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(vm.SelectedHomeContact.Coordinate.Lat, vm.SelectedHomeContact.Coordinate.Lng), Distance.FromMiles(3)));
                                var pin2 = new Pin
                                {
                                    Label = vm.SelectedHomeContact?.CityName,
                                    Position = new Position(vm.SelectedHomeContact.Coordinate.Lat, vm.SelectedHomeContact.Coordinate.Lng)
                                };
                                // Removing index 0 before adding keeps a single marker when the
                                // map already shows one.
                                if (mapcontrol.Pins.Count > 0)
                                {

                                    mapcontrol.Pins.RemoveAt(0);
                                }
                                mapcontrol.Pins.Add(pin2);

                                // Address and e-mail keep their old text when the new value is
                                // empty, while working hours and phone are written
                                // unconditionally.
                                if (!string.IsNullOrEmpty(vm.AddressText))
                                {
                                    txtaddress.Text = vm.AddressText;

                                }
                                txtworkhour.Text = vm.WorkingHour;
                                vm.Direction = vm.Direction;
                                txtphone.Text = vm.Phone;
                                if(!string.IsNullOrEmpty(vm.Email))
                                    txtmail.Text = vm.Email;
                                this.city_picker.Title = vm.CitypickerTitle;
                                this.city_picker.TextColor = Color.Black;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                    }
                }, null);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }


        /// <summary>
        /// The picker index is used directly as an index into vm.ContactUsList, so the picker's
        /// items must be in the same order as that list; an index of -1 (nothing selected) or past
        /// the end throws, and the exception is reported rather than rethrown.
        /// </summary>
        private void City_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                vm.SelectedHomeContact = vm.ContactUsList[city_picker.SelectedIndex];
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
        }

        /// <summary>
        /// Runs each time the page shows; the layout and enabling steps wait until vm.LoadData has
        /// finished.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Speech is stopped both here and in OnDisappearing, so no reading carries over across
            // page changes.
            DependencyService.Get<ITextToSpeech>().Stop();
            await vm.LoadData();
            if (Settings.SavedLanguage == "ar")
            {
                // Thickness(15, 0) gives 15 on left and right; the Arabic case keeps 15 on the
                // left but only 10 on the right.
                userimg.Margin = new Thickness(15, 0, 10, 0);
            }
            else
            {
                userimg.Margin = new Thickness(15, 0);
            }
            // This is where btn_media, viewservices and viewpopular come back after a tap disabled
            // them; when offline they stay as the last handler left them.
            if (CrossConnectivity.Current.IsConnected == true)
            {

                btn_media.IsEnabled = true;
                viewservices.IsEnabled = true;
                viewpopular.IsEnabled = true;
                btn_notification.IsEnabled = true;

            }

        }

        /// <summary>
        /// Guard shared by the tap handlers: a tap while vm.IsClicked is already true skips
        /// straight to CheckClickable, and the offline branch calls CheckClickable itself before
        /// returning. Settings is pushed on the navigation stack, not shown modally.
        /// </summary>
        private async void GotoSettings_Tapped(object sender, EventArgs e)
        {

            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushAsync(new Setting());
            }
            vm.CheckClickable();
        }

        /// <summary>
        /// Returning false leaves the back button to its default handling rather than cancelling
        /// it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// The tapped item is cast with "as" and its ID chooses the ServiceCard to open, so the
        /// list must hold ServicesCatalogModel items.
        /// </summary>
        private async void Services_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                var order = e.Item as ServicesCatalogModel;
                await Navigation.PushModalAsync(new ServiceCard(order.ID));
            }
            vm.CheckClickable();
        }

        private async void Services_ItemTapped2(object sender, ItemTappedEventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // The card is chosen by position only. For example, the first item (index 0) opens
                // ServiceCard(0), and any other index opens ServiceCard(1), including -1 when the
                // item is not found in vm.Items.
                var index = (BindingContext as MenuPageDetailViewModel).Items.IndexOf(e.Item as ServiceLevelModel);
                if (index == 0)
                {
                    await Navigation.PushModalAsync(new ServiceCard(0));

                }
                else
                {
                    await Navigation.PushModalAsync(new ServiceCard(1));


                }
            }
            vm.CheckClickable();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.HigherCommittee));
            }
            vm.CheckClickable();
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // viewpopular stays disabled after this tap until OnAppearing finds the device
                // online again.
                viewpopular.IsEnabled = false;
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.HigherCommittee));
            }
            vm.CheckClickable();
        }

        private async void GotMedia_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // Rather than pushing a page, this switches the dashboard's current tab to the
                // NavigationPage whose root is News. First throws when no such tab exists, and
                // that is caught and reported below. btn_media stays disabled until OnAppearing
                // re-enables it.
                btn_media.IsEnabled = false;
                try
                {
                    var newsPage = App.DashboardPageInstance.Children.First(x => x.GetType() == typeof(NavigationPage) && ((NavigationPage)x).RootPage.GetType() == typeof(News));
                    App.DashboardPageInstance.CurrentPage = newsPage;
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);

                }
            }
            vm.CheckClickable();
        }
        private async void Login_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushModalAsync(new Login());
            }
            vm.CheckClickable();
        }
        private async void Share_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // Shares the label texts rather than view model values, so it sends whatever the
                // contact handler last wrote: the address and working hours separated by a
                // newline.
                string s = txtaddress.Text + "\n" + txtworkhour.Text;
                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = s,
                    Title = ApplicationResource.ContactUs

                });
            }

            vm.CheckClickable();
        }

        /// <summary>
        /// Three bands of ScrollY apply: above 1 and below 120, above 120, and everything else (1
        /// or less, or exactly 120). Each event first sets the header to height 240 with a -60 top
        /// margin and starts fading the login area out, and the last band undoes this.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (frameBackground != null)
                {
                    frameBackground.HeightRequest = 240;
                    frameBackground.Margin = new Thickness(0, -60, 0, 0);
                    loginContainer.FadeTo(0, 300);
                    if (e.ScrollY < 120 && e.ScrollY > 1)
                    {
                        // Example: ScrollY 60 gives a corner radius of 20, a scroll view top
                        // margin of (int)(60 / 2.5) = 24 and a login opacity of -0.18.
                        frameBackground.CornerRadius = (float)(e.ScrollY / 3);
                        // The margin follows the scroll only while its top lies within -20 to 60.
                        // For example, ScrollY 200 sets it to 80, after which it stays frozen
                        // until the last band resets it.
                        if (scroll_view.Margin.Top >= -20 && scroll_view.Margin.Top <= 60)
                        {
                            scroll_view.Margin = new Thickness(0, (int)(e.ScrollY / 2.5), 0, 0);

                        }
                        loginContainer.Opacity = (-1 * (float)(e.ScrollY * 0.003f));
                    }
                    else if (e.ScrollY > 120)
                    {


                        frameBackground.CornerRadius = (float)(35);
                        if (scroll_view.Margin.Top >= -20 && scroll_view.Margin.Top <= 60)
                            scroll_view.Margin = new Thickness(0, (e.ScrollY / 2.5), 0, 0);

                    }
                    else
                    {
                        frameBackground.CornerRadius = (float)(0);
                        frameBackground.Margin = new Thickness(0, 0, 0, 0);
                        frameBackground.HeightRequest = 180;
                        loginContainer.FadeTo(1, 300);


                        // Back at rest, a positive top margin returns to -20 and anything else
                        // becomes -10. So the constructor's -20 turns into -10 on the first rest
                        // event, and later rest events keep -10 or restore -20 after a scroll.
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
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
        }

        private void View2_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null
            }
            var lists = sender as ListView;
            if (lists != null)
            {
                // Clearing the selection means no row stays highlighted after a tap; the three
                // other ItemSelected handlers below do the same.
                lists.SelectedItem = null;
            }

        }
        private void View1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null
            }
            var lists = sender as ListView;
            if (lists != null)
            {
                lists.SelectedItem = null;
            }
        }
        /// <summary>
        /// The tapped item is ignored; every row opens the HigherCommittee catalogue.
        /// </summary>
        private async void View1_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.HigherCommittee));
            }
            vm.CheckClickable();
        }
        /// <summary>
        /// This reuses vm.IsClicked as its guard, so a row appearing while a tap is being handled
        /// skips the resize, and the resize briefly blocks taps.
        /// </summary>
        private void MediaList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                try
                {
                    int i = 0;
                    foreach (var m in view3.ItemsSource)
                    {
                        i++;
                    }
                    // The list is made tall enough for all rows: for example, 5 items with a
                    // RowHeight of 90 give 450. A null ItemsSource throws in the loop and is
                    // reported, and finally still calls CheckClickable.
                    view3.HeightRequest = (float)(i * view3.RowHeight);
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    vm.CheckClickable();
                }
            }

        }
        private void View3_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null
            }
            var lists = sender as ListView;
            if (lists != null)
            {
                lists.SelectedItem = null;
            }
        }

        private void View3_ItemSelected_1(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null
            }
            var lists = sender as ListView;
            if (lists != null)
            {
                lists.SelectedItem = null;
            }
        }

        private async void View3_ItemTapped_1(object sender, ItemTappedEventArgs e)
        {
   // The finally block clears _isRunning on every exit, including the offline return and any
   // exception from the cast or the navigation.
   if (_isRunning)
                return;
            _isRunning = true;
            try
            {
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    return;
                }
                // A direct cast, so a tapped item that is not a NewsUIModel throws here;
                // NewsDetails is pushed on the stack rather than shown modally.
                var obj = (NewsUIModel)e.Item;
                await Navigation.PushAsync(new NewsDetails(obj));

            }
            finally
            {
                _isRunning = false;
            }
           
        }
        private async void Btn_allservice_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.HigherCommittee));
            }
            vm.CheckClickable();
        }
        private async void Btn_higher_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // This button opens the OtherServices catalogue, and Btn_general_Tapped below
                // opens Commercial, while Btn_allservice_Tapped opens HigherCommittee.
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.OtherServices));
            }
            vm.CheckClickable();


        }
        private async void Btn_general_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.Commercial));
            }
            vm.CheckClickable();
        }

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // viewservices stays disabled until OnAppearing re-enables it while online.
                viewservices.IsEnabled = false;
                await Navigation.PushModalAsync(new NewServiceCatalog(JaldeZo.Enums.ServicesType.HigherCommittee));
            }
            vm.CheckClickable();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private async void GotoHappinces_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!(CrossConnectivity.Current.IsConnected))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }

                await Navigation.PushModalAsync(new HappinessMeterView("0", "0", false, true));

            }
            vm.CheckClickable();



        }

        /// <summary>
        /// Each read of this property builds a new command. Its action checks only connectivity and
        /// then shows Login modally, without the vm.IsClicked guard the tap handlers use.
        /// </summary>
        public DelegateCommand LoginPressedCommand
        {
            get
            {
                return new BaseCommandHandler(async () =>
                {

                    if (!(CrossConnectivity.Current.IsConnected))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                        return;
                    }
                    await Navigation.PushModalAsync(new Login());

                }, () => CommonUtils.IsNavigating);
            }
        }
    }
}
