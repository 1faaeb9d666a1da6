/*
 * Runs the password recovery page by resolving a RecoverPasswordViewModel from the app container
 * and making it the binding context. The layout is right-to-left when the saved language is
 * Arabic. The event handlers switch the view model's visibility flags to move between the email,
 * phone, recover and reset sections. Text-to-speech is stopped when the page appears and when it
 * disappears.
 */
using JaldeZo.ViewModels;
using Xamarin.Forms.Xaml;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace JaldeZo.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoverPassword : ContentPage
    {
        protected INavigationService NavigationService { get; set; }

        public RecoverPassword()
        {
            InitializeComponent();
            ConfigurePageLanguage(); 
            // The view model comes from AppClient.CurrentContainer. Every handler below casts
            // BindingContext back to RecoverPasswordViewModel, so the binding context must stay of
            // that type.
            var vm = AppClient.CurrentContainer.Resolve<RecoverPasswordViewModel>();
            BindingContext = vm;
            // Only the saved value "ar" gives right-to-left; any other value, including null,
            // gives left-to-right.
            if (Helpers.Settings.SavedLanguage == "ar")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
            }
            (BindingContext as RecoverPasswordViewModel).ShowEmailPart = true;
        }

        private void ConfigurePageLanguage()
        {
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
            // Both buttons are enabled again each time the page appears, so a button disabled
            // during an earlier visit can be used once more.
            btn_Confirm.IsEnabled = true;
            btn_Recover.IsEnabled = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }

        private void Recover_click(object sender, EventArgs e)
        {
            // The awaited bool picks the section to show: true shows the reset part and hides the
            // recover part, and false does the reverse.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await (BindingContext as RecoverPasswordViewModel).btn_Recover_Clicked())
                {
                    (BindingContext as RecoverPasswordViewModel).ShowResetPart = true;
                    (BindingContext as RecoverPasswordViewModel).ShowRecoverPart = false;
                }
                else
                {
                    (BindingContext as RecoverPasswordViewModel).ShowResetPart = false;
                    (BindingContext as RecoverPasswordViewModel).ShowRecoverPart = true;
                }
            });

        }

        private void ImageEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Each property change on the sender copies the TXTEmail text into txt_Email, and
                // any exception thrown while copying is caught and ignored.
                txt_Email.Text = TXTEmail.Text;
            }
            catch (Exception)
            {
            }
        }

        private void Btn_Confirm_ButtonTapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The reset result is awaited, but this page changes no visibility flags
                // afterwards.
                await (BindingContext as RecoverPasswordViewModel).btn_Reset_Clicked();
            });
        }
        private void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            // If the sender is not an InputKit CheckBox, the cast gives null and neither flag
            // changes.
            var checkBox = sender as Plugin.InputKit.Shared.Controls.CheckBox;
            // Checked shows the phone part and hides the email part, and unchecked does the
            // reverse, so exactly one of the two is visible.
            if (checkBox != null)
            {
                (BindingContext as RecoverPasswordViewModel).ShowPhonePart = checkBox.IsChecked; ;
                (BindingContext as RecoverPasswordViewModel).ShowEmailPart = !checkBox.IsChecked; ;
            }
        }
    }
}
