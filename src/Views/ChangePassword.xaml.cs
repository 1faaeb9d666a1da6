/*
 * Code-behind for a change-password page: it sets layout direction from the saved language, binds
 * the page to a new ChangePasswordViewModel, closes itself as a modal, stops speech when it
 * disappears, and lets each of three password fields switch between masked and plain text.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class ChangePassword : BaseView
    {
        public ChangePassword()
        {
            InitializeComponent();


            // Only the exact value "ar" gives right-to-left; any other value, null included, gives
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;



            newBaseViewModel.WireViewModel(this, new ChangePasswordViewModel());
        }

        private void Btn_Confirm_ButtonTapped(object sender, System.EventArgs e)
        {

        }

        void Gotosettings_Tapped(System.Object sender, System.EventArgs e)
        {
            // The returned task is not awaited, so the handler returns before the pop finishes.
            Navigation.PopModalAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        void PasswordNew_Visible_Hide_Tap(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The icon is chosen from the state before the flip: a masked field becomes
                // visible and shows ic_visibility_off, and a visible one becomes masked and shows
                // ic_visibility.
                imgNewPassword.Source = newPassEntry.IsPassword ? "ic_visibility_off" : "ic_visibility";
                newPassEntry.IsPassword = !newPassEntry.IsPassword;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        void PasswordCurrent_Visible_Hide_Tap(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Same before-the-flip icon choice as the new-password toggle.
                imgCurrentPassword.Source = currentPasswordEntry.IsPassword ? "ic_visibility_off" : "ic_visibility";
                currentPasswordEntry.IsPassword = !currentPasswordEntry.IsPassword;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        
        void PasswordComfirm_Visible_Hide_Tap(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Same before-the-flip icon choice as the new-password toggle.
                imgConrimPassword.Source = txt_ConfirmPass.IsPassword ? "ic_visibility_off" : "ic_visibility";
                txt_ConfirmPass.IsPassword = !txt_ConfirmPass.IsPassword;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }



        
    }
}
