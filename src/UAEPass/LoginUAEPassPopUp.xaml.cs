/*
 * Shows a popup with an email entry, a password entry whose visibility can be toggled, and
 * bindable okay and cancel commands for the caller to supply. Taps are handled here: one toggles
 * the password visibility and another closes the popup by removing it from the popup navigation
 * stack.
 */
using System;
using System.Windows.Input;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.UAEPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginUAEPassPopUp
    {
        /// <summary>
        /// A non-empty email is prefilled and made read-only. The default empty string leaves the
        /// entry editable.
        /// </summary>
        public LoginUAEPassPopUp(string email = "")
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(email)) {
                EmailEntry.Text = email;
                EmailEntry.IsReadOnly = true;
            }
            // Only a saved language of exactly "ar" gives right-to-left layout.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Bindable so the host can bind a command one-way. It stays null until set.
        /// </summary>
        public static readonly BindableProperty OkayCommandProperty =
            BindableProperty.Create("OkayCommand", typeof(ICommand),
                typeof(LoginUAEPassPopUp), default(ICommand), BindingMode.OneWay);

        public ICommand OkayCommand
        {
            get { return (ICommand)GetValue(OkayCommandProperty); }
            set { SetValue(OkayCommandProperty, value); }
        }

        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create("CancelCommand", typeof(ICommand),
                typeof(LoginUAEPassPopUp), default(ICommand), BindingMode.OneWay);

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        private void Password_Visible_Hide_Tap(object sender, EventArgs e)
        {
            try
            {
                // The icon is picked from the state before the flip below, so swapping these two
                // lines would invert it.
                imgPassword.Source = EntryPassword.IsPassword ? "ic_visibility_off" : "ic_visibility";
                EntryPassword.IsPassword = !EntryPassword.IsPassword;
            }
            catch (Exception ex)
            {
                // The error is reported instead of rethrown, so it does not escape the tap
                // handler.
                CommonUtils.ReportException(ex);
            }
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
