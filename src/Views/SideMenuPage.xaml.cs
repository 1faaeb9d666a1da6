/*
 * Code-behind for a side menu page that shows one section at a time (profile, settings or
 * about-us) and switches its layout between logged-in and logged-out states. The constructor
 * builds a SideMenuViewModel around a PageNavigationService resolved from the app container, makes
 * it the binding context, starts loading data and subscribes to a "LoadData" message that
 * refreshes the profile when online and resets the menu. Most tap handlers share the view model's
 * IsClicked flag: a tap is ignored while it is true, the handler sets it before its work, and
 * CheckClickable runs afterwards. Theme, contrast, listening and language handlers write to
 * Settings and then ask the view model to reapply colors or culture.
 */
using FFImageLoading.Svg.Forms;
using JaldeZo.API;
using JaldeZo.API.Controllers;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Ioc;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Enums;
using JaldeZo.Resources;
using Prism;
using Prism.Mvvm;
using Prism.Navigation;
using JaldeZo.Controls;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideMenuPage : ContentPage
    {

        /// <summary>
        /// Created once in the constructor and read by every handler, so handlers assume
        /// construction got at least this far.
        /// </summary>
        private SideMenuViewModel viewModel;
        double StepValue;
        int oldSliderValue = 0;
        /// <summary>
        /// Field initializers run before the constructor body, so AppClient.CurrentContainer must
        /// already be set up when this page is created; the same instance is handed to the view
        /// model and used by Logout for navigation.
        /// </summary>
        PageNavigationService PageNavigationService = AppClient.CurrentContainer.Resolve<PageNavigationService>();
        public SideMenuPage()
        {
            try
            {
                InitializeComponent();
                // Arabic lays the menu out right to left; every other saved language uses left to
                // right.
                menuContentView.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

                viewModel = new SideMenuViewModel(PageNavigationService);
                BindingContext = viewModel;
                // Minimum and Maximum are set before Value, so the stored font size is coerced
                // into the 0 to 4 range rather than the slider's default range.
                StepValue = 2;
                SizeSlider.Minimum = 0;
                SizeSlider.Maximum = 4;
                // The handler is attached before Value is assigned, so loading
                // FormsConstants.FontSize raises ValueChanged whenever it differs from the
                // slider's current value.
                SizeSlider.ValueChanged += SizeSlider_ValueChanged;
                SizeSlider.Value = FormsConstants.FontSize;
                // Not awaited, because a constructor cannot await; setup continues while data
                // loads, and LoadAllData catches its own exceptions.
                LoadAllData();
                // The type argument is string, so this callback only receives "LoadData" messages
                // sent with a string as sender. It refreshes the user profile and menu data only
                // when connected, but always collapses the open sections and reapplies the login
                // layout.
                MessagingCenter.Subscribe<string>(this, "LoadData", async (obj) =>
                {
                    await Task.Delay(2);
               if (CrossConnectivity.Current.IsConnected == true)
                    {
                        await UsersController.GetUserProfile();
                        await LoadAllData();
                    }
                    ResetMenuSelection();
                    settingsView.IsVisible =false;
                    charterView.IsVisible=false;
                    settingMenuArrow.IsVisible=false;
                    CheckLoginStats();
                });
                // Rotating 180 degrees around the Y axis mirrors the arrow so it points the
                // correct way in right-to-left layout.
                arrowPass.RotationY = Settings.SavedLanguage == "ar"?180:0;
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }

   // Runs after the try block, so the initial login layout is applied once the page has been set
   // up.
   CheckLoginStats();


           }


        /// <summary>
        /// Shows the busy indicator, closes any open section, then runs the view model's Init
        /// before LoadData in that order. Hide is repeated in the catch so a failed load does not
        /// leave the indicator on screen.
        /// </summary>
        private async Task LoadAllData()
        {
            try
            {
                CallApi.Show();
                ResetMenuSelection();
                await viewModel.Init();
                await viewModel.LoadData();
                CallApi.Hide();
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                ex.ReportException();
            }
        }

        /// <summary>
        /// Switches the menu between the logged-out and logged-in layouts. Row 0 and row 4 of
        /// MenuView and MenuArrowView are resized together so the menu entries and their arrows
        /// stay in line. When logged out, row 0 gets zero height and row 4 takes the remaining
        /// space as a star row, and the about-us section is shown. When logged in, the heights are
        /// swapped, and about-us visibility is left as it was.
        /// </summary>
        void CheckLoginStats()
        {
            if (Settings.ISLogedIn == false)
            {
                this.ProfileMenuView.IsVisible = false;
                this.profileView.IsVisible = false;
                this.profileMenuArrow.IsVisible = false;
                this.LoginMenuView.IsVisible = true;
                this.MenuView.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Absolute);
                this.MenuView.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Star);
                this.MenuArrowView.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Absolute);
                this.MenuArrowView.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Star);
                AboutUsView.IsVisible = true;
                AboutusMenuArrow.IsVisible = true;
                AboutusMenuView.IsVisible = true;
            }
            else
            {
                this.ProfileMenuView.IsVisible = true;
                this.profileMenuArrow.IsVisible = true;
                this.profileView.IsVisible = true;
                this.LoginMenuView.IsVisible = false;
                this.MenuView.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                this.MenuView.RowDefinitions[4].Height = new GridLength(0, GridUnitType.Absolute);
                this.MenuArrowView.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                this.MenuArrowView.RowDefinitions[4].Height = new GridLength(0, GridUnitType.Absolute);
            }
        }


        /// <summary>
        /// Stops any speech still playing when the page is left.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();

        }


        /// <summary>
        /// Stops any speech still playing when the page is shown again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();

        }
        /// <summary>
        /// Each theme handler passes the same index to SetThemeViewsColor and _Colors, so the
        /// highlighted swatch matches the chosen color: 0 here, 1 for blue, 2 for green.
        /// UpdateThemeColor then applies the selection.
        /// </summary>
        private void Theme_Gold_TouchUp(object sender, EventArgs e)
        {
            try
            {
            viewModel.SetThemeViewsColor(0);
            viewModel.SelectedItemColor = viewModel._Colors[0];
            viewModel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }

        private void Theme_Blue_TouchUp(object sender, EventArgs e)
        {
            try
            {
            viewModel.SetThemeViewsColor(1);
            viewModel.SelectedItemColor = viewModel._Colors[1];
            viewModel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }

        private void Theme_Green_TouchUp(object sender, EventArgs e)
        {
            try
            {
            viewModel.SetThemeViewsColor(2);
            viewModel.SelectedItemColor = viewModel._Colors[2];
            viewModel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        /// <summary>
        /// Expands or collapses the personal-info panel on the main thread and swaps the arrow
        /// glyph to match the new state. The busy indicator is shown and hidden within the same
        /// call.
        /// </summary>
        void PersonalInfo_Tapped(object sender, EventArgs e)
        {
            try{
            Device.BeginInvokeOnMainThread(() =>
                    {
                        CallApi.Show();
                        ProfileInfoContentView.IsVisible = !ProfileInfoContentView.IsVisible;
                        if (ProfileInfoContentView.IsVisible)
                        {
                            imgGeneralDown.Glyph = "\uf077";
                        }
                        else
                        {
                            imgGeneralDown.Glyph = "\uf078";
                        }
                        CallApi.Hide();
                    });
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                ex.ReportException();
            }
    }

        /// <summary>
        /// Guarded by IsClicked. When offline it shows an error alert instead of opening the
        /// browser. Toolbar and control colors are parsed from the hex strings in the app resources
        /// "themeColor" and "whiteColor", and the saved language chooses the Arabic or English
        /// page. The finally block calls CheckClickable on every path, including exceptions.
        /// </summary>
        async void OpenData_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (viewModel.IsClicked == false)
                {
                    viewModel.IsClicked = true;

                    if (CrossConnectivity.Current.IsConnected == false)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);

                    }
                    else
                    {
                        var options = new BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            PreferredToolbarColor = (System.Drawing.Color)Color.FromHex(Application.Current.Resources["themeColor"].ToString()),
                            PreferredControlColor = (System.Drawing.Color)Color.FromHex(Application.Current.Resources["whiteColor"].ToString())
                        };

                        // open page as a browser, system will handle it
                        await Browser.OpenAsync(Settings.SavedLanguage == "ar" ? "https://portal.example/ar/OpenData/pages/home.aspx" : "https://portal.example/En/OpenData/pages/home.aspx", options);

                    }

                }
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
            finally
            {
                viewModel.CheckClickable();
            }
        }

        /// <summary>
        /// Reads the view model's IsContrast instead of the event's value. The theme color picker
        /// is disabled while contrast is on, the choice is saved to Settings, and then colors are
        /// reapplied.
        /// </summary>
        void Contrast_Switch_Toggled(object sender, ToggledEventArgs e)
        {

            try
            {
                ThemePreferredColor.IsEnabled = !viewModel.IsContrast;
                Settings.IsContrast = viewModel.IsContrast;
                viewModel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        /// <summary>
        /// Focusing the picker opens its list, so tapping anywhere on the grid acts like tapping
        /// the picker.
        /// </summary>
        void Language_Grid_Tapped(object sender, EventArgs e)
        {
            this.language_picker.Focus();
        }
        /// <summary>
        /// The first index change after isFirstTime is set is only consumed to clear the flag, so
        /// the picker's initial selection does not change the culture. After that, index 0 sets
        /// "en" and index 1 sets "ar", and both send "ReverseBottomTabs" with this page as sender.
        /// Any other index, such as -1, does nothing.
        /// </summary>
        void Language_Picker_Index_changed(object sender, EventArgs e)
        {
            try
            {
            if (viewModel.isFirstTime == false)
            {
                switch ((sender as ResizablePicker).SelectedIndex)
                {
                    case 0:
                        viewModel.SetCulture("en");
                        MessagingCenter.Send(this, "ReverseBottomTabs");
                        break;
                    case 1:
                        viewModel.SetCulture("ar");
                        MessagingCenter.Send(this, "ReverseBottomTabs");
                        break;

                    default:
                        break;
                }

              
            }
            else
                viewModel.isFirstTime=false;
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        /// <summary>
        /// Saves the view model's listening state to Settings, then reapplies theme colors.
        /// </summary>
        void Listending_Switch_Toggled(object sender, ToggledEventArgs e)
        {
            try{
            Settings.IsListening = viewModel.IsListening;
            viewModel.UpdateThemeColor();
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }

        /// <summary>
        /// Runs the SaveProfile command on whatever view model is currently the binding context.
        /// </summary>
        void SaveProfile_Tapped(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as SideMenuViewModel).SaveProfile.Execute();
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
    

        /// <summary>
        /// Hides every section panel and its arrow so a caller can then show exactly one. The login
        /// and profile menu entries are not changed, so the layout set by CheckLoginStats is kept.
        /// </summary>
        public void ResetMenuSelection()
        {
            try
            {
                this.settingsView.IsVisible = false;
                this.AboutUsView.IsVisible = false;
                this.profileView.IsVisible =false;
                charterView.IsVisible=false;

                this.AboutusMenuArrow.IsVisible = false;
                this.profileMenuArrow.IsVisible = false;
                this.settingMenuArrow.IsVisible = false;
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }

        /// <summary>
        /// Pushes the ministers page modally only when connected; when offline it shows the error
        /// alert. CheckClickable runs at the end whether or not the tap was accepted.
        /// </summary>
        async void Ministerdetails_Tapped(object sender, EventArgs e)
        {

            if (viewModel.IsClicked == false)
            {
                viewModel.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    viewModel.CheckClickable();
                }
                else
                {
                    await Navigation.PushModalAsync(new AboutUsMinisters());
                }
            }
            viewModel.CheckClickable();

        }
        /// <summary>
        /// Same guard and connectivity pattern as the ministers entry, opening the about-us page
        /// modally.
        /// </summary>
        async void AboutUsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            if (viewModel.IsClicked == false)
            {
                viewModel.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    viewModel.CheckClickable();

                }
                else
                {
                    await Navigation.PushModalAsync(new AboutUs());

                }
            }
            viewModel.CheckClickable();
        }
        /// <summary>
        /// Same guard and connectivity pattern, opening the privacy policy page modally.
        /// </summary>
        async void PrivacyPolicyTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            if (viewModel.IsClicked == false)
            {
                viewModel.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    viewModel.CheckClickable();
                }
                else
                {
                    await Navigation.PushModalAsync(new PrivacyPolicyPage());

                }
            }
            viewModel.CheckClickable();
        }
        /// <summary>
        /// Same guard and connectivity pattern, opening the terms and conditions page modally.
        /// </summary>
        async void TermsConditionTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            if (viewModel.IsClicked == false)
            {
                viewModel.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    viewModel.CheckClickable();

                }
                else
                {
                    await Navigation.PushModalAsync(new TermsConditionsPage());

                }
            }
            viewModel.CheckClickable();
        }

        /// <summary>
        /// Opens the same language-dependent browser page as OpenData_Tapped, but without a
        /// connectivity check. CheckClickable is called on both the normal path and the catch path.
        /// </summary>
        async void OpenDataTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (viewModel.IsClicked == false)
                {
                    viewModel.IsClicked = true;
                    var options = new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        PreferredToolbarColor = (System.Drawing.Color)Color.FromHex(Application.Current.Resources["themeColor"].ToString()),
                        PreferredControlColor = (System.Drawing.Color)Color.FromHex(Application.Current.Resources["whiteColor"].ToString())
                    };

                    // open page as a browser, system will handle it
                    await Browser.OpenAsync(Settings.SavedLanguage == "ar" ? "https://portal.example/ar/OpenData/pages/home.aspx" : "https://portal.example/En/OpenData/pages/home.aspx", options);
                }
                viewModel.CheckClickable();
            }
            catch (Exception ex)
            {
                ex.ReportException();
                viewModel.CheckClickable();

            }
        }

        /// <summary>
        /// Under the IsClicked guard, expands or collapses the security panel and swaps its arrow
        /// glyph. The finally block always calls CheckClickable.
        /// </summary>
        private void Security_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (viewModel.IsClicked == false)
                {
                    viewModel.IsClicked = true;
                    SecurityContentView.IsVisible = !SecurityContentView.IsVisible;
                    if (SecurityContentView.IsVisible)
                    {
                        imgSecurityDown.Glyph = "\uf077";
                    }
                    else
                    {
                        imgSecurityDown.Glyph = "\uf078";
                    }

                }
               
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
            finally
            {
                viewModel.CheckClickable();
            }
        }

      /// <summary>
      /// Pushes the financial transactions page modally without checking connectivity.
      /// </summary>
      async  void FinancialTransactions_Tapped(object sender, EventArgs e)
        {
            if (viewModel.IsClicked == false)
            {
                viewModel.IsClicked = true;
                
                    await Navigation.PushModalAsync(new FinancialTransactionsPage());

            }
            viewModel.CheckClickable();
          
        }
        /// <summary>
        /// Shows the error alert when offline; otherwise pushes the change-password page modally.
        /// </summary>
        async void ChangePassword_Tapped(object sender, EventArgs e)
        {

            if (viewModel.IsClicked == false)
            {
                viewModel.IsClicked = true;
                if (CrossConnectivity.Current.IsConnected == false)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    viewModel.CheckClickable();

                }
                else
                    await Navigation.PushModalAsync(new ChangePassword());
                }
            viewModel.CheckClickable();
            
        }

        /// <summary>
        /// When online, clears cached data while keeping the language, marks the user as logged out
        /// and just logged out, removes the authenticator from the shared API client so later
        /// requests carry no credentials, clears the UAE Pass state, and clears web cookies through
        /// the platform service. Only after all of this does it navigate. Because the URI is
        /// absolute, Prism replaces the navigation stack with the dashboard instead of pushing onto
        /// it.
        /// </summary>
        async void Logout()
        {

            try
            {
                if (viewModel.IsClicked == false)
                {
                    viewModel.IsClicked = true;
                    if (CrossConnectivity.Current.IsConnected == false)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    }
                    else
                    {
                        Settings.ClearCachedDateWithoutLang();
                        Settings.ISLogedIn = false;
                        Settings.IsUserJustLogout = true;

                        ApiClient.Instance.Client.Authenticator = null;
                        Settings.UAEPassUserInfo = null;
                        Settings.ISLogedInByUAEPass = false;
                        Settings.IsRegistrationUAEPass = false;
                        DependencyService.Get<DependencyServices.IClearWebCookies>().ClearData();
                        await PageNavigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }

                }
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
            finally
            {
                viewModel.CheckClickable();
            }
        }
        /// <summary>
        /// Closes all sections, then shows the profile section and its arrow.
        /// </summary>
        private void ProfileMenu_Tapped(object sender, EventArgs e)
        {
            try
            {
                ResetMenuSelection(); 
                this.profileView.IsVisible = true;
                this.profileMenuArrow.IsVisible = true;
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
      
        /// <summary>
        /// Closes all sections, then shows the settings section and its arrow.
        /// </summary>
        void SettingMenu_Tapped(object sender, EventArgs e)
        {
            try
            {
                ResetMenuSelection();
                this.settingsView.IsVisible = true;
                this.settingMenuArrow.IsVisible = true;
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
    }
}
