/*
 * Shows a modal loading popup. Callers use one lazily created shared instance: ShowLoader pushes a
 * new LoaderView with the message, and HideLoader pops the top popup only when it is a LoaderView.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Localization;
using JaldeZo.Resources;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoaderView : PopupPage
    {
        /// <summary>
        /// Set by ShowLoader so repeat calls push no second loader. It lives on the calling
        /// instance, not on the pushed page.
        /// </summary>
        bool _isLoaderVisible = false;
        readonly CancellationTokenSource cts;
        private static LoaderView _instance;

        public static LoaderView Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LoaderView();
                }
                return _instance;
            }
        }

        public LoaderView(string message = "")
        {
            InitializeComponent();
            // A null or empty message keeps the label text set in the XAML.
            if (!string.IsNullOrEmpty(message))
            {
                lblMsg.Text = message;
            }
            cts = new CancellationTokenSource();
        }

        protected override async void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearing()
        {
            cts?.Cancel();
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so the user cannot close the
            // loader.
            return true;
        }

        public async Task ShowLoader(string message = "")
        {
            try
            {
                if (_isLoaderVisible)
                    return;
                _isLoaderVisible = true;
                // With no main page nothing is pushed, yet the flag stays set until HideLoader
                // runs.
                if (Application.Current.MainPage != null)
                    await Application.Current.MainPage.Navigation.PushPopupAsync(new LoaderView(message));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task HideLoader()
        {
            try
            {
                // Checking the top of the stack keeps a popup shown above the loader from being
                // closed instead.
                if (PopupNavigation.Instance.PopupStack.Any() && PopupNavigation.Instance.PopupStack.LastOrDefault() is LoaderView)
                    await Application.Current.MainPage?.Navigation?.PopPopupAsync();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            finally
            {
                // Cleared even when nothing was popped, so the next ShowLoader can push again.
                _isLoaderVisible= false;
            }
        }
    }
}
