/*
 * Fetches terms-and-conditions text on a background task and publishes it through a bindable
 * property. Init only forwards to SetTermsAndConditions, which shows the CallApi busy indicator
 * and reads the nested content. It then either stores that content or shows a failure alert,
 * hiding the indicator on both of those paths.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Prism.Navigation;
using System.Threading.Tasks;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Terms view model.
    /// </summary>
    public class TermsViewModel : ViewModelBase
    {
        #region Properties

        string _termsAndConditions;
        /// <summary>
        /// Gets or sets the terms and conditions.
        /// </summary>
        /// <value>The terms and conditions.</value>
        public string TermsAndConditions
        {
            get { return _termsAndConditions; }
            set
            {
                _termsAndConditions = value;
                // Raises a change notification on every set, even when the value is unchanged.
                RaisePropertyChanged(nameof(TermsAndConditions));
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="T:JaldeZo.ViewModels.TermsViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        public TermsViewModel(PageNavigationService navigationService) : base(navigationService)
        {
        }
        #endregion

        #region Initialize
        public async Task Init()
        {
            await SetTermsAndConditions();
        }
        #endregion

        #region private Methods

        /// <summary>
        /// Sets the terms and conditions.
        /// </summary>
        async Task SetTermsAndConditions()
        {
            CallApi.Show();
            await Task.Run(() =>
            {
                // Null-conditional access turns a null response or null TermsConditions into a
                // null string, which the check below treats the same as blank or whitespace
                // content.
                var response = CallApi.GetTermsAndConditions()?.TermsConditions?.Content;
                if (string.IsNullOrWhiteSpace(response))
                {
                    // The alert call is not awaited, so the indicator is hidden and the task ends
                    // without waiting for the alert.
                    CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                                                     ApplicationResource.ErrorTitle,
                                                                     ApplicationResource.FailedTermsAndConditions,
                                                                     ApplicationResource.OK);
                    CallApi.Hide();
                                    
                    return;
                }

                // On success the raw content is stored as-is, with no HTML wrapping.
                TermsAndConditions = response;
                CallApi.Hide();
            });
        }
        #endregion
        
    }
}
