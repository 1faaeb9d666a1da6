/*
 * Side menu tap handlers that open modal pages. Each handler sets viewModel.IsClicked before it
 * awaits anything, so a second tap that arrives while a page is being pushed is ignored. Each
 * handler also calls viewModel.CheckClickable on every exit path. The login, edit-profile and
 * application handlers first check CrossConnectivity and, when offline, show a no-connection alert
 * instead of navigating.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using JaldeZo.Views.MyApplication;
using Plugin.Connectivity;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static JaldeZo.Resources.ApplicationResource;

namespace JaldeZo.Views
{
    public partial class SideMenuPage : ContentPage
    {
        async void CustomerCharterMenu_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The flag is set before the await, so a tap that fires during PushModalAsync
                // already sees it as true.
                if (!viewModel.IsClicked)
                {
                    viewModel.IsClicked = true;
                    await Navigation.PushModalAsync(new CustomerCharterPage());
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                // Runs after a successful push, after an exception has been reported, and when the
                // tap was ignored.
                viewModel.CheckClickable();
            }
        }

        async void LoginMenu_Tapped(System.Object sender, System.EventArgs e)
        {
            if (!viewModel.IsClicked)
            {
                viewModel.IsClicked = true;
                #region new method ofConnectivity
                // The offline path calls CheckClickable itself because its return skips the call
                // at the end of the method.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ErrorTitle, NoConnectionMessage, OK);
                    viewModel.CheckClickable();
                    return;
                }

                #endregion

                else
                    await Navigation.PushModalAsync(new Login());
            }
            // Reached both after navigation and when IsClicked was already set. With no try block
            // here, an exception from PushModalAsync skips this call.
            viewModel.CheckClickable();
        }

        async void Editprofile_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Unlike the other handlers, this one pushes UserProfile(true) through the
                // application's MainPage navigation rather than this page's own Navigation.
                if (!viewModel.IsClicked)
                {
                    viewModel.IsClicked = true;
                    #region new method ofConnectivity
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ErrorTitle, NoConnectionMessage, OK);
                        // On this offline path the finally block also runs, so CheckClickable is
                        // called twice.
                        viewModel.CheckClickable();
                        return;
                    }
                    #endregion
                    else
                        await Prism.PrismApplicationBase.Current.MainPage.Navigation.PushModalAsync(new UserProfile(true));
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                viewModel.CheckClickable();
            }
        }

        /// <summary>
        /// Logout runs at once, with no IsClicked guard and no connectivity check.
        /// </summary>
        void LogoutButton_Clicked(System.Object sender, System.EventArgs e)
        {
            Logout();
        }

        async void MyApplication_Tapped(System.Object sender, System.EventArgs e)
        {
            if (!viewModel.IsClicked)
            {
                viewModel.IsClicked = true;

                #region new method ofConnectivity
                // When online, MyApplicationPage is opened with null as its argument.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ErrorTitle, NoConnectionMessage, OK);
                    viewModel.CheckClickable();
                    return;
                }
                #endregion
                else
                    await Navigation.PushModalAsync(new MyApplicationPage(null));
            }
            viewModel.CheckClickable();
        }
    }


}
