/*
 * Loads the privacy policy from the server and exposes it as an HTML string ready for display,
 * with a back command that returns to the previous page. Init must be called to fill
 * PrivatePolicyDetails. It shows a loader, runs the request on a background task and hides the
 * loader in a finally block, even when the request fails.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class PrivacyPolicyViewModel : ViewModelBase
    {
        PageNavigationService _navigationService;
        string _PrivatePolicyDetails;
        public string PrivatePolicyDetails
        {
            get { return _PrivatePolicyDetails; }
            set
            {
                _PrivatePolicyDetails = value;
                RaisePropertyChanged("PrivatePolicyDetails");
            }
        }
        DelegateCommand _BackCommand;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(() =>
            {
                On_BackTapped();
            }));

        public PrivacyPolicyViewModel(PageNavigationService navigationService)
            : base(null)
        {
            _navigationService = navigationService;
        }

        public async Task Init()
        {
            CallApi.Show();

            try
            {
            await Task.Run(async () =>
            {
                var response = await CallApi.GetPrivacyPolicy();
                // A status other than "success", in any letter case, only raises an alert; the
                // content is still checked below.
                if (response.status.ToLower() != "success")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                }
                // A missing policy or empty content gives an empty string rather than an empty
                // HTML page.
                if (response.PrivatePolicy == null || string.IsNullOrEmpty(response.PrivatePolicy.content))
                {
                    PrivatePolicyDetails = string.Empty;
                }
                else
                {
                    // Arabic gets a right-to-left page; every other language gets left-to-right,
                    // with the same font size and transparent background.
                    if (JaldeZo.Helpers.Settings.SavedLanguage == "ar")

                        PrivatePolicyDetails = "<html dir=\"rtl\"><head></head><body style=\"font-size:18px;text-align: right;background: Transparent !important;direction:rtl;\">" + response.PrivatePolicy.content + "</body></html>";
                    else
                        PrivatePolicyDetails = "<html dir=\"ltr\"><head></head><body style=\"font-size:18px;text-align: left;background: Transparent !important;direction:ltr;\">" + response.PrivatePolicy.content + "</body></html>";
                }
            });
            }
            catch (Exception ex)
            {
                // Errors are reported and not rethrown, so callers of Init never receive them.
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }
        void On_BackTapped()
        {
            // The navigation task is started but not awaited.
            _navigationService.GoBackAsync();
        }
    }
}
