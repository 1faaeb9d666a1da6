/*
 * Code-behind for a help screen that sets reading direction from the saved language, binds a
 * HelpViewModel, recentres a map when the view model sends a refresh message, and routes taps on
 * help menu cards to other modal pages. OnAppearing loads the service catalogue into the services
 * field, and the suggestion, inquiry and complaint branches of OnHelpEventHandler read it later to
 * find a service id. Tap handlers share the view model's IsClicked flag: each handler sets it
 * before navigating and later calls CheckClickable, so a second tap during an await does not
 * navigate again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.ViewModels;
using Plugin.SecureStorage;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Enums;
using Plugin.Connectivity;
using JaldeZo.Helpers;
using JaldeZo.Controls;
using Xamarin.Essentials;

namespace JaldeZo.Views
{
    public partial class HelpPage : ContentPage
    {
        /// <summary>
        /// View model created in the constructor and used as the BindingContext; its IsClicked flag
        /// guards every navigating handler.
        /// </summary>
        private HelpViewModel vm;
        /// <summary>
        /// Stays null until OnAppearing finishes a fetch while online, so readers must tolerate
        /// null.
        /// </summary>
        private List<NewServiceUIModel> services;
        public HelpPage(bool isBackButtonVisible = true)
        {
            InitializeComponent();
            vm = new HelpViewModel();
            // Only the "ar" language code selects right-to-left layout; every other saved value
            // gives left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            vm.IsBackButtonVisible = isBackButtonVisible;
            BindingContext = vm;
            // The lambda runs each time a HelpViewModel sends "refreshmap", centring the map on
            // the selected contact with a 3-mile radius; when no contact is selected it does
            // nothing, and any failure is reported, not thrown.
            MessagingCenter.Subscribe<HelpViewModel>(this, "refreshmap", (sender) =>
            {
                try
                {
                    
                    if (vm.SelectedContact != null)
                    {
                        mapcontrol.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(vm.SelectedContact.Coordinate.Lat, vm.SelectedContact.Coordinate.Lng), Distance.FromMiles(3)));
                    }
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
            });

            }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Speech is stopped both when the page appears and when it disappears, so audio
                // started elsewhere does not keep playing here.
                DependencyService.Get<ITextToSpeech>().Stop();
                // When offline the fetch is skipped and services keeps its previous value, which
                // is null on first display.
                if (CrossConnectivity.Current.IsConnected)
                {
                    services = await ServiceCatalogController.GetServices();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();

        }

        private void OnScrollEventHandler(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset is passed to the header so it can adjust its corners
                // as the content scrolls.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The flag blocks a repeated back tap while the first pop is still awaited.
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                await Navigation.PopModalAsync();
            }
            vm.CheckClickable();
        }

        void City_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        async void OnSelectChatBot(object sender, System.EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                // The offline path must call CheckClickable itself because it returns before the
                // shared call below.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                await Navigation.PushModalAsync(new LiveChatPage());
            }
            vm.CheckClickable();
        }

        void MenuItemsListView_ItemTapped_1(object sender, System.EventArgs e)
        {
            
        }

        public async void OnHelpEventHandler(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!vm.IsClicked)
                {
                    vm.IsClicked = true;
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                        vm.CheckClickable();
                        return;
                    }
                    // The sender is expected to be a RoundedContentView bound to a MenuItemModel;
                    // any other binding gives null and none of the branches run.
                    var menuitem = (sender as RoundedContentView).BindingContext as MenuItemModel;
                    if (menuitem != null)
                    {
                        // Ids 1 to 6 have fixed destinations; every other id falls through to the
                        // reflection branch at the end.
                        if (menuitem.Id == 1)
                        {
                            await Navigation.PushModalAsync(new ContactUsUsingEmail(ApplicationResource.ContactUs.ToString(), 1));
                        }
                        else if (menuitem.Id == 2)
                        {
                            // Opening the dialer can fail on devices without a phone feature, so
                            // each failure is only written to the console and the page stays open.
                            try
                            {
                                PhoneDialer.Open("80012345");
                            }
                            catch (ArgumentNullException anEx)
                            {
                                // Number was null or white space
                                Console.WriteLine(anEx.Message);
                            }
                            catch (FeatureNotSupportedException fnsEx)
                            {
                                // Phone Dialer is not supported on this device.
                                Console.WriteLine(fnsEx.Message);
                            }
                            catch (Exception ex)
                            {
                                // Other error has occurred.
                                Console.WriteLine(ex.Message);
                            }
                        }
                        else if (menuitem.Id == 3)
                        {
                            await Navigation.PushModalAsync(new ServiceFaq());
                        }
                        else if (menuitem.Id == 4)
                        {
                            // Ids 4, 5 and 6 need a signed-in user; otherwise the login page opens
                            // instead.
                            if (Settings.ISLogedIn)
                            {
                                // The id is looked up by card number in the cached catalogue. If
                                // services is null or has no matching card, service is null and is
                                // still passed to the suggestion page.
                                var service = services?.FirstOrDefault(x => x.ServiceCardId == 7473)?.Id;
                                await Navigation.PushModalAsync(new CCCSuggestionStep1(menuitem.Title, ServiceStatusEnum.New, service));
                            }
                            else
                            {
                                await Navigation.PushModalAsync(new Login());
                            }
                        }
                        else if (menuitem.Id == 5)
                        {
                            if (Settings.ISLogedIn)
                            {
                                var service = services?.FirstOrDefault(x => x.ServiceCardId == 7472)?.Id;
                                // Unlike the suggestion branch, a missing service here means the
                                // tap does nothing.
                                if (service != null)
                                {
                                    await Navigation.PushModalAsync(new CCCInquiryStep1(menuitem.Title, service));
                                }
                            }
                            else
                            {
                                await Navigation.PushModalAsync(new Login());
                            }
                        }
                        else if (menuitem.Id == 6)
                        {
                            if (Settings.ISLogedIn)
                            {
                                var service = services?.FirstOrDefault(x => x.ServiceCardId == 7474)?.Id;
                                if (service != null)
                                {
                                    await Navigation.PushModalAsync(new CCCComplainStep1(menuitem.Title, service));
                                }
                            }
                            else
                            {
                                await Navigation.PushModalAsync(new Login());
                            }
                        }
                        else 
                        {
                            // The menu item's ObjectType is instantiated with its parameterless
                            // constructor and cast to Page. A type without such a constructor, or
                            // one that is not a Page, throws, and the outer catch reports it.
                            var page = (Page) Activator.CreateInstance(menuitem.ObjectType);
                            await Navigation.PushModalAsync(page);

                        }
                    }
                }
                // Runs after every path that does not return early, including when IsClicked was
                // already set and nothing was done.
                vm.CheckClickable();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            } 
            
        }
    }
}
