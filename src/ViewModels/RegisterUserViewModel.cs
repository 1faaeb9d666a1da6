/*
 * Backs a registration screen that has two routes: a plain email and password sign-up, and a route
 * for users already signed in through UAEPass. The constructor builds the mobile prefix list. When
 * Settings.ISLogedInByUAEPass is set, it also prefills the email and splits the UAEPass mobile
 * into a prefix and a remainder. registerCommand branches on that same flag. The plain route
 * checks the bound fields with ValidateData and calls GeneralController.UserRegistration. The
 * UAEPass route requires the terms box and calls CreateUAEPassUser, then maps the returned status
 * id to an outcome, passing "6" and "7" to LinkingUAEPass. ManualRegisterCommand registers without
 * terms or mobile and, on success, writes the login state to secure storage and Settings.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.UAEPass;
using Plugin.SecureStorage;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class RegisterUserViewModel : ViewModelBase
    {
        /// <summary>
        /// Used by LinkingUAEPass to reach the dashboard and by BackCommand to go back.
        /// </summary>
        public PageNavigationService _navigationService;
        private bool _IsHideWithUAEPass;
        /// <summary>
        /// Set to true when the user is not signed in by UAEPass; otherwise it takes
        /// Settings.IsRegistrationUAEPass in the constructor.
        /// </summary>
        public bool IsHideWithUAEPass
        {
            get { return _IsHideWithUAEPass; }
            set { SetProperty(ref _IsHideWithUAEPass, value); }
        }


        IPageDialogService _pageDialogService;
        /// <summary>
        /// The base is given null, so all navigation here goes through the _navigationService
        /// field.
        /// </summary>
        public RegisterUserViewModel(PageNavigationService navigationService, IPageDialogService pageDialogService
            
            ) : base(null)
        {
            _pageDialogService = pageDialogService;
            
                _navigationService = navigationService;



            // Insertion order is display order. PrefixId repeats (3 is used for several prefixes),
            // so lookups in this class match on PrefixName rather than PrefixId.
            PhonePrefix = new ObservableCollection<PhonePrefixModel>();
            #region Inserting items one by one inside prefix list
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 1, PrefixName = "050" });
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 3, PrefixName = "055" });
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 2, PrefixName = "052" });
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 3, PrefixName = "056" });
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 3, PrefixName = "054" });
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 3, PrefixName = "057" });
            PhonePrefix.Add(new PhonePrefixModel() { PrefixId = 3, PrefixName = "058" });
            #endregion

            // Starts on the first entry, "050". The UAEPass block below may replace this choice.
            SelectedPhonePrefix = PhonePrefix?.FirstOrDefault();


            // For a UAEPass sign-in, the email comes from UAEPassUserInfo, and the mobile is split
            // only when it is non-empty and longer than three characters.
            if (Settings.ISLogedInByUAEPass)
            {
               email = Settings.UAEPassUserInfo.Email;
               if(!string.IsNullOrEmpty(Settings.UAEPassUserInfo.Mobile))
               {
                    // Example: Mobile "0501234567" gives mobileNumber "1234567" from Remove(0,3)
                    // and the prefix "050" from Remove(3), which matches an existing entry. A
                    // value such as "+971501234567" yields "+97", which is not in the list, so a
                    // new entry with PrefixId 4 is appended and selected.
                    if (Settings.UAEPassUserInfo.Mobile.Count() > 3)
                    {
                        mobileNumber = Settings.UAEPassUserInfo.Mobile.Remove(0, 3);
                        PhonePrefixModel modelPrefix = PhonePrefix.Where(x => x.PrefixName == Settings.UAEPassUserInfo.Mobile.Remove(3)).FirstOrDefault();
                        if (modelPrefix == null)
                        {
                            modelPrefix = new PhonePrefixModel() { PrefixId = 4, PrefixName = Settings.UAEPassUserInfo.Mobile.Remove(3) };
                            PhonePrefix.Add(modelPrefix);
                        }
                        SelectedPhonePrefix = modelPrefix;

                    }
                }
                // Only the UAEPass path reads IsRegistrationUAEPass; the else branch fixes the
                // flag to true.
                IsHideWithUAEPass = Settings.IsRegistrationUAEPass;
            }
            else
            {
                IsHideWithUAEPass = true;
            }
        }



        /// <summary>
        /// Public backing field; writing it directly skips the change notification that the
        /// property setter raises.
        /// </summary>
        public PhonePrefixModel _SelectedPhonePrefix;
        public PhonePrefixModel SelectedPhonePrefix
        {
            get { return _SelectedPhonePrefix; }
            set { SetProperty(ref _SelectedPhonePrefix, value); }
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// SetProperty, used elsewhere, only raises when the value differs.
        /// </summary>
        private bool _termsChecked;
        public bool TermsChecked
        {
            get
            {
                return _termsChecked;
            }
            set
            {
                _termsChecked = value;
                base.RaisePropertyChanged(nameof(TermsChecked));
            }
        }

        private ObservableCollection<PhonePrefixModel> _PhonePrefix;
        public ObservableCollection<PhonePrefixModel> PhonePrefix
        {
            get { return _PhonePrefix; }
            set { SetProperty(ref _PhonePrefix, value); }
        }


        private string _email;
        public string email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        private string _errorLabel;
        public string errorLabel
        {
            get { return _errorLabel; }
            set { SetProperty(ref _errorLabel, value); }
        }

        private string _password;
        public string password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        private string _confirmPassword;
        public string confirmPassword
        {
            get { return _confirmPassword; }
            set { SetProperty(ref _confirmPassword, value); }
        }

        private string _mobileNumber;
        public string mobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }


        private DelegateCommand _register_tap;
        public DelegateCommand Register_tap
        {
            // Created lazily on first access. The lambda does not await registerCommand, so the
            // bool result is not seen by the command; exceptions are caught inside registerCommand
            // itself.
            get { return _register_tap ?? (_register_tap = new DelegateCommand(() => { registerCommand(); })); }
        }
        /// <summary>
        /// Returns true when the plain registration succeeds or when CreateUAEPassUser reports "0".
        /// Every other path returns false, including the "6"/"7" linking cases, whose dialog keeps
        /// running after this method has returned.
        /// </summary>
        public async Task<bool> registerCommand()
        {
            try
            {
                // The loading indicator is shown before either branch runs.
                CallApi.Show();
                if (!Settings.ISLogedInByUAEPass)
                {
                    bool Retres = false;
                    string Message = "";
                    // Validation includes the terms check on this route, so an unticked box stops
                    // registration here with the ValidationTermsConditions message.
                    if (ValidateData(out Message, true))
                    {
                        // When systemToken is null, no request is sent, Retres stays false, and no
                        // alert is shown.
                        if (Settings.systemToken != null)
                        {
                            
                            // Mobile is the selected prefix text followed by the typed number; for
                            // example, "050" plus "1234567" sends "0501234567".
                            var registerResult = await GeneralController.UserRegistration(new registrationModel
                            {
                                Email = email,
                                Password = password,
                                ConfirmPassword = confirmPassword,
                                Mobile = SelectedPhonePrefix.PrefixName + mobileNumber,
                                IsValidToken=false
                            });

                            // Success needs status 200 and an empty message. Any message text,
                            // even with a 200, goes to the else branch, which shows the generic
                            // UnknownError instead of the server text.
                            if (registerResult.Status == 200 && string.IsNullOrEmpty(registerResult.message))
                            {
                                // The success text ends with a trailing space from the format
                                // string. It goes into errorLabel, the same property the view uses
                                // for messages.
                                errorLabel = string.Format("{0} ", Resources.ApplicationResource.RegisterSuccess);
                                Retres = true;
                            }
                            else
                            {
                                Message = Resources.ApplicationResource.UnknownError;
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError,
                     Message
                     , Resources.ApplicationResource.OK);
                            }
                        }
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError,
                        Message
                        , Resources.ApplicationResource.OK);
                    }
                    // Reached after both the valid and the invalid outcome of the plain route, so
                    // the indicator is hidden on both.
                    CallApi.Hide();

                    return Retres;
                }
                else
                {
                    // On the UAEPass route the form fields are not validated; only the terms box
                    // is checked, and it is read through the backing field.
                    if (!_termsChecked)
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.ValidationTermsConditions, Resources.ApplicationResource.OK);
                        return false;
                    }
                    // The request is built entirely from Settings.UAEPassUserInfo, and the email
                    // is also sent as Username.
                    var resi = await UAEPassController.CreateUAEPassUser(new CreateUAEPassRequestModel
                    {
                        Email = Settings.UAEPassUserInfo.Email,
                        UAEPassId = Settings.UAEPassUserInfo.Uuid,
                        UAEPassUserType = Settings.UAEPassUserInfo.UserType,
                        Username=Settings.UAEPassUserInfo.Email
                        
                    });

                    // A null response skips every branch and ends at the return false below, with
                    // no alert.
                    if (resi != null)
                    {
                        // The status id is compared as a string, so "0" and 0 are different values
                        // here.
                        var identifier = resi.CreateStatusId;

                        // "0" is the only status id that makes this method return true.
                        if (identifier == "0")
                        {
                            return true;

                        }
                        else if (identifier == "7")
                        {
                            // "7" and "6" both start the linking flow. LinkingUAEPass is async
                            // void, so control moves on to return false without waiting for the
                            // user's answer.
                            LinkingUAEPass();
                        }
                        else if (identifier == "6")
                        {
                            LinkingUAEPass();

                        }

                        else if (identifier == "10")
                        {
                            // The listed codes 10, 4, 5, 2, 9, 3, 1, 11 and 8 all show the same
                            // Unauthorized alert. Any id not listed returns false silently.
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "4")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "5")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "2")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "9")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "3")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "1")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "11")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }
                        else if (identifier == "8")
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.Unauthorized, Resources.ApplicationResource.OK);
                        }

                    }

                    return false;


                }
            }
            catch (Exception ex)
            {
                // Any exception, from validation, the API or an alert, is reported and turned into
                // false.
                CommonUtils.ReportException(ex);
                return false;
            }


        }
        
        /// <summary>
        /// Uses the same bound email and password as the plain route, but skips the terms check and
        /// sends no Mobile. IsValidToken is true here, where registerCommand sends false.
        /// </summary>
        public async Task<bool> ManualRegisterCommand()
        {
            try
            {
                bool isSuccess = false;
                string Message = "";
                // Hide is called on each branch and again in finally, so the indicator is cleared
                // even when an exception is thrown.
                CallApi.Show();
                if (ValidateData(out Message, false))
                {

                    var model = new registrationModel
                    {
                        Email = email,
                        Password = password,
                        ConfirmPassword = confirmPassword,
                        IsValidToken = true
                    };
                    var registerResult = await GeneralController.UserRegistration(model);

                    // Same success test as registerCommand, but the failure branch shows the
                    // server's own message.
                    if (registerResult.Status == 200 && string.IsNullOrEmpty(registerResult.message))
                    {
                        errorLabel = string.Format("{0} ", Resources.ApplicationResource.RegisterSuccess);
                        // DeleteAll runs before the new login values are written.
                        DataManager<bool>.Instance.DeleteAll();
                        // The login flag, the username and the raw password go into
                        // CrossSecureStorage under keys from Settings. ISLogedIn and email are
                        // mirrored in Settings for the rest of the app.
                        CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                        CrossSecureStorage.Current.SetValue(Settings.UserNameKey, email);
                        CrossSecureStorage.Current.SetValue(Settings.PasswordKey, password);
                        Settings.ISLogedIn = true;
                        Settings.email = email;

                       
                        isSuccess = true;
                    }
                    else
                    {
                        CallApi.Hide();
                        Message = registerResult.message;
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError,
        Message
        , Resources.ApplicationResource.OK);
                        isSuccess = false;
                    }

                }
                else
                {
                    CallApi.Hide();
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError,
        Message
        , Resources.ApplicationResource.OK);
                    isSuccess = false;
                }

                CallApi.Hide();

                return isSuccess;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return false;
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Asks the user, with OK and No buttons, whether to link the duplicate email to UAEPass.
        /// Only OK opens a popup prefilled with the UAEPass email; No does nothing further. Being
        /// async void, callers cannot await it or catch its exceptions.
        /// </summary>
        private async void LinkingUAEPass()
        {
            if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.DulicatedEmail, Resources.ApplicationResource.OK, Resources.ApplicationResource.No))
            {
                
                    LoginUAEPassPopUp loginUAEPassPopUp = new LoginUAEPassPopUp(Settings.UAEPassUserInfo.Email);
                    // Runs each time the popup's OK is tapped. Both fields must be non-empty
                    // before any request is sent; otherwise the LoginError alert is shown and the
                    // popup stays open.
                    loginUAEPassPopUp.OkayCommand = new Command(async () =>
                    {
                        string EmailPopup = loginUAEPassPopUp.EmailEntry.Text;
                        string passwordPopup = loginUAEPassPopUp.EntryPassword.Text;

                        if (!string.IsNullOrEmpty(EmailPopup) && !string.IsNullOrEmpty(passwordPopup))
                        {
                            CallApi.Show();
                            // The typed email is used as both Email and Username, and the UAEPass
                            // Uuid identifies the account to link.
                            LinkerUAEPassResponse linkUser = await UAEPassController.LinkUserWithUAEPass(new LinkUserWithUAEPass { Email = EmailPopup, Username = EmailPopup, Password = passwordPopup, UAEPassId = Settings.UAEPassUserInfo.Uuid });

                            // A link counts as successful only when the response is non-null and
                            // carries a non-empty AccessToken. The popup is closed before the
                            // token is sent through UpdateToken.
                            if (linkUser != null && !string.IsNullOrEmpty(linkUser.AccessToken))
                            {
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                                CallApi.Show();
                                var updateTokenMobile = await UAEPassController.UpdateToken(linkUser.AccessToken);
                                if (updateTokenMobile)
                                {
                                    try
                                    {
                                        // The stored username is the email typed in the popup, but
                                        // Settings.email takes the UAEPass email; the two differ
                                        // if the user edited the field. The stored password is an
                                        // empty string.
                                        DataManager<bool>.Instance.DeleteAll();
                                        CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                        CrossSecureStorage.Current.SetValue(Settings.UserNameKey, EmailPopup);
                                            CrossSecureStorage.Current.SetValue(Settings.PasswordKey, string.Empty);
                                        Settings.ISLogedIn = true;
                                        Settings.email = Settings.UAEPassUserInfo.Email;

                                        // The profile is fetched before the indicator is hidden
                                        // and before navigating.
                                        await UsersController.GetUserProfile();

                                        CallApi.Hide();


                                        // Navigation is posted to the main thread. The absolute
                                        // URI makes Prism replace the navigation stack with
                                        // DashboardPage instead of pushing onto it.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            _navigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                                        });

                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtils.ReportException(ex);
                                    }
                                }
                                else
                                {
                                    CallApi.Hide();
                                    // This message is a literal string rather than a resource
                                    // entry, so it is not localized like the other alerts.
                                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, "Can't fetch your data", Resources.ApplicationResource.OK);

                                }

                            }
                            else
                            {
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.LoginError, Resources.ApplicationResource.OK);
                                CallApi.Hide();
                            }
                        }
                        else
                        {
                            CallApi.Hide();
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.LoginError, Resources.ApplicationResource.OK);
                        }
                    });
                    // The popup is pushed after OkayCommand is attached, so the first tap already
                    // runs the handler above.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loginUAEPassPopUp);

                



            }

        }

        private DelegateCommand _back_tap;
        public DelegateCommand Back_tap
        {
            get { return _back_tap ?? (_back_tap = new DelegateCommand(BackCommand)); }
        }

        /// <summary>
        /// The Task from GoBackAsync is not awaited, so its result or failure is not observed here.
        /// </summary>
        private void BackCommand()
        {
            _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. Message holds that failure's
        /// resource text, or "" when all checks pass. For example, a valid email with password "x"
        /// that IsValidPassword rejects returns PasswordValidationDetails, and the confirmation is
        /// never examined.
        /// </summary>
        bool ValidateData(out string Message, bool withTerms=true)
        {
            bool isgood = true;
            Message = "";
            // isEmail failing covers both an empty and a malformed address; the inner test picks
            // the message for each.
            if (!ValidationUtils.isEmail(email))
            {
                if (string.IsNullOrEmpty(email))
                    Message = Resources.ApplicationResource.Validation_email;
                else
                    Message = Resources.ApplicationResource.Validation_correctEmail;
                isgood = false;
                return isgood;
            }
            if (string.IsNullOrEmpty(password))
            {
                isgood = false;
                Message = Resources.ApplicationResource.Enter_Password;
                return isgood;
            }
            if (!CommonUtils.IsValidPassword(password))
            {
                isgood = false;
                Message = Resources.ApplicationResource.PasswordValidationDetails;
                return isgood;
            }
            if (string.IsNullOrEmpty(confirmPassword))
            {
                isgood = false;
                Message = Resources.ApplicationResource.Enter_ConfirmPassword;
                return isgood;
            }
            // This is an exact, case-sensitive string comparison, so "Abc1!" and "abc1!" do not
            // match.
            if (password != confirmPassword)
            {
                isgood = false;
                Message = Resources.ApplicationResource.ComparePasswordValidation;
                return isgood;
            }

            // ManualRegisterCommand passes false here, so terms are checked only on the
            // registerCommand route.
            if(withTerms)
                if (!_termsChecked)
                {
                    Message = Resources.ApplicationResource.ValidationTermsConditions;
                    isgood = false;
                    return isgood;
                }


            return isgood;
        }


    }




}
