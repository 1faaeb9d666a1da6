/*
 * Code-behind for a settings page that hands taps, switch toggles and picker changes to a
 * SettingViewModel taken from BindingContext, and copies the contrast and listening flags into
 * Settings. The constructor resolves navigation services from the app container before building
 * the view, then sets layout direction and the initial language selection from the saved language.
 * Back taps pop the page from the navigation stack, or from the modal stack if that throws.
 * Text-to-speech is stopped whenever the page appears or disappears.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.Effects;

namespace JaldeZo.Views
{
    public partial class Setting : ContentPage
    {
        private PageNavigationService _Pagenavigationservice;
        private PageNavigationService PageNavigationService;
        protected INavigationService  NavigationService { get; set; }

        public Setting()
        {

            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            this.PageNavigationService = AppClient.CurrentContainer.Resolve<PageNavigationService>();

            InitializeComponent();

            // Only "ar" gives right-to-left layout; any other value, including null or empty,
            // gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // A saved "en" or no saved language selects the first entry; for any other value the
            // picker keeps the index set by XAML or binding.
            if (Settings.SavedLanguage == "en" || string.IsNullOrEmpty(Settings.SavedLanguage))
            {
                language_picker.SelectedIndex = 0; // set default as english
            }
        }

        async void goBack(object sender, EventArgs e)
        {
            // Uses the service resolved in the constructor rather than the page's own Navigation.
            await PageNavigationService.GoBackAsync();
        }



        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync(); //Remove Setting Page from the navigation stack

            }
            catch (Exception ex)
            {
                // Reached when popping the navigation stack throws, so the modal stack is popped
                // instead.
                await Navigation.PopModalAsync();
            }

        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Stops any speech still playing, so it does not continue across a page change.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void FontSize_Grid_Tapped(object sender, EventArgs e)
        {
            FontSize_picker.Focus();
        }

        private void Color_Grid_Tapped(object sender, EventArgs e)
        {
            var viewmodel = this.BindingContext as SettingViewModel;

            // The colour picker is not opened while contrast mode is on, or when the binding
            // context is not a SettingViewModel.
            if (viewmodel == null || viewmodel.IsContrast)
                return;

            Color_picker.Focus();
        }

        private void Language_Grid_Tapped(object sender, EventArgs e)
        {
            language_picker.Focus();
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Convert.ToInt16 rounds, so an offset of 0.4 counts as the top while 0.6 does not;
            // only reaching the top resets the margin.
            if (Convert.ToInt16(e.ScrollY) == 0)
            {
                scroll_view.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        async void BtnBack_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync(); //Remove Setting Page from the navigation stack

            }
            catch (Exception ex)
            {
                await Navigation.PopModalAsync();
            }
        }

        void Contrast_Switch_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            try
            {
                if (BindingContext == null)
                    return;

                var viewmodel = BindingContext as SettingViewModel;
                // Copies the view model's bound value into Settings, then refreshes the theme so
                // the contrast change shows at once.
                Settings.IsContrast = viewmodel.IsContrast;
                viewmodel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Listending_Switch_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            try
            {
                if (BindingContext == null)
                    return;

                var viewmodel = BindingContext as SettingViewModel;
                Settings.IsListening = viewmodel.IsListening;
                viewmodel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Language_Picker_Index_changed(System.Object sender, System.EventArgs e)
        {
            try
            {

                if (BindingContext == null)
                    return;

                var viewModel = BindingContext as SettingViewModel;

                // The first index change is skipped and only clears isFirstTime, so the initial
                // selection does not call SetCulture; later, index 0 selects "en" and 1 selects
                // "ar", while other indices or a sender that is not a ResizablePicker change
                // nothing.
                if (viewModel.isFirstTime == false)
                {
                    switch ((sender as Controls.ResizablePicker)?.SelectedIndex)
                    {
                        case 0:
                            viewModel.SetCulture("en");
                            break;
                        case 1:
                            viewModel.SetCulture("ar");
                            break;
                    }
                }
                else
                {
                    viewModel.isFirstTime = false;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Color_Picker_Index_changed(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The theme is recomputed from the view model's current state after the colour
                // selection changes.
                if (BindingContext != null)
                {
                    (BindingContext as SettingViewModel).UpdateThemeColor();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Font_Picker_Index_changed(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The view model applies the newly chosen font size.
                if (BindingContext != null)
                {
                    (BindingContext as SettingViewModel).FontSizeChanged();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
