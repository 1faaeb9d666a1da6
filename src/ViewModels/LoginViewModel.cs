/*
 * Drives a login screen that signs a user in by email and password, by fingerprint or face
 * recognition, or through UAE Pass, and then goes back to the previous page and broadcasts
 * "UpdateDashboardPage" over MessagingCenter. The constructor starts the device capability check,
 * may show the biometric prompt at once, and subscribes to three MessagingCenter messages that
 * carry UAE Pass authorization codes or states. Each path that completes a login writes the same
 * shared state: the login flag in CrossSecureStorage, the static Settings flags, and a cleared
 * DataManager<Boolean> cache. Credential login runs through LoginAPI, which both Login_tap and the
 * biometric prompt in TapOnTouchId call; TapOnTouchId takes the UAE Pass route instead when
 * Settings holds a UAE Pass UUID. CallApi.Show and CallApi.Hide toggle a busy indicator around the
 * network sequences in the message handlers and in LoginAPI, and Hide is repeated in catch and
 * finally blocks so that failures also clear it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.DependencyServices;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Resources;
using JaldeZo.UAEPass;
using JaldeZo.Views;
using UserProfile = JaldeZo.API.Model.UserProfile;
using Plugin.Connectivity;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.Permissions;
using Plugin.SecureStorage;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Prism view model for the login page. Bound properties go through SetProperty so the page is
    /// told about changes.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept as the concrete PageNavigationService that was injected and also passed to the base
        /// class. All navigation here goes through it: going back after a login, RegisterUser,
        /// RecoverPassword and the absolute DashboardPage route.
        /// </summary>
        PageNavigationService _navigationService;
        DelegateCommand _forgetPassword_tap;
        DelegateCommand _login_tap;
        /// <summary>
        /// Backing fields for Password and Email. LoginAPI writes password directly when it loads
        /// saved credentials, and ValidateData reads these fields rather than the properties.
        /// </summary>
        string password;
        string email;
        /// <summary>
        /// Holds the last validation message. LoginAPI fills it and shows it in an alert.
        /// </summary>
        string _errorLabel;
        DelegateCommand _register_tap;
        DelegateCommand _skip_tap;
        IPageDialogService _pageDialogService;
        private string _Title;

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// </summary>
        public DelegateCommand ForgetPassword_tap => _forgetPassword_tap ?? (_forgetPassword_tap = new DelegateCommand(forgetPasswordCommand));

        /// <summary>
        /// Bound validation text. Its setter raises a change notification, so the page can show the
        /// message as well as the alert.
        /// </summary>
        public string errorLabel
        {
            get { return _errorLabel; }
            set
            {
                SetProperty(ref _errorLabel, value);
            }
        }
        /// <summary>
        /// Each tap command is built once and cached in its backing field. BaseCommandHandler gets
        /// the action and a second delegate that reads CommonUtils.IsNavigating. This action calls
        /// loginCommand without awaiting the returned task.
        /// </summary>
        public DelegateCommand Login_tap => _login_tap ?? (_login_tap = new BaseCommandHandler(() => loginCommand(), () => CommonUtils.IsNavigating));
        public DelegateCommand Register_tap => _register_tap ?? (_register_tap = new BaseCommandHandler(() => registerCommand(), () => CommonUtils.IsNavigating));
        public DelegateCommand Skip_tap => _skip_tap ?? (_skip_tap = new BaseCommandHandler(() => skipCommand(), () => CommonUtils.IsNavigating));

        /// <summary>
        /// CheckAuthAvailability is started without being awaited. The constructor goes on while
        /// the device check runs, and IsBiometricAvailable, ActivateFingerPrintOrFaceText and
        /// BiometricImage are filled in later.
        /// </summary>
        public LoginViewModel(PageNavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            
            
            
            CheckAuthAvailability();
            // When the last login used biometrics, remember-me is switched off and the biometric
            // prompt opens right away. On success it logs in through the stored UAE Pass UUID or
            // through the saved credentials.
            if (Settings.IsUserLoggedInUsingBiometric)
            {
                Settings.IsRememberMe = false;
                TapOnTouchId();
            }
            // Handles the authorization code from a UAE Pass sign-in. It exchanges the code for an
            // access token, reads the user's UAE Pass data, and calls CheckUAEPassID with its
            // UUID. A response with a token logs in directly. Otherwise the user can link an
            // existing account through a popup or be sent to RegisterUser.
            MessagingCenter.Subscribe<string>(this, "UAEPass_code", async (code) =>
            {
                try
                {
                    // Shown here and hidden again in the finally block at the end of this handler,
                    // so the indicator clears whichever branch exits.
                    CallApi.Show();
                    if (!string.IsNullOrEmpty(code))
                    {

                        var AccessToken = await UAEPassAuthenticator.Instance().GetAccessToken(code);
                        // A null token ends the flow with no alert; the else branch below only
                        // hides the indicator.
                        if (AccessToken != null)
                        {

                            var itemData = await UAEPassAuthenticator.Instance().UAEPassUserInfoData(AccessToken.Access_token);
                            if (itemData != null)
                            {
                                var response = await UAEPassController.CheckUAEPassID(itemData.Uuid);
                                // Status 200 with a non-null token is treated as an existing
                                // account for this UUID, so the app logs in as that account
                                // without asking for a password.
                                if (response != null && response.Status == 200 && response.AccessToken != null)
                                {
                                    try
                                    {
                                        
                                        CallApi.Show();
                                        if (!string.IsNullOrEmpty(response.AccessToken))
                                        {
                                            // The token is stored in Settings and sent to
                                            // UpdateToken before the profile update and the
                                            // profile fetch below.
                                            Settings.AccessToken = response.AccessToken;
                                            await UAEPassController.UpdateToken(response.AccessToken);
                                            // The cached DataManager<Boolean> data is cleared and
                                            // the secure-storage login flag is set to "true". The
                                            // other login paths in this class take the same steps.
                                            DataManager<Boolean>.Instance.DeleteAll();
                                            CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                            Settings.ISLogedIn = true;
                                            Settings.ISLogedInByUAEPass = true;
                                            if (itemData != null)
                                            {
                                                try
                                                {
                                                    string mobile = "";
                                                    string areaCode = "";
                                                    var isSameUser = Settings.SavedUserName == itemData.Email;
                                                    // Removes "-" and "+" and splits the number into an
                                                    // area code and a local part. Traced: "0501234567"
                                                    // gives areaCode "050" and mobile "1234567".
                                                    // "+971-50-1234567" becomes "971501234567", takes
                                                    // the "971" branch and also gives "050" and
                                                    // "1234567". "00971501234567" gives the same pair.
                                                    // Any other format leaves both empty, while
                                                    // UaePassMobile still carries the cleaned number,
                                                    // because itemData.Mobile is overwritten here.
                                                    if (!string.IsNullOrEmpty(itemData.Mobile))
                                                    {
                                                        itemData.Mobile = itemData.Mobile.Replace("-", "").Replace("+", "").Trim();
                                                        if (itemData.Mobile.Length == 10 && itemData.Mobile.StartsWith("05"))
                                                        {
                                                            areaCode = itemData.Mobile.Substring(0, 3);
                                                            mobile = itemData.Mobile.Substring(3);
                                                        }
                                                        else if (itemData.Mobile.StartsWith("00971"))
                                                        {
                                                            areaCode = "0" + itemData.Mobile.Substring(5, 2);
                                                            mobile = itemData.Mobile.Substring(7);
                                                        }
                                                        else if (itemData.Mobile.StartsWith("971"))
                                                        {
                                                            areaCode = "0" + itemData.Mobile.Substring(3, 2);
                                                            mobile = itemData.Mobile.Substring(5);
                                                        }
                                                    }
                                                    string nationality = String.IsNullOrEmpty(itemData.NationalityEn) ? null : (await ConfigurationController.GetCountries()).FirstOrDefault(x => x.CountryCode == itemData.NationalityEn)?.Id.ToString();

                                                    // Builds the profile from the UAE Pass data. First
                                                    // and last names are Arabic when the saved language
                                                    // is "ar" and English otherwise. GenderId is
                                                    // compared in lower case: 0 for "unknown", 1 for
                                                    // "male" and 2 for any other value. EiDnumber goes
                                                    // through CheckEmirateID, and UserName comes from
                                                    // the CheckUAEPassID response. If any step in this
                                                    // block throws, the catch below reports it and the
                                                    // login still goes on to the profile fetch.
                                                    var response2 = await UAEPassController.CreateOrUpdateProfileUAEPass(new ProfileUAEPassModel()
                                                    {

                                                        UaePassid = itemData.Uuid,
                                                        UaePassUserType = itemData.UserType,
                                                        UaePassFullNameAr = itemData.FullNameAR,
                                                        UaePassFullNameEn = itemData.FullNameEN,
                                                        UaePassFirstNameAr = itemData.FirstNameAR,
                                                        UaePassFirstNameEn = itemData.FirstNameEN,
                                                        UaePassLastNameAr = itemData.LastNameAR,
                                                        UaePassLastNameEn = itemData.LastNameEN,
                                                        FirstName = Settings.SavedLanguage == "ar" ? itemData.FirstNameAR : itemData.FirstNameEN,
                                                        SecondName = "",
                                                        LastName = Settings.SavedLanguage == "ar" ? itemData.LastNameAR : itemData.LastNameEN,
                                                        Email = itemData.Email,
                                                        UaePassMobile = itemData.Mobile,
                                                        UaePassNationalityEn = itemData.NationalityEn,
                                                        UaePassNationalityAr = itemData.NationalityAR,
                                                        UaePassResidencyType = itemData.ResidencyNumber,
                                                        Mobile = mobile,
                                                        MobileAreaCode = areaCode,
                                                        GenderId = itemData.Gender.ToLower() != "unknown" ? itemData.Gender.ToLower() == "male" ? 1 : 2 : 0,
                                                        UaePassEmail = itemData.Email,
                                                        UserName = response.UserInfo.Username,
                                                        EiDnumber = CheckEmirateID(itemData.Idn),
                                                        EmirateId = 0,
                                                        Address = string.Empty,
                                                        Phone = string.Empty,
                                                        UaePassDateOfBirth = String.Empty,
                                                        UaePassEidUnverified = String.Empty,
                                                        UaePassEidVerified = String.Empty,
                                                        UaePassIdCardExpiryDate = String.Empty,
                                                        UaePassResidencyExpiryDate = String.Empty
                                                    });
                                                    // A null result undoes the login just made. The
                                                    // token is cleared in Settings and through
                                                    // UpdateToken, the biometric and login flags are
                                                    // reset, and the secure-storage flag is set to
                                                    // "false". Then the dashboard is told to refresh and
                                                    // the page goes back, so the user leaves the screen
                                                    // logged out.
                                                    if (response2 == null)
                                                    {
                                                        Settings.AccessToken = null;
                                                        await UAEPassController.UpdateToken(null);
                                                        Settings.IsUserLoggedInUsingBiometric = false;
                                                        DataManager<Boolean>.Instance.DeleteAll();
                                                        CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "false");
                                                        Settings.ISLogedIn = false;
                                                        MessagingCenter.Send<string>("Update", "UpdateDashboardPage");

                                                        Device.BeginInvokeOnMainThread(async () =>
                                                        {
                                                            await _navigationService.GoBackAsync();
                                                        });
                                                        return;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtils.ReportException(ex);
                                                }
                                            }
                                            // Reached after the profile update, or after its
                                            // exception was reported. The stored user name is
                                            // replaced only when the fetched profile has one. The
                                            // stored password is set to empty, because this login
                                            // did not use one.
                                            UserProfile getProfile = await UsersController.GetUserProfile();
                                            Settings.IsUserLoggedInUsingBiometric = false;
                                            CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                            if (!String.IsNullOrEmpty(getProfile.UserName))
                                            {
                                                CrossSecureStorage.Current.SetValue(Settings.UserNameKey, getProfile.UserName);
                                            }
                                            Settings.email = getProfile.Email;
                                            CrossSecureStorage.Current.SetValue(Settings.PasswordKey, string.Empty);
                                            CallApi.Hide();
                                            MessagingCenter.Send<string>("Update", "UpdateDashboardPage");
                                            // Navigation is posted to the main thread with
                                            // BeginInvokeOnMainThread, as with every navigation
                                            // that follows a network call in this class.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await _navigationService.GoBackAsync();
                                            });
                                        }
                                        else
                                        {
                                            // Reached only when the token is an empty string,
                                            // because the outer condition already ruled out null.
                                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, "Unithrized from ELLATEC", ApplicationResource.OK, null);

                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtils.ReportException(ex);
                                    }
                                    finally
                                    {
                                        CallApi.Hide();
                                    }



                                    // Returning here skips the handling for unlinked accounts
                                    // below. The finally blocks still hide the indicator.
                                    return;

                                }
                                // Reached when CheckUAEPassID returned null, a status other than
                                // 200, or no token. This case is handled as a UUID with no linked
                                // account.
                                Console.WriteLine($"UAE_Pass {response?.UserInfo}");
                                CallApi.Hide();
                                // Asks whether the user already has an account. Yes opens the
                                // linking popup; no falls through to the registration step below.
                                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, ApplicationResource.DoYouHaveAccountUAEPass, ApplicationResource.Yes, ApplicationResource.No))
                                {
                                    // The popup's OK command reads its email and password entries
                                    // into locals that hide the class's email and password fields.
                                    // Both must be non-empty, or the login error appears and no
                                    // request is sent.
                                    var loginUAEPassPopUp = new LoginUAEPassPopUp("");
                                    loginUAEPassPopUp.OkayCommand = new Command(async () =>
                                    {
                                        try
                                        {
                                            var email = loginUAEPassPopUp.EmailEntry.Text;
                                            var password = loginUAEPassPopUp.EntryPassword.Text;
                                            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
                                            {
                                                CallApi.Show();
                                                // The typed email is sent as both Email and
                                                // Username, together with the UUID from the UAE Pass
                                                // data.
                                                var linkUserWithUAEPassRsponse = await UAEPassController.LinkUserWithUAEPass(new LinkUserWithUAEPass
                                                {
                                                    Email = email,
                                                    Username = email,
                                                    Password = password,
                                                    UAEPassId = itemData.Uuid
                                                });
                                                if (linkUserWithUAEPassRsponse != null)
                                                {

                                                    // A response without a token shows the login error
                                                    // and leaves the popup open, because PopAsync is
                                                    // called only on the token branch.
                                                    if (!string.IsNullOrEmpty(linkUserWithUAEPassRsponse.AccessToken))
                                                    {

                                                        // The popup is closed before UpdateToken runs, so a
                                                        // failure after this point shows its alert with the
                                                        // popup already gone.
                                                        await PopupNavigation.Instance.PopAsync();
                                                        CallApi.Show();
                                                        // UpdateToken's boolean result decides the outcome:
                                                        // false shows the data-fetch error instead of
                                                        // logging in.
                                                        if (await UAEPassController.UpdateToken(linkUserWithUAEPassRsponse.AccessToken))
                                                        {
                                                            try
                                                            {
                                                                // Same login steps as the branch for a known
                                                                // account, except that the stored user name is the
                                                                // email typed in the popup.
                                                                DataManager<Boolean>.Instance.DeleteAll();
                                                                CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                                                CrossSecureStorage.Current.SetValue(Settings.UserNameKey, email);
                                                                CrossSecureStorage.Current.SetValue(Settings.PasswordKey, string.Empty);
                                                                Settings.ISLogedIn = true;
                                                                Settings.ISLogedInByUAEPass = true;
                                                                Settings.email = this.Email;
                                                                try
                                                                {
                                                                    string mobile = "";
                                                                    string areaCode = "";
                                                                    // Same mobile split as the first handler, except
                                                                    // that a format it does not recognize keeps the
                                                                    // whole cleaned number as mobile with an empty area
                                                                    // code. For example, "1234567" stays "1234567".
                                                                    if (!string.IsNullOrEmpty(itemData.Mobile))
                                                                    {
                                                                        itemData.Mobile = itemData.Mobile.Replace("-", "").Replace("+", "").Trim();
                                                                        if (itemData.Mobile.Length == 10 && itemData.Mobile.StartsWith("05"))
                                                                        {
                                                                            areaCode = itemData.Mobile.Substring(0, 3);
                                                                            mobile = itemData.Mobile.Substring(3);
                                                                        }
                                                                        else if (itemData.Mobile.StartsWith("00971"))
                                                                        {
                                                                            areaCode = "0" + itemData.Mobile.Substring(5, 2);
                                                                            mobile = itemData.Mobile.Substring(7);
                                                                        }
                                                                        else if (itemData.Mobile.StartsWith("971"))
                                                                        {
                                                                            areaCode = "0" + itemData.Mobile.Substring(3, 2);
                                                                            mobile = itemData.Mobile.Substring(5);
                                                                        }
                                                                        else
                                                                        {
                                                                            mobile = itemData.Mobile;
                                                                        }
                                                                    }
                                                                    string nationality = (await ConfigurationController.GetCountries()).FirstOrDefault(x => x.CountryCode == itemData.NationalityEn)?.Id.ToString();

                                                                    // Same profile fields as the first handler, but
                                                                    // UserName is the email typed in the popup. An
                                                                    // exception here is reported, and the login still
                                                                    // completes below.
                                                                    await UAEPassController.CreateOrUpdateProfileUAEPass(new ProfileUAEPassModel()
                                                                    {
                                                                        UaePassid = itemData.Uuid,
                                                                        UaePassUserType = itemData.UserType,
                                                                        UaePassFullNameAr = itemData.FullNameAR,
                                                                        UaePassFullNameEn = itemData.FullNameEN,
                                                                        UaePassFirstNameAr = itemData.FirstNameAR,
                                                                        UaePassFirstNameEn = itemData.FirstNameEN,
                                                                        UaePassLastNameAr = itemData.LastNameAR,
                                                                        UaePassLastNameEn = itemData.LastNameEN,
                                                                        FirstName = Settings.SavedLanguage == "ar" ? itemData.FirstNameAR : itemData.FirstNameEN,
                                                                        SecondName = "",
                                                                        LastName = Settings.SavedLanguage == "ar" ? itemData.LastNameAR : itemData.LastNameEN,
                                                                        Email = itemData.Email,
                                                                        UaePassMobile = itemData.Mobile,
                                                                        UaePassNationalityEn = itemData.NationalityEn,
                                                                        UaePassNationalityAr = itemData.NationalityAR,
                                                                        UaePassResidencyType = itemData.ResidencyNumber,
                                                                        Mobile = mobile,
                                                                        MobileAreaCode = areaCode,
                                                                        GenderId = itemData.Gender.ToLower() != "unknown" ? itemData.Gender.ToLower() == "male" ? 1 : 2 : 0,
                                                                        UaePassEmail = itemData.Email,
                                                                        UserName = email,
                                                                        EiDnumber = CheckEmirateID(itemData.Idn),
                                                                        EmirateId = 0,
                                                                        Address = string.Empty,
                                                                        Phone = string.Empty,
                                                                        UaePassDateOfBirth = String.Empty,
                                                                        UaePassEidUnverified = String.Empty,
                                                                        UaePassEidVerified = String.Empty,
                                                                        UaePassIdCardExpiryDate = String.Empty,
                                                                        UaePassResidencyExpiryDate = String.Empty
                                                                    });
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    CommonUtils.ReportException(ex);
                                                                }

                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                CommonUtils.ReportException(ex);
                                                            }
                                                            // After the profile fetch, the indicator is hidden,
                                                            // biometric login is switched off, the dashboard is
                                                            // told to refresh, and the page goes back.
                                                            UserProfile getProfile = await UsersController.GetUserProfile();
                                                            CallApi.Hide();
                                                            Settings.IsUserLoggedInUsingBiometric = false;
                                                            MessagingCenter.Send<string>("Update", "UpdateDashboardPage");
                                                            Device.BeginInvokeOnMainThread(async () =>
                                                            {
                                                                await _navigationService.GoBackAsync();
                                                            });
                                                        }
                                                        else
                                                        {
                                                            CallApi.Hide();
                                                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, "Can't fetch your data", ApplicationResource.OK, null);

                                                        }

                                                    }
                                                    else
                                                    {
                                                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.LoginError, ApplicationResource.OK, null);

                                                    }


                                                }
                                                else
                                                {
                                                    CallApi.Hide();
                                                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.LoginError, ApplicationResource.OK, null);

                                                }
                                            }
                                            else
                                            {
                                                CallApi.Hide();
                                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.LoginError, ApplicationResource.OK, null);

                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtils.ReportException(ex);
                                        }
                                        finally
                                        {
                                            CallApi.Hide();
                                        }
                                    });
                                    // The popup is pushed and the handler returns. The
                                    // registration step below runs only when the user answers no.
                                    await PopupNavigation.Instance.PushAsync(loginUAEPassPopUp);
                                    return;
                                }
                                // Answering no leads to RegisterUser only when
                                // Settings.UAEPassUserInfo is already set. Otherwise the handler
                                // ends with no further action.
                                if (itemData != null && Settings.UAEPassUserInfo != null)
                                {
                                    Settings.ISLogedInByUAEPass = true;
                                    Settings.IsUserLoggedInUsingBiometric = false;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await _navigationService.NavigateAsync("RegisterUser");
                                    });
                                }
                            }
                            else
                            {
                                // No UAE Pass user data came back, so the error alert is shown and
                                // the handler ends.
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, ApplicationResource.ErrorUAEPass, ApplicationResource.OK, ApplicationResource.Cancel);
                            }
                        }
                        else
                        {
                            CallApi.Hide(); 
                        }
                    }
                    else
                    {

                        CallApi.Hide();
                        // An empty or null code shows the UAE Pass error right away, with no
                        // network call.
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, ApplicationResource.ErrorUAEPass, ApplicationResource.OK, null);
                    }
                }
                catch (Exception ex)
                {
                    CallApi.Hide();
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CallApi.Hide();
                }

            });
            // Handles UAE Pass state messages. A state that contains "cancelledOnApp" or
            // "access_denied" closes the modal page on top of the main page and shows the
            // cancellation alert. Any other state is only written to the console.
            MessagingCenter.Subscribe<string>(this, "UAEPass_state", async (obj) =>
            {
                Console.WriteLine(obj);
                if (obj.Contains("cancelledOnApp"))
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.CancledUAEPass, ApplicationResource.OK, null);
                }
                else if (obj == "cancelledOnApp")
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.CancledUAEPass, ApplicationResource.OK, null);
                }
                else if (obj.Contains("access_denied"))
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.CancledUAEPass, ApplicationResource.OK, null);
                }
            });
            // Registration variant. It exchanges the code and reads the UAE Pass data as the
            // "UAEPass_code" handler does, but skips CheckUAEPassID. It marks the session as a UAE
            // Pass registration and opens RegisterUser. Navigation still requires
            // Settings.UAEPassUserInfo to be set.
            MessagingCenter.Subscribe<string>(this, "UAEPass_CreateUser", async (code) =>
            {
                try
                {
                    CallApi.Show();
                    if (!string.IsNullOrEmpty(code))
                    {
                        var AccessToken = await UAEPassAuthenticator.Instance().GetAccessToken(code);
                        if (AccessToken != null)
                        {
                            var itemData = await UAEPassAuthenticator.Instance().UAEPassUserInfoData(AccessToken.Access_token);
                            if (itemData != null)
                            {
                                // With no UAEPassUserInfo in Settings, this handler ends with no
                                // alert and no navigation.
                                if (itemData != null && Settings.UAEPassUserInfo != null)
                                {
                                    Settings.ISLogedInByUAEPass = true;
                                    Settings.IsRegistrationUAEPass = true;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await _navigationService.NavigateAsync("RegisterUser");
                                    });
                                }
                            }
                            else
                            {
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, ApplicationResource.ErrorUAEPass, ApplicationResource.OK, ApplicationResource.Cancel);
                            }
                        }
                        else
                        {
                            // Unlike the login handler, a null token here shows the UAE Pass error
                            // alert.
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, ApplicationResource.ErrorUAEPass, ApplicationResource.OK, ApplicationResource.Cancel);
                        }
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, ApplicationResource.ErrorUAEPass, ApplicationResource.OK, null);
                    }
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CallApi.Hide();
                }
            });
        }

        /// <summary>
        /// Formats an ID string as groups of 3, 4, 7 and 1 characters joined by dashes. For
        /// example, "123456789012345" becomes "123-4567-8901234-5", and any characters after the
        /// fifteenth are dropped. A string that already contains a dash is returned unchanged. A
        /// string without a dash and shorter than 15 characters makes Substring throw; the
        /// exception is reported and the input is returned as it was. A null input is also reported
        /// and returned as null.
        /// </summary>
        private string CheckEmirateID(string idn)
        {
            try
            {
                if (!idn.Contains("-"))
                {
                    return idn.Substring(0, 3) + "-" + idn.Substring(3, 4) + "-" + idn.Substring(7, 7) + "-" + idn.Substring(14, 1);
                }
                return idn;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return idn;
            }
        }

        public string TitlePage
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        public string Password
        {
            get { return password; }
            set
            {
                SetProperty(ref password, value);
            }
        }

        public string Email
        {
            get { return email; }
            set
            {
                SetProperty(ref email, value);
            }
        }

        /// <summary>
        /// NavigateAsync is not awaited, so the method returns before navigation finishes.
        /// </summary>
        public void forgetPasswordCommand()
        {
            _navigationService.NavigateAsync("RecoverPassword");
        }

        /// <summary>
        /// Checks the email first and then the password, returning at the first failure, so Message
        /// holds one text. When the email check fails, a null or empty email gets Validation_email
        /// and any other text gets Validation_correctEmail. An empty or null password gets
        /// Enter_Password. On success, Message stays "".
        /// </summary>
        bool ValidateData(out string Message)
        {

            bool isValid = true;
            Message = "";
            if (!ValidationUtils.isValidEmail(email))
            {
                if (string.IsNullOrEmpty(email))
                    Message = ApplicationResource.Validation_email;
                else
                    Message = ApplicationResource.Validation_correctEmail;
                isValid = false;
                return isValid;
            }
            if (string.IsNullOrEmpty(password))
            {
                isValid = false;
                Message = ApplicationResource.Enter_Password;
                return isValid;
            }
            return isValid;
        }

        /// <summary>
        /// When offline, shows the no-connection alert and stops. Otherwise it starts LoginAPI
        /// without awaiting it, so the returned task finishes before the login does; LoginAPI
        /// reports its own errors.
        /// </summary>
        public async Task loginCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK, null);
                return;
            }
            LoginAPI(false);
        }
        /// <summary>
        /// Runs the whole login on a thread-pool thread via Task.Run, which is why navigation,
        /// alerts and errorLabel updates inside are posted with BeginInvokeOnMainThread or happen
        /// off the UI thread. It first tries AccountController.Login. If that returns no id, it
        /// tries UserEmsatController.Login with the same credentials and, on success, registers an
        /// account, creates a student profile, logs in again and updates the profile from the
        /// returned data. isTouchId is true when the call comes from the biometric prompt.
        /// </summary>
        public async Task LoginAPI(bool isTouchId = false)
        {
            try
            {

                // Either this flag or isTouchId being true keeps IsUserLoggedInUsingBiometric from
                // being reset after a successful login.
                var isSameUser = false;

                CallApi.Show();
                string message = "";
                await Task.Run(async () =>
                {

                    // When biometric login is on and both a saved user name and password exist,
                    // the saved credentials replace what is on screen. isSameUser is computed
                    // first, against the email typed before the replacement. Email is set through
                    // the property so the page shows it, and the backing fields are set so
                    // ValidateData reads them.
                    if (Settings.IsUserLoggedInUsingBiometric)
                    {
                        if (!string.IsNullOrEmpty(Settings.SavedUserName)
                      && !string.IsNullOrEmpty(Settings.SavedPassword))
                        {
                            isSameUser = Settings.SavedUserName == this.email;
                            System.Console.WriteLine("Language -- -- -- --" + Settings.SavedLanguage);
                            Email = Settings.SavedUserName;
                            email = Settings.SavedUserName;
                            password = Settings.SavedPassword;


                        }
                    }




                    // On a validation failure, no request is sent and the else branch at the end
                    // shows the message.
                    if (ValidateData(out message))
                    {
                        // Clearing the stored UAE Pass UUID makes later biometric logins in
                        // TapOnTouchId take the credential path instead of CheckUAEPassID.
                        Settings.UUID_UAE_Pass = null;

                        // A non-empty id means the login succeeded. The email is lowercased for
                        // the request but stored as typed.
                        string Id = await AccountController.Login(this.Email.ToLower(), this.Password, isAsyncData: true);
                        if (!string.IsNullOrEmpty(Id))
                        {
                            // Login steps on success: clear DataManager<Boolean>; save the login
                            // flag, user name and password in secure storage; set the Settings
                            // flags; then fetch the profile before navigating.
                            DataManager<Boolean>.Instance.DeleteAll();
                            CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                            CrossSecureStorage.Current.SetValue(Settings.UserNameKey, this.Email);
                            CrossSecureStorage.Current.SetValue(Settings.PasswordKey, this.Password);
                            Settings.ISLogedIn = true;
                            Settings.email = this.Email;
                            UserProfile getProfile = await UsersController.GetUserProfile();
                            if (!isTouchId && !isSameUser)
                            {
                                Settings.IsUserLoggedInUsingBiometric = false;
                            }
                            // Going back is posted to the main thread, and the dashboard refresh
                            // is sent right after, without waiting for the navigation.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await _navigationService.GoBackAsync();
                            });
                            MessagingCenter.Send<string>("Update", "UpdateDashboardPage");
                        }
                        else
                        {
                            // Fallback that runs when the first login returned null or an empty
                            // id.
                            var userData = await UserEmsatController.Login(this.Email.ToLower(), this.Password);
                            if (userData != null)
                            {
                                // The new account uses the same lowercased email and password,
                                // with the password also given as the confirmation and
                                // IsValidToken set to true.
                                var resgister = await GeneralController.UserRegistration(new registrationModel
                                {
                                    Email = this.email.ToLower(),
                                    Password = this.password,
                                    ConfirmPassword = this.password,
                                    IsValidToken = true
                                });

                                var result = await UserEmsatController.CraeteStudentProfile(userData.UaerEmsateProfile);
                                

                                // Each step must succeed in turn: the student profile call returns
                                // true, the second login returns non-null, and the updated profile
                                // is non-null. Then the same login steps as above run. Any failed
                                // step hides the indicator and shows LoginError on the main
                                // thread.
                                if (result == true)
                                {
                                    var accessToken = await AccountController.Login(this.Email.ToLower(), this.Password, false);
                                    if (accessToken != null)
                                    {
                                        UserProfile newUser = await UsersController.UpdateUserProfile(userData);
                                        if (newUser != null)
                                        {
                                            DataManager<Boolean>.Instance.DeleteAll();
                                            CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                            CrossSecureStorage.Current.SetValue(Settings.UserNameKey, this.Email);
                                            CrossSecureStorage.Current.SetValue(Settings.PasswordKey, this.Password);
                                            Settings.ISLogedIn = true;
                                            Settings.email = this.Email;

                                            // Same rule as the first success branch: biometric
                                            // login stays on only for a biometric call or when the
                                            // same user logged in again.
                                            if (!isTouchId && !isSameUser)
                                            {
                                                Settings.IsUserLoggedInUsingBiometric = false;
                                            }
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await _navigationService.GoBackAsync();
                                            });
                                            MessagingCenter.Send<string>("Update", "UpdateDashboardPage");
                                        }
                                        else
                                        {
                                            CallApi.Hide();
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.LoginError, ApplicationResource.OK, null);
                                            });

                                        }
                                    }
                                    else
                                    {
                                        CallApi.Hide();
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.LoginError, ApplicationResource.OK, null);
                                        });

                                    }
                                }
                                else
                                {
                                    CallApi.Hide();
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.LoginError, ApplicationResource.OK, null);
                                    });

                                }
                            }
                            else
                            {
                                CallApi.Hide();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.LoginError, ApplicationResource.OK, null);
                                });

                            }
                        }
                    }
                    else
                    {
                        // On a validation failure, errorLabel takes the message plus a trailing
                        // space. The whitespace check ignores that space, so the alert appears
                        // whenever ValidateData produced text.
                        CallApi.Hide();
                        errorLabel = $"{message} ";
                        if (!String.IsNullOrWhiteSpace(errorLabel))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                             {
                                 await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, errorLabel, ApplicationResource.OK, null);
                             });

                        }
                    }

                });
                // Runs after the Task.Run work finishes on every path that does not throw. On the
                // success path, nothing else hides the indicator.
                CallApi.Hide();
            }
            catch (Exception ex)
            {
                // Any exception from the work, including one rethrown by the awaited Task.Run, is
                // logged and shown to the user as the login error.
                ex.LogException();
                CallApi.Hide();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.LoginError, ApplicationResource.OK, null);
                });
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. It checks connectivity, then opens RegisterUser.
        /// </summary>
        public async void registerCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK, null);
                return;
            }
            await _navigationService.NavigateAsync("RegisterUser");
        }
        /// <summary>
        /// Marks the app as logged out and shows the indicator for half a second. It then navigates
        /// to "/DashboardPage" as an absolute URI, which in Prism replaces the navigation stack
        /// instead of pushing onto it.
        /// </summary>
        public async Task skipCommand()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK, null);
                return;
            }
            CallApi.Show();
            Settings.ISLogedIn = false;

            await Task.Delay(500);
            CallApi.Hide();

            Device.BeginInvokeOnMainThread(() =>
            {
                _navigationService.NavigateAsync(new System.Uri("/DashboardPage", System.UriKind.Absolute));
            });
        }

        //check is Authentication is available on device or not
        public async Task CheckAuthAvailability()
        {
            try
            {
                // Any option other than None turns biometrics on with the fingerprint text, which
                // changes to the face ID text when the option is FaceId. Setting that text also
                // picks BiometricImage. None turns biometrics off and leaves the text unset.
                var authOption = await DependencyService.Get<ICommonUtils>().AuthAvailability();
                if (authOption != LocalAuthOption.None)
                {
                    IsBiometricAvailable = true;
                    ActivateFingerPrintOrFaceText = ApplicationResource.fingerPrint;
                    if (authOption == LocalAuthOption.FaceId)
                    {
                        ActivateFingerPrintOrFaceText = ApplicationResource.faceId;
                    }
                }
                else
                {
                    IsBiometricAvailable = false;
                }
            }
            catch (Exception ex)
            {
                // On an exception, the fingerprint text, and so the fingerprint icon, is used, and
                // IsBiometricAvailable keeps its earlier value.
                ActivateFingerPrintOrFaceText = ApplicationResource.fingerPrint;
                ex.LogException();
            }
        }


        /// <summary>
        /// Builds a new Command on every read. Its action clears IsUserJustLogout, which
        /// TapOnTouchId checks before prompting, so a tap reaches the prompt whenever the sensor is
        /// available. TapOnTouchId catches its own exceptions.
        /// </summary>
        public ICommand FaceIdCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        Settings.IsUserJustLogout = false;
                        TapOnTouchId();
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                });
            }
        }

        /// <summary>
        /// Tap on Finger print Icon
        /// </summary>
        public async void TapOnTouchId()
        {
            try
            {
                //Check Fingerprint Availability
                var isAvailable = await CrossFingerprint.Current.IsAvailableAsync(false);
                // The availability check passes false, so alternative authentication does not
                // count. When biometrics are unavailable, biometric login is switched off, and the
                // alert's title and text say face ID where IsIphoneX is true and fingerprint
                // elsewhere.
                if (!isAvailable)
                {
                    Settings.IsUserLoggedInUsingBiometric = false;
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, DependencyService.Get<ICommonUtils>().IsIphoneX() ? ApplicationResource.faceId : ApplicationResource.fingerPrint, DependencyService.Get<ICommonUtils>().IsIphoneX() ? ApplicationResource.faceIdNotAvailable : ApplicationResource.fingerprintNotAvailable, ApplicationResource.OK, null);
                    return;
                }
                // While the logout flag is set, the availability check still runs but no prompt
                // appears. FaceIdCommand clears the flag before calling this method.
                if (!Settings.IsUserJustLogout)
                {
                    //Show Finger-print authentication
                    var authConfigForFingerPrint = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");
                    var authResult = await CrossFingerprint.Current.AuthenticateAsync(authConfigForFingerPrint);
                    switch (authResult.Status)
                    {
                        case FingerprintAuthenticationResultStatus.Succeeded:

                            // A stored UAE Pass UUID takes priority. CheckUAEPassID must return
                            // status 200 with a token; then the same login steps run, with
                            // Settings.email cleared. Any other response leaves the user on this
                            // page with no message.
                            if (!string.IsNullOrEmpty(Settings.UUID_UAE_Pass))
                            {

                                var response = await UAEPassController.CheckUAEPassID(Settings.UUID_UAE_Pass);
                                if (response != null && response.Status == 200 && response.AccessToken != null)
                                {
                                    await UAEPassController.UpdateToken(response.AccessToken);
                                    DataManager<Boolean>.Instance.DeleteAll();
                                    CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                    Settings.ISLogedIn = true;
                                    Settings.ISLogedInByUAEPass = true;
                                    Settings.email = null;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await _navigationService.GoBackAsync();
                                    });
                                    MessagingCenter.Send<string>("Update", "UpdateDashboardPage");
                                }
                            }
                            else
                            {
                                // Credential path. LoginAPI uses the saved credentials only while
                                // IsUserLoggedInUsingBiometric is set; otherwise it uses what is
                                // on screen.
                                await LoginAPI(isTouchId: true);

                            }
                            break;
                        // IsUserLoggedInUsingBiometric is left as it is, so a later attempt can
                        // prompt again.
                        case FingerprintAuthenticationResultStatus.Failed:
                        case FingerprintAuthenticationResultStatus.Canceled:
                            //do not do anything on it
                            break;

                        // Shows the status name with a hint and opens the app settings page when
                        // the alert returns false. In both cases biometric login is switched off.
                        case FingerprintAuthenticationResultStatus.NotAvailable:
                        case FingerprintAuthenticationResultStatus.Denied:
                            if (!await CustomAlert.DisplayAlert(AlertTypeEnum.Error, authResult.Status.ToString(), ApplicationResource.faceAndTouchIdAlert, ApplicationResource.OK, ApplicationResource.setting))
                            {
                                CrossPermissions.Current.OpenAppSettings();
                            }
                            Settings.IsUserLoggedInUsingBiometric = false;

                            break;

                        // Any other status shows its name and the plugin's error message.
                        default:
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, authResult.Status.ToString(), authResult.ErrorMessage, ApplicationResource.OK, ApplicationResource.setting);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }



        #region -------------Implementation--------------

        /// <summary>
        /// Gets or sets the is biometric available.
        /// </summary>
        /// <value>The is biometric available.</value>
        public bool IsBiometricAvailable
        {
            get
            {
                return _isBiometricAvailable;
            }
            set
            {
                SetProperty(ref _isBiometricAvailable, value);
            }
        }

        string _activateFingerPrintOrFaceText;
        /// <summary>
        /// Gets or sets the is fingerprint available.
        /// </summary>
        /// <value>The is fingerprint available.</value>
        public string ActivateFingerPrintOrFaceText
        {
            get
            {
                return _activateFingerPrintOrFaceText;
            }
            set
            {
                SetProperty(ref _activateFingerPrintOrFaceText, value);
                // After storing the text, the setter picks the icon: ic_faceId when the text
                // equals the face ID resource string, and ic_fingerprint for anything else,
                // including null. In this class, BiometricImage is set only here.
                if (ActivateFingerPrintOrFaceText == ApplicationResource.faceId)
                {
                    BiometricImage = ResourceKey.ic_faceId.ToString();
                }
                else
                {
                    BiometricImage = ResourceKey.ic_fingerprint.ToString();
                }

            }
        }


        bool _isBiometricAvailable;
        string _BiometricImage;
        /// <summary>
        /// Holds a ResourceKey name as a string, chosen by ActivateFingerPrintOrFaceText.
        /// </summary>
        public string BiometricImage
        {
            get
            {
                return _BiometricImage;
            }
            set
            {
                SetProperty(ref _BiometricImage, value);
            }
        }

        #endregion

    }
}
