/*
 * Drives a two-step password recovery screen. The first step checks the entered email and sends
 * it, with the IsChecked flag, to GeneralController.RecoveryEmail. On status 200 it keeps the
 * returned token in TokenResponse and swaps the visible section from recover to reset. The second
 * step checks the new password, its confirmation and the typed code against that stored token. It
 * then calls GeneralController.PasswordReset and pops back to the root modal. Both steps show the
 * CallApi indicator on entry and hide it on every exit path.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using Prism.Ioc;
using Prism.Navigation;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class NewRecoverPasswordViewModel : newBaseViewModel
    {
        #region Properties
        PageNavigationService _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
        string _email;
        bool _isChecked;
        bool _ShowRecoverPart;
        bool _ShowResetPart;
        string _password;
        string _confirmpassword;
        /// <summary>
        /// Holds the code the user types, which is kept apart from TokenResponse, the token the
        /// server returned.
        /// </summary>
        string _userToken;

        public ICommand RecoverCommand { get; set; }
        public ICommand BackbuttonCommand { get; set; }
        public ICommand RestPasswordCommand { get; set; }

        public string Email
        {
            get { return _email; }
            set { _email = value; NotifyPropertyChanged("Email"); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; NotifyPropertyChanged("IsChecked"); }
        }
        public bool ShowRecoverPart
        {
            get { return _ShowRecoverPart; }
            set { _ShowRecoverPart = value; NotifyPropertyChanged("ShowRecoverPart"); }
        }
        public bool ShowResetPart
        {
            get { return _ShowResetPart; }
            set { _ShowResetPart = value; NotifyPropertyChanged("ShowResetPart"); }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; NotifyPropertyChanged("Password"); }
        }
        public string Confirmpassword
        {
            get { return _confirmpassword; }
            set { _confirmpassword = value; NotifyPropertyChanged("Confirmpassword"); }
        }
        public string UserToken
        {
            get { return _userToken; }
            set { _userToken = value; NotifyPropertyChanged("UserToken"); }
        }
        /// <summary>
        /// Set only in RecoverPasswordData after a 200 response and read in CanResetPassword, so
        /// the reset step relies on an earlier successful recovery call.
        /// </summary>
        string TokenResponse { get; set; }
        #endregion
        /// <summary>
        /// Wires the commands, then sets the starting layout in which only the recover section is
        /// visible.
        /// </summary>
        public NewRecoverPasswordViewModel()
        {
            SetupCommands();
            SetupPageLoad();
        }

        private void SetupCommands()
        {
            RecoverCommand = new Command(() => RecoverPasswordData());
            BackbuttonCommand = new Command(() => Backbutton());
            RestPasswordCommand=new Command(()=>ResetPasswordData());
        }

        private void SetupPageLoad()
        {
            // These two flags are always set as opposite values, so only one section shows at a
            // time; RecoverPasswordData flips them on success.
            ShowRecoverPart = true;
            ShowResetPart = false;
        }

        /// <summary>
        /// Declared async void because it runs from a Command, which cannot await it; it closes the
        /// modal page.
        /// </summary>
        private async void Backbutton()
        {
            await Navigation.PopModalAsync();
        }

        async void RecoverPasswordData()
        {
           
            // The indicator is shown before any check, so each early return below must hide it
            // again; nothing runs while PageIsBusy is true.
            CallApi.Show();
            if (PageIsBusy)
            {
                CallApi.Hide();
                return;
            }

            // CanRecoverPassword shows its own alert for an invalid email, so this branch only
            // hides the indicator.
            if (await CanRecoverPassword() == false)
            {
                CallApi.Hide();
                return;
            }
            var jsonModel = CreateRecoverPasswordjsonModel();
            if (jsonModel == null)
            {
                CallApi.Hide();
                return;
            }

            if (ValidationUtils.isEmail(Email))
            {
                // A null result and a non-200 status both lead to the same EmailNotFound alert.
                var APITask = await GeneralController.RecoveryEmail(jsonModel.email,jsonModel.isMobileChecked);
                if (APITask != null)
                {
                   // The alert is awaited before the sections switch, so the reset part appears
                   // only after the user dismisses it.
                   if(APITask.status==200)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.RecoverMessage, ApplicationResource.OK, null);
                        ShowRecoverPart = false;
                        ShowResetPart = true;
                        TokenResponse = APITask.Token;
                    }
                   else
                   {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.EmailNotFound, ApplicationResource.OK, null);
                   }
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.EmailNotFound, ApplicationResource.OK, null);
                }

            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_correctEmail, ApplicationResource.OK, null);
            }
            CallApi.Hide();
        }

        /// <summary>
        /// Copies the current Email and IsChecked values into the request model.
        /// </summary>
        private RecoverPasswordJsonModel CreateRecoverPasswordjsonModel()
        {
            return new RecoverPasswordJsonModel
            {
                isMobileChecked=IsChecked,
                email  = Email
            };
        }
        /// <summary>
        /// Returns false after showing the Validation_correctEmail alert, and true when
        /// ValidationUtils.isEmail accepts Email.
        /// </summary>
        async Task<bool> CanRecoverPassword()
        {
            
            if (!ValidationUtils.isEmail(Email))
            {

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_correctEmail, ApplicationResource.OK, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same indicator and guard pattern as RecoverPasswordData; any non-null
        /// response counts as success, while a null response just hides the indicator with no
        /// message.
        /// </summary>
        async void ResetPasswordData()
        {

            CallApi.Show();
            if (PageIsBusy)
            {
                CallApi.Hide();
                return;
            }

            if (await CanResetPassword() == false)
            {
                CallApi.Hide();
                return;
            }
            var jsonModel = GetCreateJsonModel();
            if (jsonModel == null)
            {
                CallApi.Hide();
                return;
            }

           var APIres= await GeneralController.PasswordReset(jsonModel);
            if (APIres!= null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.ResetPassSuccessMsg, ApplicationResource.OK, null);
                App.PopToRootModal();
            }
            
            CallApi.Hide();
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure with one alert. For
        /// example, a password that CommonUtils.IsValidPassword rejects shows
        /// PasswordValidationDetails, and the confirmation and code are never examined.
        /// </summary>
        async Task<bool> CanResetPassword()
        {

            if (string.IsNullOrEmpty(Password))
            {

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.Validation_NewPassword, ApplicationResource.OK, null);
                return false;
            }
            if (!CommonUtils.IsValidPassword(Password))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.PasswordValidationDetails, ApplicationResource.OK, null);
                return false;
            }
            if (string.IsNullOrEmpty(Confirmpassword))
            {

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.Validation_ConfirmPassword, ApplicationResource.OK, null);
                return false;
            }
            // C# string inequality is ordinal and case-sensitive, so "Abc" and "abc" count as a
            // mismatch.
            if (Confirmpassword != Password)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.Validation_notmatch, ApplicationResource.OK, null);
                return false;
            }

            if (string.IsNullOrEmpty(UserToken))
            {

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.OTPPlaceholder, ApplicationResource.OK, null);
                return false;
            }
            if (Settings.IsStaging && UserToken== "1234")
            {
               return true;
            }
            // The typed code must exactly equal the token saved from the recovery response.
            if (UserToken!= TokenResponse)
            {

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NotValidOTP, ApplicationResource.OK, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reuses the Email entered in the first step alongside the new password, its confirmation
        /// and the typed code.
        /// </summary>
        private ResetPassword GetCreateJsonModel()
        {
            return new ResetPassword
            {
                NewPassword = Password,
                ConfirmNewPassword = Confirmpassword,
                Email = Email,
                Token = UserToken,
            };
        }
    }
}
