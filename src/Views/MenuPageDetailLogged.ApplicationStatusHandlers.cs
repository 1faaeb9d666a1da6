/*
 * Three tap handlers open the application list page modally, each passing its own selection id,
 * and one method scrolls the favourite services list back to its first item. The handlers share
 * two guards: vm.IsClicked, which is set on the first accepted tap, and the IsEnabled flag of
 * viewAllMyAppsFrame, which stays off while a push is awaited.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.Views.MyApplication;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class MenuPageDetailLogged : ContentPage, IPageLifeCycle
    {
        private async void CompleteApplication_Handler(object sender, EventArgs e)
        {
            // A tap while IsClicked is already set skips navigation entirely.
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (viewAllMyAppsFrame.IsEnabled)
                {
                    // Disabled before awaiting the push so a second tap cannot stack another modal
                    // page; it is enabled again once the push completes.
                    viewAllMyAppsFrame.IsEnabled = false;
                    await Navigation.PushModalAsync(new MyApplicationPage(new SelectionUIModel { Id = 116020003 }));//MyApplicationPage
                    viewAllMyAppsFrame.IsEnabled = true;
                }
            }
            // Called with 800 on every tap, including ignored ones.
            vm.CheckClickable(800);
        }

        private async void InProgressApplication_Handler(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (viewAllMyAppsFrame.IsEnabled)
                {
                    viewAllMyAppsFrame.IsEnabled = false;
                    await Navigation.PushModalAsync(new MyApplicationPage(new SelectionUIModel { Id = 116020007 }));//MyApplicationPage
                    viewAllMyAppsFrame.IsEnabled = true;
                }

            }
            vm.CheckClickable(800);
        }
        private async void ReturnedApplication_Handler(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (viewAllMyAppsFrame.IsEnabled)
                {
                    viewAllMyAppsFrame.IsEnabled = false;
                    await Navigation.PushModalAsync(new MyApplicationPage(new SelectionUIModel { Id = 116020000 }));//MyApplicationPage
                    viewAllMyAppsFrame.IsEnabled = true;
                }

            }
            vm.CheckClickable(800);
        }

        public void ScrollFavoriteCollectionViewToTop()
        {
            // Index 0 with group index -1 targets the first item of an ungrouped list, animated.
            CVFavoriteServices.ScrollTo(0, -1, ScrollToPosition.Start, true);
        }
    }
}
