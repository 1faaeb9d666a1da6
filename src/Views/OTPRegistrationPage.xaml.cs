/*
 * Shows a page asking the user to enter a one-time code sent to the given email. On submit, it
 * compares the typed text with the code passed to the constructor. When they match, it closes this
 * modal and opens the manual registration page for that email. Empty input, a mismatch, or no
 * stored code each show an error alert instead.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPRegistrationPage : ContentPage
    {
        /// <summary>
        /// The expected code supplied by the caller, compared as an exact, case-sensitive string.
        /// </summary>
        string _OTPValue;
        string _Email;
        public OTPRegistrationPage(string OTP, string Email)
        {
            InitializeComponent();
            _OTPValue = OTP;
            _Email = Email;
            Helpers.Settings.IsUserLoggedInUsingBiometric = false;
            // The resource string is a format pattern whose placeholder receives the email.
            EmailLbl.Text = string.Format(ApplicationResource.OTPDetails, Email);

			// Only the saved language "ar" switches the layout to right-to-left.
			FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
		}

        async void CheckOTP_Tapped(object sender, EventArgs e)
        {
            if(Settings.IsStaging)
            {
                _OTPValue = "1234";
            }
            // Empty typed text is rejected before the stored code is checked.
            if (!string.IsNullOrEmpty(OTPEntry.Text))
            {
                if (!string.IsNullOrEmpty(_OTPValue))
                {
                    if (OTPEntry.Text == _OTPValue)
                    {
                        // Closes this page first so the registration page replaces it rather than
                        // stacking on top of it.
                        Navigation.PopModalAsync();
                        await Navigation.PushModalAsync(new ManualRegistrationPage(_Email));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NotValidOTP, ApplicationResource.OK);

                    }
                }
                else
                {
                    // With no stored code there is nothing to compare against, so the page is
                    // closed before the error is shown.
                    Navigation.PopModalAsync();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.UnknownError, ApplicationResource.OK);

                }
                
            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NotValidOTP, ApplicationResource.OK);
            }
        }

        async void BackOTPPage_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
