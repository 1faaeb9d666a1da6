/*
 * Code-behind for a password recovery and reset page. The constructor sets the layout direction
 * from the saved language, creates the page's view model and passes both to
 * newBaseViewModel.WireViewModel. Tap handlers flip masking on the password and confirm-password
 * entries and swap their eye icons. Button handlers forward to view model commands, and
 * text-to-speech is stopped when the page disappears.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Plugin.Fingerprint;
using Prism.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewRecoverPassword : BaseView
    {
        #region members
        private NewRecoverPasswordViewModel _vm;
        #endregion

        #region constructors

        public NewRecoverPassword()
        {
            this.InitializeComponent();
            // Only the saved code "ar" gives right-to-left; any other value, including null, gives
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Kept in a field so the event handlers below can run its commands.
            _vm = new NewRecoverPasswordViewModel();
            newBaseViewModel.WireViewModel(this, _vm);
        }
        #endregion

        #region override method
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the user leaves the page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        #endregion

        #region events handling
        private void PasswordConfrim_Visible_Hide_Tap(object sender, EventArgs e)
        {
            try
            {
                // The icon is chosen from the state before the toggle, so a masked entry gets
                // ic_visibility_off as it becomes unmasked; swapping these two lines would invert
                // the icon.
                imgConfrimPassword.Source = txt_ConfirmPass.IsPassword ? "ic_visibility_off" : "ic_visibility";
                txt_ConfirmPass.IsPassword = !txt_ConfirmPass.IsPassword;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void Password_Visible_Hide_Tap(object sender, EventArgs e)
        {
            try
            {
                // Same icon-then-toggle order as the confirm-password handler.
                imgPassword.Source = txt_password.IsPassword ? "ic_visibility_off" : "ic_visibility";
                txt_password.IsPassword = !txt_password.IsPassword;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void RecoveryEmailHandler(object sender, EventArgs e)
        {
            // Runs with a null parameter; both button handlers leave the logic to the view model.
            _vm.RecoverCommand.Execute(null);
        }

        private void ResetPass_Handlar(object sender, EventArgs e)
        {
            _vm.RestPasswordCommand.Execute(null);
        }
        #endregion
    }
}
