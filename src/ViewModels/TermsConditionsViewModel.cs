/*
 * Loads terms-and-conditions content from the server and exposes it as an HTML document for the
 * page to render, plus a command that navigates back. Init shows the CallApi busy indicator,
 * fetches on a background task, and wraps the content in an html/body shell whose direction and
 * alignment follow the saved language. The indicator is hidden in a finally block whatever the
 * outcome.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Prism.Commands;
using Prism.Navigation;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Terms conditions view model.
    /// </summary>
    public class TermsConditionsViewModel : ViewModelBase
    {
        #region Private Variables
        PageNavigationService _navigationService;

        /// <summary>
        /// Holds the full HTML string, or an empty string when the server sent no content.
        /// </summary>
        string _TermsConditionsDetails;
        #endregion

        #region Properties

        /// <summary>
        /// The T's and C's' details.
        /// </summary>
        public string TermsConditionsDetails
        {
            get
            {
                return _TermsConditionsDetails;
            }

            set
            {
                _TermsConditionsDetails = value;
                RaisePropertyChanged(nameof(TermsConditionsDetails));
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Created on first access of BackCommand and reused afterwards, so every binding gets the
        /// same command instance.
        /// </summary>
        DelegateCommand _BackCommand;
        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>The back command.</value>
        public DelegateCommand BackCommand =>
                                  _BackCommand ?? (_BackCommand = new DelegateCommand(() =>
                                  {
                                      On_BackTapped();
                                  }));
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:JaldeZo.ViewModels.TermsConditionsViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>

        public TermsConditionsViewModel(PageNavigationService navigationService) : base(null)
        {
            // The base class receives null, so this field is the only navigation service used for
            // going back.
            _navigationService = navigationService;
        }

        #endregion


        #region initialize
        public async Task Init()
        {
            // Load the call api response and assign into TermsConditionsDetails.
            CallApi.Show();
            try
            {
            // The request and HTML building run on a thread-pool task, and Init completes only
            // after that task finishes.
            await Task.Run(async () =>
            {
                var response = await CallApi.GetTermsConditions();
                // A non-success status, compared case-insensitively, shows a server error alert,
                // but execution still continues to the content checks below.
                if (response.status.ToLower() != "success")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                                                 ApplicationResource.ErrorTitle,
                                                                 ApplicationResource.servererror,
                                                                 ApplicationResource.OK);
                }

                // A missing details object or empty content clears the text instead of producing
                // an empty HTML shell.
                if (response.TermsConditionsDetails == null || string.IsNullOrEmpty(response.TermsConditionsDetails.content))
                {
                    TermsConditionsDetails = string.Empty;
                    return;
                }

                // The saved language "ar" gets a right-to-left, right-aligned body; any other
                // value, including none, gets left-to-right.
                if (Settings.SavedLanguage == "ar")
                {
                    TermsConditionsDetails = "<html dir=\"rtl\"><head></head><body style=\"font-size:18px;text-align: right;background: Transparent !important;direction:rtl;\">" + response.TermsConditionsDetails.content + "</body></html>";
                }
                else
                {
                    TermsConditionsDetails = "<html dir=\"ltr\"><head></head><body style=\"font-size:18px;text-align: left;background: Transparent !important;direction:ltr;\">" + response.TermsConditionsDetails.content + "</body></html>";

                }

            }
                                     );
            }
            finally
            {
                // Runs even when the request or alert throws, so the busy indicator is dismissed
                // on every path.
                CallApi.Hide();
            }
        }
        #endregion

        #region private Methods

        /// <summary>
        /// Ons the back command.
        /// </summary>
        private void On_BackTapped()
        {
            // The returned task is not awaited, so the command returns before navigation
            // completes.
            _navigationService.GoBackAsync();
        }
        #endregion
    }
}
