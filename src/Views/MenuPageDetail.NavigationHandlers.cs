/*
 * Opens other pages from taps and commands on the menu detail page: a service card, the search
 * page, the notification page and a news detail page. The three tap handlers share the view
 * model's IsClicked flag as a guard, and every path through them ends with vm.CheckClickable(800).
 * Each handler and command checks connectivity first and shows an error alert instead of
 * navigating when offline. The two commands skip the IsClicked flag and use
 * CommonUtils.IsNavigating as their can-execute condition.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class MenuPageDetail : ContentPage, IPageLifeCycle
    {
        #region -- Page events --
        async void ServicesItemTapped(object sender, EventArgs e)
        {
            // A tap while IsClicked is already true skips navigation but still falls through to
            // the CheckClickable call below.
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                // The tapped item arrives as the gesture's command parameter, cast to the service
                // model whose ID selects the card.
                ServicesCatalogModel selectedService = (e as TappedEventArgs).Parameter as ServicesCatalogModel;
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    // Called before returning so the offline exit goes through the same
                    // CheckClickable call as the normal path.
                    vm.CheckClickable(800);
                    return;
                }
                // Shown modally, while the notification page is pushed onto the navigation stack.
                await Navigation.PushModalAsync(new ServiceCard(selectedService.ID));
            }

            vm.CheckClickable(800);
        }
        /// <summary>
        /// Lets code holding the page as IPageLifeCycle rerun its appearing logic; the task
        /// completes once OnAppearing returns, since nothing here is awaited.
        /// </summary>
        public async Task OnPageAppering()
        {
            OnAppearing();
        }

        async void SearchBarTapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;

                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable(800);
                    return;
                }
                await Navigation.PushModalAsync(new SearchPage());
            }

            vm.CheckClickable(800);
        }

        async void NotificationIconTapped(object sender, EventArgs e)
        {

            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable(800);
                    return;
                }
                await Navigation.PushAsync(new NotificationPage());
            }

            vm.CheckClickable(800);
        }

        #endregion

        #region -- Public Properties --
        /// <summary>
        /// Each read of this property builds a new command; its can-execute check reads
        /// CommonUtils.IsNavigating at the time it is evaluated.
        /// </summary>
        public DelegateCommand<ServicesCatalogModel> ServicesItemCommand => new BaseCommandHandler<ServicesCatalogModel>(async (ServicesCatalogModel serviceModel) =>
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }

            await Navigation.PushModalAsync(new ServiceCard(serviceModel.ID));
        }, () => CommonUtils.IsNavigating);

        public DelegateCommand<NewsUIModel> NewsSelectedCommand => new BaseCommandHandler<NewsUIModel>(async (NewsUIModel newsUIModel) =>
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }

            // Receives the whole news model rather than an ID, unlike the service card.
            await Navigation.PushAsync(new NewsDetails(newsUIModel));
        }, () => CommonUtils.IsNavigating);

        #endregion
    }
}
