/*
 * Change-password screen: Email is prefilled from the saved user name, and the submit command
 * checks the fields in a fixed order and then calls GeneralController.UpdatePassword. On a
 * non-null result and a confirmed alert, it goes back and waits two seconds before any stored
 * state changes. It then writes the login flag, email and new password to secure storage, sets the
 * Settings login flags, and sends "UpdateDashboardPage". A CallApi loader is shown during the
 * request and hidden in the finally block.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using Newtonsoft.Json;
using Plugin.SecureStorage;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class ChangePasswordViewModel : newBaseViewModel
    {

        private string _email;
        private string _password;
        private string _currentPassword;
        private string _confirmpassword;
        public ICommand SubmitCommand { get; set; }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                NotifyPropertyChanged("Email");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                NotifyPropertyChanged("Password");
            }
        }

        public string CurrentPassword
        {
            get { return _currentPassword; }
            set
            {
                _currentPassword = value;
                NotifyPropertyChanged("CurrentPassword");
            }
        }
        public string Confirmpassword
        {
            get { return _confirmpassword; }
            set
            {
                _confirmpassword = value;
                NotifyPropertyChanged("Confirmpassword");
            }
        }

        /// <summary>
        /// Resolved from the container when the view model is created. It is used only to go back
        /// after a successful change.
        /// </summary>
        PageNavigationService PageNavigationService = AppClient.CurrentContainer.Resolve<PageNavigationService>();
        
        /// <summary>
        /// Commands are set up before Email is prefilled from Settings.SavedUserName.
        /// </summary>
        public ChangePasswordViewModel()
        {
            SetupCommands();

            Email = Settings.SavedUserName;                 
        }

        private void SetupCommands()
        {
            // Command wraps the async void PostData without awaiting it, so PostData catches its
            // own errors.
            SubmitCommand = new Command(PostData);
        }

        private async void PostData()
        {
            try
            {
                // Ignores taps while the page reports it is busy.
                if (PageIsBusy == true)
                    return;

                 // Stops at the first failed check, after its alert has already been shown.
                 if (!await CanChangePassword())
                    return;

                ChangePasswordJsonModel changePasswordJsonModel = GetCreateJsonModel();

                if (changePasswordJsonModel == null)
                    return;

                CallApi.Show();

                // A non-null result is treated as success and null as failure. The three values
                // are passed directly rather than through the JSON model.
                var resullt = await GeneralController.UpdatePassword(Email, CurrentPassword,Password);

                if (resullt != null)
                {
                    // The follow-up below runs only when the alert returns true.
                    if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PasswordSuccessfullyChanged, ApplicationResource.OK))
                    {

                        // Goes back first and waits two seconds before changing stored credentials
                        // and login flags.
                        await PageNavigationService.GoBackAsync();
                        await Task.Delay(new TimeSpan(0, 0, 2));

                        Settings.IsUserJustLogout = true;
                        Settings.UAEPassUserInfo = null;
                        // Stores the login flag, the email and the new password so later sign-ins
                        // use the changed credentials.
                        CrossSecureStorage.Current.SetValue(Helpers.Settings.loggedinKey, "true");                         
                        CrossSecureStorage.Current.SetValue(Helpers.Settings.UserNameKey, Email);
                        CrossSecureStorage.Current.SetValue(Helpers.Settings.PasswordKey, Password);

                        // Marks the session as an email and password login, clearing the UAE Pass
                        // flags.
                        Settings.ISLogedIn = true;
                        Settings.email = Email;
                        Settings.ISLogedInByUAEPass = false;
                        Settings.IsRegistrationUAEPass = false;
                        // Tells the dashboard to refresh, using a plain string as the sender.
                        MessagingCenter.Send<string>("Update", "UpdateDashboardPage");
                    }

                }
                else
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.SomethingWrong, ApplicationResource.OK);
                }
            }

            catch (Exception exc)
            {
                // On failure the loader is hidden here and again in finally, and the exception is
                // reported.
                CallApi.Hide();
                CommonUtils.ReportException(exc);
            }
            finally
            {
                CallApi.Hide();
            }
        }


        /// <summary>
        /// Runs the checks in order: email, current password, current password equal to the saved
        /// one, new password present, new password valid by CommonUtils rules, confirmation
        /// present, and confirmation equal to the new password. The first failure shows its alert
        /// and returns false.
        /// </summary>
        private async Task<bool> CanChangePassword()
        {
            if (string.IsNullOrEmpty(Email))
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.EnterEmail_UserName, ApplicationResource.OK);
                return false;
            }  

            if (string.IsNullOrEmpty(CurrentPassword))
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_CurrentPassword, ApplicationResource.OK);
                return false;
            }

            // The current password is checked against the locally saved value, not the server,
            // with an ordinal case-sensitive comparison.
            if (CurrentPassword != Settings.SavedPassword)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.WrongOldPassword, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(Password))
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_NewPassword, ApplicationResource.OK);
                return false;
            }

            if (!CommonUtils.IsValidPassword(Password))
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.PasswordValidationDetails, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(Confirmpassword))
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ConfirmPassword, ApplicationResource.OK);
                return false;
            }
            // Exact ordinal match: "Abc1" against "abc1" fails with the not-match message.
            if (Confirmpassword != Password)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_notmatch, ApplicationResource.OK);
                return false;
            }

           return true;

        }


        /// <summary>
        /// Builds the request model from the four bound properties.
        /// </summary>
        private ChangePasswordJsonModel GetCreateJsonModel()
        {                                 
            return new ChangePasswordJsonModel
            {
                newPassword = Password,                
                confirmNewPassword = Confirmpassword,               
                currentPassword = CurrentPassword,
                email = Email                
            };
        }

    }
}
