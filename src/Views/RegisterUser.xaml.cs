/*
 * Code-behind for a registration page with two sign-up paths. When the user has not signed in
 * through UAE Pass, it checks that the terms are accepted and the email is valid, registers the
 * email, and then opens an OTP page with the returned token. When the user is already signed in
 * through UAE Pass, it runs the view model's register command, builds a profile from the stored
 * UAE Pass user info, sends it, and navigates to the user profile page. The view model's IsClicked
 * flag guards the register handler against repeated taps, and its finally block always calls
 * CheckClickable(800).
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.UAEPass;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterUser : ContentPage
    {
        /// <summary>
        /// Resolved from the container and also set as BindingContext, so the cast at the register
        /// command refers to this same instance.
        /// </summary>
        RegisterUserViewModel vm;

        public RegisterUser()
        {
            InitializeComponent();

            vm = AppClient.CurrentContainer.Resolve<RegisterUserViewModel>();
			BindingContext = vm;

            // Only a saved language of "ar" gives right-to-left layout and the Arabic sign-up
            // image; any other value, including null, gives left-to-right and English.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            uaePassSignUpButton.Source = Settings.SavedLanguage == "ar" ? "UAEPassSignUpAr" : "UAEPassSignUpEn";

            // A UAE Pass user keeps the email from that sign-in, so the entry is read-only, the
            // UAE Pass button is hidden, and the terms grid is shown.
            if (Settings.ISLogedInByUAEPass)
            {
                entryemail.IsReadOnly = true;
                UAEPassButton.IsVisible = false;
                termsGrid.IsVisible = true;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Text-to-speech is stopped both when the page appears and when it disappears, so
            // speech does not carry over between pages.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private async void Reister_Tapped(object sender, EventArgs e)
        {
            try
            {
                // IsClicked is set before the first await, so a second tap during the registration
                // call sees true and does nothing.
                if (vm.IsClicked == false)
                {
                    vm.IsClicked = true;

                    if (!Settings.ISLogedInByUAEPass)
                    {
                        // The early return still runs the finally block, which hides the busy
                        // indicator and calls CheckClickable.
                        if (vm.TermsChecked == false)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.ValidationTermsConditions, ApplicationResource.OK);
                            return;
                        }

                        if (ValidationUtils.isEmail(entryemail.Text))
                        {
                            CallApi.Show();
                            var responce = await GeneralController.UserRegistration(new registrationModel { Email = entryemail.Text.Trim(), IsValidToken = false });
                            CallApi.Hide();
                            // Success requires status 200 and an empty message. A missing token
                            // then shows the validation-email alert, and any other response shows
                            // the email-not-found alert.
                            if (responce.Status == 200 && string.IsNullOrEmpty(responce.message))
                            {
                                if (!string.IsNullOrEmpty(responce.Token))
                                {
                                    Settings.IsRegistrationUAEPass = false;
                                    // The pop is not awaited. This page closes and the OTP page is
                                    // pushed with the token and the trimmed email.
                                    Navigation.PopModalAsync();
                                    await Navigation.PushModalAsync(new OTPRegistrationPage(responce.Token, entryemail.Text.Trim()));
                                    return;
                                }

                                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.EmailNotFound, ApplicationResource.Validation_email, ApplicationResource.OK);
                                return;
                            }

                            await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.EmailNotFound, ApplicationResource.EmailNotFound, ApplicationResource.OK);
                        }
                        else
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertError, ApplicationResource.Validation_correctEmail, ApplicationResource.OK);
                        }
                    }
                    else
                    {
                        string msg = string.Format("{0} ", ApplicationResource.RegisterSuccess);
                        // The busy indicator stays up through the register command, the country
                        // lookup and the profile call, and it is hidden at several exits.
                        CallApi.Show();

                        // The profile update and navigation run only when the register command
                        // returns true. Otherwise the method falls through to finally.
                        if (await (this.BindingContext as RegisterUserViewModel).registerCommand())
                        {
                            // Without stored UAE Pass user info, no profile is sent and no
                            // navigation happens.
                            if (Settings.UAEPassUserInfo != null)
                            {
                                var countries = await ConfigurationController.GetCountries();

                                if (countries != null)
                                {
                                    var country = countries.Where(x => x.CountryCode == Settings.UAEPassUserInfo.NationalityEn).FirstOrDefault();

                                    if (country != null)
                                    {
                                        var countryId = country.Id.ToString();
                                    }
                                }

                                try
                                {
                                    string mobile = "";
                                    string areaCode = "";
                                    // The area code and number are cut from the raw Mobile value,
                                    // not the stripped one. For example, "0501234567" gives "050"
                                    // and "1234567", "00971501234567" and "971501234567" both give
                                    // "050" and "1234567", and "+971501234567" matches none of the
                                    // prefixes, so mobile becomes "971501234567" with an empty
                                    // area code. A value too short for these offsets makes
                                    // Substring throw, and the catch below handles it.
                                    if (!string.IsNullOrEmpty(Settings.UAEPassUserInfo.Mobile))
                                    {
                                        mobile = Settings.UAEPassUserInfo.Mobile.Replace("-", "").Replace("+", "").Trim();
                                        if (Settings.UAEPassUserInfo.Mobile.Length == 10 && Settings.UAEPassUserInfo.Mobile.StartsWith("05"))
                                        {
                                            areaCode = Settings.UAEPassUserInfo.Mobile.Substring(0, 3);
                                            mobile = Settings.UAEPassUserInfo.Mobile.Substring(3);
                                        }
                                        else if (Settings.UAEPassUserInfo.Mobile.StartsWith("00971"))
                                        {
                                            areaCode = "0" + Settings.UAEPassUserInfo.Mobile.Substring(5, 2);
                                            mobile = Settings.UAEPassUserInfo.Mobile.Substring(7);
                                        }
                                        else if (Settings.UAEPassUserInfo.Mobile.StartsWith("971"))
                                        {
                                            areaCode = "0" + Settings.UAEPassUserInfo.Mobile.Substring(3, 2);
                                            mobile = Settings.UAEPassUserInfo.Mobile.Substring(5);
                                        }
                                    }

                                    var nationalityId = (await ConfigurationController.GetCountries())?.Where(x => x.CountryCode == Settings.UAEPassUserInfo.NationalityEn).FirstOrDefault()?.Id.ToString();

                                    // With saved language "ar", FirstName and LastName use the
                                    // English value and fall back to Arabic if it is empty; any
                                    // other language uses the Arabic value. GenderId is 0 for null
                                    // or "unknown" in any case, 1 for "male", and 2 for anything
                                    // else. The Emirates ID is normalised by CheckEmirateID, and a
                                    // null result becomes "".
                                    await UAEPassController.CreateOrUpdateProfileUAEPass(new UAEPass.ProfileUAEPassModel
                                    {
                                        UaePassid = Settings.UAEPassUserInfo.Uuid,
                                        UaePassUserType = Settings.UAEPassUserInfo.UserType ?? "",

                                        UaePassFullNameAr = Settings.UAEPassUserInfo.FullNameAR ?? "",
                                        UaePassFullNameEn = Settings.UAEPassUserInfo.FullNameEN ?? "",
                                        UaePassFirstNameAr = Settings.UAEPassUserInfo.FirstNameAR ?? "",
                                        UaePassFirstNameEn = Settings.UAEPassUserInfo.FirstNameEN ?? "",

                                        UaePassLastNameAr = Settings.UAEPassUserInfo.LastNameAR ?? "",
                                        UaePassLastNameEn = Settings.UAEPassUserInfo.LastNameEN ?? "",

                                        FirstName = Settings.SavedLanguage == "ar" ? string.IsNullOrEmpty(Settings.UAEPassUserInfo.FirstNameEN) ? Settings.UAEPassUserInfo.FirstNameAR : Settings.UAEPassUserInfo.FirstNameEN : Settings.UAEPassUserInfo.FirstNameAR,
                                        SecondName = "",
                                        LastName = Settings.SavedLanguage == "ar" ? string.IsNullOrEmpty(Settings.UAEPassUserInfo.LastNameEN) ? Settings.UAEPassUserInfo.LastNameAR : Settings.UAEPassUserInfo.LastNameEN : Settings.UAEPassUserInfo.LastNameAR,

                                        Email = Settings.UAEPassUserInfo.Email ?? "",
                                        UaePassMobile = Settings.UAEPassUserInfo.Mobile ?? "",
                                        UaePassNationalityEn = Settings.UAEPassUserInfo.NationalityEn ?? "",
                                        UaePassNationalityAr = Settings.UAEPassUserInfo.NationalityAR ?? "",
                                        UaePassResidencyType = Settings.UAEPassUserInfo.ResidencyNumber ?? "",

                                        Mobile = mobile ?? "",
                                        MobileAreaCode = areaCode ?? "",

                                        GenderId = (Settings.UAEPassUserInfo.Gender ?? "unknown").ToLower() != "unknown" ? Settings.UAEPassUserInfo.Gender.ToLower() == "male" ? 1 : 2 : 0,
                                        UaePassEmail = Settings.UAEPassUserInfo.Email ?? "",
                                        UserName = Settings.UAEPassUserInfo.Email ?? "",

                                        EiDnumber = CheckEmirateID(Settings.UAEPassUserInfo.Idn) ?? "",
                                        EmirateId = 0,
                                        Address = "",
                                        Phone = "",
                                        UaePassDateOfBirth = "",
                                        UaePassEidVerified = CheckEmirateID(Settings.UAEPassUserInfo.Idn) ?? "",
                                        UaePassEidUnverified = "",
                                        UaePassIdCardExpiryDate = "",
                                        UaePassResidencyExpiryDate = "",
                                    });
                                }
                                catch (Exception ex)
                                {
                                    // Any failure in number parsing, the country lookup or the
                                    // profile call shows the update-failed alert and returns
                                    // before navigation, and finally still runs.
                                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.UpdateProfileFailed, ApplicationResource.OK);

                                    CommonUtils.ReportException(ex);
                                    return;
                                }

                                // IsRegistration is set only after the navigation to UserProfile
                                // has been awaited.
                                await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("UserProfile", UriKind.Relative));
                                UserProfileViewModel.IsRegistration = true;
                            }

                            CallApi.Hide();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the inner try, including from the email path and the register
                // command, are reported here and not shown to the user.
                CommonUtils.ReportException(ex);
                CallApi.Hide();
                return;
            }
            finally
            {
                // This block runs on every exit, including the early returns.
                CallApi.Hide();
                vm.CheckClickable(800);
            }
        }

        /// <summary>
        /// A 15-character ID without dashes is split into groups of 3, 4, 7 and 1 characters, so
        /// "784199012345671" becomes "784-1990-1234567-1". Characters past the fifteenth are
        /// dropped, and an ID that already contains a dash is returned as it is.
        /// </summary>
        private string CheckEmirateID(string idn)
        {
            try
            {
                if (!idn.Contains("-"))
                {
                    string result = idn.Substring(0, 3) + "-" + idn.Substring(3, 4) + "-" + idn.Substring(7, 7) + "-" + idn.Substring(14, 1);
                    return result;
                }

                return idn;
            }
            catch(Exception ex)
            {
                CommonUtils.ReportException(ex);
                return idn;
            }
        }

        private void Entryemail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The separate email label is visible only while the entry is empty, so it acts as a
            // placeholder.
            if (string.IsNullOrEmpty(entryemail.Text))
                TXtEmail.IsVisible = true;
            else
                TXtEmail.IsVisible = false;
        }

        private void Terms_Tapped(object sender, EventArgs e)
        {
            // The terms page is pushed modally without awaiting.
            Navigation.PushModalAsync(new Terms());
        }

        async void SignUpWithSmartPass(object sender, EventArgs e)
        {
            try
            {
                // The authenticator is initialised and cookies are cleared through the platform
                // service before the UAE Pass web view is opened. Errors are only logged, so the
                // user sees no alert.
                UAEPassAuthenticator.Instance().Initialize();
                DependencyService.Get<IUAEPassAuthentication>().ClearAllCookies();
                await this.Navigation.PushModalAsync(new UAEPassWebView(true));
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
