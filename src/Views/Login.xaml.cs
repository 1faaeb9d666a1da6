/*
 * Code-behind for a login page. It takes its view model and a Prism navigation service from the
 * app container, and sets the layout direction and the UAE Pass button image from the saved
 * language. It also handles taps for register, forgot password, UAE Pass sign-in, login, password
 * visibility and back. The tap handlers share the view model's IsClicked flag as a guard: each one
 * skips its work while the flag is set, sets it before acting, and calls CheckClickable
 * afterwards. Text-to-speech is stopped whenever the page appears or disappears.
 */
using Plugin.InputKit.Shared.Controls;
using Plugin.Connectivity;
using Prism.Ioc;
using Prism.Navigation;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.UAEPass;
using JaldeZo.ViewModels;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        private const string ENGLISH = "en";
        private const string ARABIC = "ar";
        private LoginViewModel vm;
        PageNavigationService PageNavigationService;
        public Login()
        {

            PageNavigationService = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            // Remember-me is forced on each time the page is built, so TapOnTheRemmberMe always
            // starts toggling from true.
            Settings.IsRememberMe = true;
            vm = AppClient.CurrentContainer.Resolve<LoginViewModel>();
            BindingContext = vm;
            InitializeComponent();
            // Only "ar" gives right-to-left. Any other saved value, including null, gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == ARABIC ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            uaePassSignInButton.Source = Settings.SavedLanguage == ARABIC ? "UAEPassSignInAr" : "UAEPassSignInEn";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The register button is disabled when registration opens, so it is re-enabled here
            // when this page shows again.
            btn_register.IsEnabled = true;
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private async void RegisterButton_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                // When offline, the handler shows an alert, calls CheckClickable and returns
                // without navigating.
                if (!CrossConnectivity.Current.IsConnected)
                {

                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }
                // The registration page is pushed without awaiting, so CallApi.Hide runs as soon
                // as the push has started.
                Device.BeginInvokeOnMainThread(() => {
                    CallApi.Show();
                    btn_register.IsEnabled = false;
                    Settings.ISLogedInByUAEPass = false;
                    Navigation.PushModalAsync(new RegisterUser());
                    CallApi.Hide();
                });
            }
            // This runs both after a handled tap and when the guard skipped the tap.
            vm.CheckClickable();
        }

        private async void ForgotPassword_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                if (!CrossConnectivity.Current.IsConnected)
                {

                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    vm.CheckClickable();
                    return;
                }

                // This push is awaited, so CheckClickable below runs only after the recovery page
                // has been pushed.
                await Navigation.PushModalAsync(new NewRecoverPassword());
            }
            vm.CheckClickable();
        }

        void TapOnTheRemmberMe(System.Object sender, System.EventArgs e)
        {
            // This flips the stored setting; a second tap sets it back to true.
            Settings.IsRememberMe = !Settings.IsRememberMe;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private async void LoginWithSmartPass(object sender, EventArgs e)
        {
            try
            {
                // Any exception in this sequence is logged. CheckClickable runs in finally whether
                // the sign-in opened or failed.
                if (!vm.IsClicked)
                {
                    vm.IsClicked = true;

                    UAEPassAuthenticator.Instance().Initialize();
                    // Cookies are cleared after the authenticator is initialized and before the
                    // web view is pushed.
                    DependencyService.Get<IUAEPassAuthentication>().ClearAllCookies();
                    await Navigation.PushModalAsync(new UAEPassWebView(false));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            finally { vm.CheckClickable(); }
        }
        private void Password_Visible_Hide_Tap(object sender, EventArgs e)
        {
            try
            {
                // The icon is picked from the state before the flip: while the text is hidden it
                // becomes ic_visibility_off, and then the text is revealed.
                imgPassword.Source = entryPassword.IsPassword ? "ic_visibility_off" : "ic_visibility";
                entryPassword.IsPassword = !entryPassword.IsPassword;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void LoginButton_Tapped(object sender, EventArgs e)
        {
            if (!vm.IsClicked)
            {
                vm.IsClicked = true;
                // If Login_tap is null nothing executes, but CheckClickable below still runs.
                vm.Login_tap?.Execute();
            }
            vm.CheckClickable();
        }
        private async void BackArrowTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // If popping the modal stack throws, the message is printed and the Prism service
                // is asked to go back instead.
                await PageNavigationService.GoBackAsync();
            }
        }
        private void entryPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every space is stripped as the user types, so "a b" becomes "ab". Setting Text
            // raises this event again, but that pass finds no spaces.
            entryPassword.Text = e.NewTextValue?.Replace(" ", string.Empty);
        }
    }
}
