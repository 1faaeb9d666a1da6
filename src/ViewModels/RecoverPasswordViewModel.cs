/*
 * A view model for a password-recovery screen, with two stages: requesting a recovery message by
 * email or phone, then resetting the password with a token. The Show* flags choose which section
 * the view displays, and the radio command and RecoverMethodID keep the email and phone flags
 * opposite. Each button handler follows the same steps: it shows the CallApi busy indicator,
 * validates locally, calls GeneralController, reports the result through CustomAlert, and hides
 * the indicator on both the normal and the exception path. The constructor sets the starting
 * visibility and fills the phone-prefix list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Resources;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class RecoverPasswordViewModel : BindableBase
    {
        /// <summary>
        /// Used to go back from the screen and, after a successful reset, to move to the dashboard.
        /// </summary>
        private PageNavigationService _navigationService;
        private bool _ispagebusy= true;
        private LookupsBL Lookups_BL = new LookupsBL();
        /// <summary>
        /// Token typed by the user for the reset stage; ValidateresetAction rejects an empty value,
        /// and GetJsonModel sends it as Token.
        /// </summary>
        private string _tokenCode;
        private List<SystemCodes> _RecoverMethods;
        IPageDialogService pageDialogService;
        /// <summary>
        /// Section visibility flags bound by the view; ShowEmailPart also decides whether the
        /// recover request is sent as email or phone.
        /// </summary>
        bool _ShowEmailPart;
        bool _SendbyPhone;
        bool _SendbyMail;
        bool _ShowRecoverPart;
        bool _ShowPhonePart;
        bool _ShowResetPart;
        private string _Email;
        private int _RecoverMethodID;
        private bool _IsMailSelected;
        private bool _IsPhoneSelected; 
        private string _Password;
        private string _ConfirmPassword;
        private string _ConfirmEmail;
        private string _ValidationMsg;
        private ObservableCollection<PhonePrefixModel> _PhonePrefix;
        private PhonePrefixModel _SelectedPhonePrefix; 

        public bool Ispagebusy
        {
            get => _ispagebusy; 
            set => SetProperty(ref _ispagebusy, value);
        }

        public string TokenCode
        {
            get { return _tokenCode; }
            set { SetProperty(ref _tokenCode, value); }
        }

        public List<SystemCodes> RecoverMethods
        {
            get => _RecoverMethods;
            set => SetProperty(ref _RecoverMethods, value);
        }


        public bool ShowEmailPart
        {
            get { return _ShowEmailPart; }
            set { SetProperty(ref _ShowEmailPart, value); }
        }

        public bool SendbyPhone{
            get { return _SendbyPhone; }
            set { SetProperty(ref _SendbyPhone, value); }  
        }

        public bool SendbyMail
        {
            get { return _SendbyMail; }
            set { SetProperty(ref _SendbyMail, value); }
        }

        public bool ShowRecoverPart
        {
            get { return _ShowRecoverPart; }
            set { SetProperty(ref _ShowRecoverPart, value); }
        }

        public bool ShowPhonePart
        {
            get { return _ShowPhonePart; }
            set { SetProperty(ref _ShowPhonePart, value); }
        }

        public bool ShowResetPart
        {
            get { return _ShowResetPart; }
            set { SetProperty(ref _ShowResetPart, value); }
        }

        public string Email
        {
            get { return _Email;}
            set { SetProperty(ref _Email, value); }
        }

        /// <summary>
        /// The setter drives the visible section: 1 shows the email part, and any other value shows
        /// the phone part. For example, setting 2 gives ShowPhonePart true and ShowEmailPart false.
        /// </summary>
        public int RecoverMethodID
        {
            get { return _RecoverMethodID; }
            set
            {
                SetProperty(ref _RecoverMethodID, value);
                // This check runs even when SetProperty reports no change, so setting the same
                // value again re-applies the same flags.
                if (value == 1)
                {
                    ShowPhonePart = false;
                    ShowEmailPart = true;
                }
                else
                {
                    ShowPhonePart = true;
                    ShowEmailPart = false;
                }
            }
        }

        public bool IsMailSelected
        {
            get { return _IsMailSelected; }
            set { SetProperty(ref _IsMailSelected, value); }
        }

        public bool IsPhoneSelected
        {
            get { return _IsPhoneSelected; }
            set { SetProperty(ref _IsPhoneSelected, value); }
        }

        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        public string ConfirmPassword
        {
            get { return _ConfirmPassword; }
            set { SetProperty(ref _ConfirmPassword, value); }
        }

        public string ConfirmEmail
        {
            get { return _ConfirmEmail; }
            set { SetProperty(ref _ConfirmEmail, value); }
        }

        public string ValidationMsg
        {
            get { return _ValidationMsg; }
            set { SetProperty(ref _ValidationMsg, value); }
        }

        public ObservableCollection<PhonePrefixModel> PhonePrefix
        {
            get { return _PhonePrefix; }
            set { SetProperty(ref _PhonePrefix, value); }
        }

        public PhonePrefixModel SelectedPhonePrefix
        {
            get { return _SelectedPhonePrefix; }
            set { SetProperty (ref _SelectedPhonePrefix, value); }
        }


        /// <summary>
        /// SetupPageLoad must run before LoadMobileCodes so the screen opens on the email recovery
        /// section with a prefix already selected.
        /// </summary>
        public RecoverPasswordViewModel(IPageDialogService  _pageDialogService, PageNavigationService navigationService)
        {
            _navigationService = navigationService;
            pageDialogService = _pageDialogService;
            SetupPageLoad();
            LoadMobileCodes();
        }

        /// <summary>
        /// Writes the backing fields directly, so no change notifications are raised. This works
        /// because it runs inside the constructor, before any view has bound to the properties.
        /// </summary>
        private void SetupPageLoad()
        {
            _ShowRecoverPart = true;
            _ShowEmailPart = true;
            _ShowPhonePart = false;
            _ShowResetPart = false;
            _SendbyMail = true;
            _SendbyPhone = false;
        }

        /// <summary>
        /// Builds the reset request from the bound Password, ConfirmPassword, Email and TokenCode.
        /// ConfirmEmail is not part of it.
        /// </summary>
        ResetPassword GetJsonModel()
        {
            ResetPassword resetPassword = new ResetPassword()
            {
                ConfirmNewPassword = ConfirmPassword,
                Email = Email,
                NewPassword = Password,
                Token = TokenCode
            };
            return resetPassword;
        }

        /// <summary>
        /// Reset flow: validate the form, post the reset, then report the result and, on status
        /// 200, navigate to the dashboard.
        /// </summary>
        public async Task btn_Reset_Clicked()
        {
            try
            {
                CallApi.Show(null);
                string ErrorMessage = "";
                if (ValidateresetAction(out ErrorMessage))
                {
                    var res = await GeneralController.PasswordReset(GetJsonModel());
                    if (res != null)
                    {
                        // On success the success message is shown. Otherwise the server's Reason
                        // is preferred, and message is used only when Reason is null or empty.
                        if (res.Status == 200)
                        {
                            // DisplayAlertSendingMail is async void, so the alert is not awaited
                            // and the navigation below is queued while the alert is still open.
                            DisplayAlertSendingMail(ApplicationResource.ResetPassSuccessMsg);
                            // The navigation is posted to the UI thread. The absolute URI makes
                            // Prism replace the navigation stack with the dashboard instead of
                            // pushing onto it.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await _navigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));

                            });
                        }
                        else if (!string.IsNullOrEmpty(res.Reason))
                        {
                            DisplayAlertSendingMail(res.Reason);
                        }
                        else
                        {
                            DisplayAlertSendingMail(res.message);
                        }

                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMessage, ApplicationResource.OK);
                    }

                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMessage, ApplicationResource.OK);
                }
                // The busy indicator is hidden here after every outcome, and also in the catch
                // block, so it does not stay visible after a failure.
                CallApi.Hide(); 
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                CallApi.Hide(); 
            }
        }

        /// <summary>
        /// Recover flow. It returns true only when the recovery response has status 200. A
        /// validation failure, a null response or an exception leads to the error alert or to
        /// false.
        /// </summary>
        public async Task<bool> btn_Recover_Clicked()
        {
            try
            {
                CallApi.Show(null);
                string ErrorMessage = "";
                // Starts as a new EmailResponse so the status check at the end has an object to
                // read when validation fails and no request is made.
                EmailResponse res = new EmailResponse();
                if (ValidateRecoverAction(out ErrorMessage))
                {
                     // The second argument is true when the phone section is shown and false for
                     // email. _Email is passed in both modes.
                     res = await GeneralController.RecoveryEmail(_Email,!_ShowEmailPart);
                    if (res != null)
                    {
                        // The server's message is shown whatever status came back; the status only
                        // affects the return value.
                        DisplayAlertSendingMail(res.message);
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMessage, ApplicationResource.OK);
                    }

                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMessage, ApplicationResource.OK);
                }
                CallApi.Hide();
                return res.status == 200; 
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                CallApi.Hide();
                return false; 
            }
        }

        /// <summary>
        /// Fire-and-forget alert. Callers cannot await it, and it uses the Error alert type and
        /// ErrorTitle for every message it shows, including the reset success message.
        /// </summary>
        async void DisplayAlertSendingMail(string msg)
        {
            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, msg, ApplicationResource.OK); 
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets ErrorMsg and returns. For
        /// example, if Password is filled but CommonUtils.IsValidPassword rejects it, the result is
        /// PasswordValidationDetails even when ConfirmPassword is empty.
        /// </summary>
        bool ValidateresetAction(out string ErrorMsg)
        {
            bool ReturnType = true;
            ErrorMsg = "";
            if (string.IsNullOrEmpty(_Password))
            {
                ErrorMsg = ApplicationResource.Validation_password;
                ReturnType = false;
                return ReturnType;
            }
          if (!CommonUtils.IsValidPassword(Password))
            {
                ErrorMsg = ApplicationResource.PasswordValidationDetails;
                ReturnType = false;
                return ReturnType;
            }
            if (string.IsNullOrEmpty(_ConfirmPassword))
            {
                ErrorMsg = ApplicationResource.Validation_ConfirmPassword;
                ReturnType = false;
                return ReturnType;
            }
            // The comparison is an ordinal string compare, so a difference in case or a trailing
            // space fails it.
            if (_Password != _ConfirmPassword)
            {
                ErrorMsg = ApplicationResource.ComparePasswordValidation;
                ReturnType = false;
                return ReturnType;
            }
            if (string.IsNullOrEmpty(_tokenCode))
            {
                ErrorMsg = ApplicationResource.InvalidToken;
                ReturnType = false;
                return ReturnType;
            }
            return ReturnType;
        }

        /// <summary>
        /// Both checks apply only while the email section is shown. In phone mode the method always
        /// returns true with an empty message.
        /// </summary>
        bool ValidateRecoverAction(out string ErrorMsg)
        {
            bool ReturnType = true;
            ErrorMsg = "";
            if (_ShowEmailPart && string.IsNullOrEmpty(_Email))
            {
                ErrorMsg = ApplicationResource.Validation_email;

                ReturnType = false;
                return ReturnType;
            }
            if (_ShowEmailPart && !ValidationUtils.isValidEmail(_Email))
            {
                ErrorMsg = ApplicationResource.Validation_correctEmail;
                ReturnType = false;
                return ReturnType;
            }
         
            return ReturnType;
        }

        /// <summary>
        /// Recomputes the section flags from the current RecoverMethodID, using the same mapping as
        /// that property's setter, for views that change the selection through a command.
        /// </summary>
        void radioBtnChanged()
        {
            ShowEmailPart = RecoverMethodID == 1 ? true : false;
            ShowPhonePart = RecoverMethodID == 1 ? false : true;
        }

        /// <summary>
        /// A static initializer, so the saved language is read once when the type is first used and
        /// is shared by all instances.
        /// </summary>
        public static string  Language= Settings.SavedLanguage; 

        #region Commands

        /// <summary>
        /// Commands are created on first access and cached in their backing fields, so the view
        /// always binds to the same instance.
        /// </summary>
        private DelegateCommand _SendResetCode;
        public DelegateCommand SendResetCode =>
              _SendResetCode ?? (_SendResetCode = new DelegateCommand(() =>
              {
                  // The task is not awaited and its bool result is dropped. Failures are already
                  // handled inside btn_Recover_Clicked.
                  btn_Recover_Clicked(); 
              }));

        private DelegateCommand _radioBtnChanged_tab;
        public DelegateCommand radioBtnChanged_tab =>
              _radioBtnChanged_tab ?? (_radioBtnChanged_tab = new DelegateCommand(() =>
              {
                  radioBtnChanged();
              }));

        private DelegateCommand _back_tap;
        public DelegateCommand Back_tap =>
              _back_tap ?? (_back_tap = new DelegateCommand(() =>
              {
                  BackCommand(); 
              }));

        /// <summary>
        /// Fills a fixed list of prefixes and selects the first one, so SelectedPhonePrefix is
        /// never null after construction.
        /// </summary>
        private void LoadMobileCodes()
        {
              PhonePrefix= new ObservableCollection<PhonePrefixModel>()
               {
                   new PhonePrefixModel() { PrefixId = 1, PrefixName = "050" },
                   new PhonePrefixModel() { PrefixId = 3, PrefixName = "055" },

                   new PhonePrefixModel() { PrefixId = 2, PrefixName = "052" },
                   new PhonePrefixModel() { PrefixId = 3, PrefixName = "056" },

                   new PhonePrefixModel() { PrefixId = 3, PrefixName = "054" },
                   new PhonePrefixModel() { PrefixId = 3, PrefixName = "057" },
                   new PhonePrefixModel() { PrefixId = 3, PrefixName = "058" }
               };
            
            SelectedPhonePrefix = PhonePrefix?.FirstOrDefault(); 
        }

        private void BackCommand()
        {
            // The returned task is not awaited, so the command returns before the back navigation
            // finishes.
            _navigationService.GoBackAsync();
        }

        /// <summary>
        /// An expression-bodied property, so each read creates a new Command instance.
        /// </summary>
        public ICommand TextToSpeechCommand => new Command((object obj) =>
        {
            // Speech runs only when listening is enabled in settings. Any speech already in
            // progress is stopped first, so a new tap interrupts the previous text.
            if (Settings.IsListening)
            {
                if (DependencyService.Get<ITextToSpeech>().IsSpeaking())
                {
                    DependencyService.Get<ITextToSpeech>().Stop();
                }

                // Only non-empty string parameters are spoken; a null or non-string parameter just
                // leaves the earlier speech stopped.
                if (obj != null)
                {
                    string s = obj as string;
                    if (s != null)
                        if (!string.IsNullOrEmpty(s))
                            DependencyService.Get<ITextToSpeech>().Speak(s);
                }
            }

        });

        #endregion
    }
}
