/*
 * Code-behind for a manual registration screen: the constructor resolves a RegisterUserViewModel
 * from the container, makes it the binding context, pre-fills the email and picks the layout
 * direction from the saved language. The register tap runs the view model's registration, logs in
 * with the saved credentials, loads the user profile, shows an alert and, once it is confirmed,
 * closes this modal, notifies the dashboard and opens a profile page. The text-changed handlers
 * show or hide labels for empty fields, and the eye-icon taps switch password masking on or off.
 */
using System;
using JaldeZo.API.Controllers;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Xamarin.Forms;
using ApplicationResource = JaldeZo.Resources.ApplicationResource;
using Settings = JaldeZo.Helpers.Settings;

namespace JaldeZo.Views

{
    public partial class ManualRegistrationPage : ContentPage

    {
        /// <summary>
        /// The same instance is the BindingContext, so Reister_Tapped can read IsClicked and
        /// _navigationService through it.
        /// </summary>
        RegisterUserViewModel vm;
        public ManualRegistrationPage(string email)
        {
            InitializeComponent();

            vm = AppClient.CurrentContainer.Resolve<RegisterUserViewModel>();
            BindingContext = vm;

            entryemail.Text = email;
            // Only the saved value "ar" gives right-to-left; any other value, null included, gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Speech is stopped here and again when the page disappears, so no reading carries
            // over into or out of this screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private void RegistrationSmartPass(object sender, EventArgs e)
        {

        }

        async void Reister_Tapped(object sender, EventArgs e)
        {
            try
            {
                // IsClicked is set before the first await, so a second tap during registration
                // skips the work, though the finally block still runs for it.
                if (!vm.IsClicked)
                {
                    vm.IsClicked = true;
                    CallApi.Show();
                    // A false result skips login and navigation, and the finally block hides the
                    // loader.
                    if (await (BindingContext as RegisterUserViewModel).ManualRegisterCommand())
                    {
                        CallApi.Show();
                        // A null login result only skips the profile fetch; the alert below is
                        // still shown.
                        if (await AccountController.Login(Settings.SavedUserName, Settings.SavedPassword, false) != null)
                        {
                            await UsersController.GetAsyncUserProfile();
                        }

                        CallApi.Hide();
                        // Navigation happens only when the alert returns true.
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.RegisterSuccess, ApplicationResource.OK))
                        {

                            // PopModalAsync is not awaited; the queued main-thread block then goes
                            // back and pushes UserProfile(false) modally onto the main page.
                            Navigation.PopModalAsync(); MessagingCenter.Send("Update", "UpdateDashboardPage");
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await vm._navigationService.GoBackAsync();
                                await (Application.Current.MainPage).Navigation.PushModalAsync(new UserProfile(false));
                            });
                        }

                    }
                }
            } 
            catch (Exception err)
            {
                CallApi.Hide();
                err.ReportException();
            }
            finally
            {
                // This runs on every path, including skipped taps and exceptions, so the flag is
                // recomputed and both busy indicators are hidden.
                vm.CheckClickable();
                CallApi.Hide();
                DependencyService.Get<IProgressInterface>().Hide();
            }
        }



        void Entrypassword_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // The label is visible only while the field is empty, for example before the first
            // keystroke or after clearing it.
            if (String.IsNullOrEmpty(entrypassword.Text))
            {
                TXtPassword.IsVisible = true;

            }
            else
            {
                TXtPassword.IsVisible = false;

            }
        }

        void EntryConfirmPassword_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(entryConfirmPassword.Text))
            {
                TXtConfirmPassword.IsVisible = true;

            }
            else
            {
                TXtConfirmPassword.IsVisible = false;

            }
        }

        void Entryphone_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(entryphone.Text))
            {
                TXtPhonePrefixPicker.IsVisible = true;

            }
            else
            {
                TXtPhonePrefixPicker.IsVisible = false;

            }
        }
        void Terms_Tapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Terms());

        }


        void Password_Visible_Hide_Tap(System.Object sender, System.EventArgs e)
        {
            try
            {

                // The icon is chosen from the state before the toggle: a masked field gets
                // "ic_visibility_off" and then becomes unmasked.
                imgPassword.Source = entrypassword.IsPassword ? "ic_visibility_off" : "ic_visibility";
                entrypassword.IsPassword = !entrypassword.IsPassword;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        void PasswordConfrim_Visible_Hide_Tap(System.Object sender, System.EventArgs e)
        {
            try
            {

                imgConfirmPassword.Source = entryConfirmPassword.IsPassword ? "ic_visibility_off" : "ic_visibility";
                entryConfirmPassword.IsPassword = !entryConfirmPassword.IsPassword;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }
    }
}
