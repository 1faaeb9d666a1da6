/*
 * Backs a modal page that lists follow-up entries for equivalency applications. Each time the page
 * appears, the entries are fetched through the shared web request instance. Numeric status codes
 * are turned into enum names before the list is published through a property that raises change
 * notification. The back command closes the modal, asking for confirmation only on the first step.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.Payment;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Newtonsoft.Json;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class EquivalencyApplicationFollowUpVM : newBaseViewModel
    {
        public ICommand BackButton { get; set; }
        public List<EquivalencyApplicationFollowUpUiModel> FollowUpList
        {
            get { return _followUpList; }
            set { _followUpList = value; NotifyPropertyChanged(nameof(FollowUpList)); }
        }
        List<EquivalencyApplicationFollowUpUiModel> _followUpList = new List<EquivalencyApplicationFollowUpUiModel>();


        public EquivalencyApplicationFollowUpVM()
        {
            SetupCommands();
        }

        private void SetupCommands()
        {
            BackButton = new Command(GoToPreviousPage);
        }

        /// <summary>
        /// The command parameter picks the path: "FirstStep" closes the modal only after the user
        /// answers Yes in the exit alert, and any other value closes it at once. A null parameter
        /// makes Equals throw, which falls into the catch and shows the server error dialog.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))

                        await Navigation.PopModalAsync();
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            var (ok, list) = await HandleWebRequest(CertificateequivalencyHigherEducationWebRequest.Instance.GetFollowUp());
            // A status that parses as an int defined in ServiceStatusEnum is replaced by that
            // member's name, so "2" becomes the name of member 2 if it exists. Non-numeric or
            // undefined codes are kept as received.
            list?.ForEach(x => x.Status = int.TryParse(x.Status, out var s) && Enum.IsDefined(typeof(ServiceStatusEnum), s) ? ((ServiceStatusEnum)s).ToString() : x.Status);
            // A null result becomes an empty list, so bindings never receive null.
            FollowUpList = list ?? new List<EquivalencyApplicationFollowUpUiModel>();

        }
    }
}
