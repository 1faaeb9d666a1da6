/*
 * Sets up the Prism application: it applies theme and font resources, configures JSON and HTTP
 * serialization, styles InputKit controls, and then picks the first page from saved settings.
 * OnInitialized drives startup, and the branch it takes decides whether stored login state is
 * cleared, restored in the background, or left anonymous. The Settings store is the shared state;
 * startup, logout, update checks and theme changes all read and write it. Static helpers for
 * theme, font size, update detection and modal-stack popping are reachable from anywhere through
 * Application.Current. RegisterTypes binds the page names that the navigation URIs used here
 * resolve against.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Plugin.Settings;
using Prism;
using Prism.Ioc;
using Prism.Services;
using Prism.Unity;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo
{
    public partial class App : PrismApplication
    {
        private IPageDialogService _pageDialogService;
        /// <summary>
        /// Backing field for ChatBotInstance; it stays null until the property is first read.
        /// </summary>
        private static volatile ChatBotDynamic _ChatBotInstance;



        public static DashboardPage DashboardPageInstance { get; set; }
        public static double Height { get; set; }
        public static double Width { get; set; }
        public App() : this(null) { }
        public App(IPlatformInitializer initializer) : base(initializer) { }

        /// <summary>
        /// Runs once when Prism finishes container setup. The resource steps must stay in this
        /// order, because later lines read Current.Resources["themeColor"], and that read comes
        /// after InitializeComponent and SetAppThemeResources have run.
        /// </summary>
        protected override async void OnInitialized()
        {
            InitializeComponent();
            Settings.IsStaging = false;
            InitDatabaseTables();
            // Applies camelCase naming to every JsonConvert call that passes no settings of its
            // own; Flurl requests get their own serializer in ConfigureFlurl.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
            SetAppThemeResources();
            ConfigureFlurl();

            // Android gets a fixed size of 8, and other platforms get the Micro label size, so
            // check boxes and radio buttons share one caption size on each platform.
            double fontSizeNew = Device.RuntimePlatform == Device.Android
                ? 8
                : Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            Color themeColor = Color.FromHex(Current.Resources["themeColor"].ToString());

            Plugin.InputKit.Shared.Controls.SelectionView.GlobalSetting.FontSize = fontSizeNew;
            Plugin.InputKit.Shared.Controls.SelectionView.GlobalSetting.FontFamily = "BahijPlain";
            Plugin.InputKit.Shared.Controls.SelectionView.GlobalSetting.TextColor = Color.FromHex("#989898");
            Plugin.InputKit.Shared.Controls.SelectionView.GlobalSetting.Color = themeColor;


            Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.FontSize = fontSizeNew;
            Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.FontFamily = "BahijPlain";
            Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.TextColor = Color.FromHex("#989898");
            Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.Size = 18;
            Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.BorderColor = Color.FromHex("#989898");
            Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.Color = themeColor;

            // New empty cached models, so each launch starts the multi-step education flows with
            // no leftover input.
            AppClient.CashedHigherEducationModel = new AttestationsModel();
            AppClient.CashedInquireModel = new InquireEducationalInstitutesModel();
            CallApi.GetAccessToken();
            //Code of language change event
            MessagingCenter.Subscribe<SettingViewModel>(this, "LanguageChanged", HandleLanguageChanged);
            // Both subscriptions rebuild the font aliases through SetAppFonts when either the
            // settings screen or the welcome screen changes the language.
            MessagingCenter.Subscribe<WelcomeViewModel>(this, "LanguageChanged", HandleLanguageChangedWelcome);
            SetAppFonts();
            try{
                // CheckForceUpdate is async void, so this call returns at its first await and
                // startup carries on while the store lookup is still running.
                CheckForceUpdate();
            }catch (Exception ex){
                CommonUtils.ReportException(ex);
            }

            //Retrieving saved user data and navigating accordingly
            string _virsionNumber = DependencyService.Get<Abstractions.IAppVersion>().GetVersion();
            // A version string that differs from the stored one (after an install or an update)
            // takes priority over every saved login. The app resets to English, drops cached data
            // and every login flag, and shows Welcome from a fresh navigation stack, because the
            // URI is absolute.
            if (Settings.VirsionNumber != _virsionNumber)
            {
                Settings.SetCulture("en");
                Settings.VirsionNumber = _virsionNumber;
                Settings.ClearCachedDateWithoutLang(false);
                Settings.ISLogedIn = false;
                Settings.IsUserLoggedInUsingBiometric = false;
                Settings.ISLogedInByUAEPass = false;
                Settings.AccessToken = null;
                Settings.UAEPassUserInfo = null;
                Settings.ForceUpdate = false;
                await NavigationService.NavigateAsync(new Uri("/Welcome", UriKind.Absolute));
            }
            else if (Settings.IsRememberMe && !string.IsNullOrEmpty(Settings.SavedUserName) && !string.IsNullOrEmpty(Settings.SavedPassword) && !string.IsNullOrEmpty(Settings.SavedLanguage))
            {
                Settings.VirsionNumber = _virsionNumber;
                Settings.SetCulture(Settings.SavedLanguage);
                Settings.ISLogedInByUAEPass = false;
                Settings.AccessToken = null;
                Settings.UAEPassUserInfo = null;
                Task.Run(async () =>
                {
                    await AccountController.Login(Settings.SavedUserName, Settings.SavedPassword, true);
                    await UsersController.GetUserProfile();
                });
                await NavigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
            }
            else if (Settings.ISLogedInByUAEPass)
            {
                Settings.VirsionNumber = _virsionNumber;
                Settings.SetCulture(Settings.SavedLanguage);

                Task.Run(async () =>
                {
                    var isuser = await UAEPassController.CheckUAEPassID(Settings.UUID_UAE_Pass);
                    await UAEPassController.UpdateToken(isuser.AccessToken);
                    await UsersController.GetUserProfile();
                });
                await NavigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
            }
            else if (!string.IsNullOrWhiteSpace(Settings.SavedLanguage))
            {
                try
                {
                    Settings.ISLogedInByUAEPass = false;
                    Settings.AccessToken = null;
                    Settings.UAEPassUserInfo = null;
                    Settings.VirsionNumber = _virsionNumber;
                    Settings.ISLogedIn = false;
                    Settings.SetCulture(Settings.SavedLanguage);
                    await NavigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
            }
            else
            {
                // LoginNormal is not awaited, so the two lines after this branch run before its
                // Welcome navigation completes.
                LoginNormal();
            }
            // Written again after every branch, so the next launch compares against this build's
            // version, even on the LoginNormal path.
            Settings.VirsionNumber = _virsionNumber;
            Settings.IsUserJustLogout = false;
        }

        /// <summary>
        /// First-run path: it forces English and clears every login flag. Navigation is relative,
        /// so Welcome is pushed onto the current stack and does not replace it.
        /// </summary>
        private async void LoginNormal()
        {
            Settings.SetCulture("en");
            Settings.ISLogedIn = false;
            Settings.IsUserLoggedInUsingBiometric = false;
            Settings.ISLogedInByUAEPass = false;
            Settings.AccessToken = null;
            Settings.UAEPassUserInfo = null;
            await NavigationService.NavigateAsync("Welcome");
        }


        /// <summary>
        /// Builds the chatbot and calls Init on the first read, then returns that same instance on
        /// later reads.
        /// </summary>
        public static ChatBotDynamic ChatBotInstance
        {
            get
            {
                if (_ChatBotInstance == null)
                {
                    _ChatBotInstance = new ChatBotDynamic();
                    _ChatBotInstance.Init();
                }
                return _ChatBotInstance;
            }
        }


        public void InitDatabaseTables()
        {
            DataManager<bool>.Instance.CreateDB();
        }
        /// <summary>
        /// Returns true only when the store's version parses higher than the installed one. For
        /// example, store "2.1" against installed "2.0.5" compares 2.1 &gt; 2.0.5 and returns true.
        /// An empty store result, a parse failure or any other exception returns false.
        /// </summary>
        public static async Task<bool> CheckUpdate()
        {
            try
            {

                string installedVersion = Plugin.LatestVersion.CrossLatestVersion.Current.InstalledVersionNumber;
                try
                {
                    // Sets the region code from the device region before the store lookup. A
                    // failure here is only reported, and the lookup still runs.
                    Plugin.LatestVersion.CrossLatestVersion.Current.CountryCode = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                string store_Version = await Plugin.LatestVersion.CrossLatestVersion.Current.GetLatestVersionNumber();
                if (!string.IsNullOrEmpty(store_Version))
                {
                    if (ParseVersionNumber(store_Version) > ParseVersionNumber(installedVersion))
                    {
                        Console.WriteLine("Check the update version ==> " + store_Version + " <= " + installedVersion + " = " + (store_Version == installedVersion));
                        if (store_Version != installedVersion)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return false;
            }

        }
        protected override void OnResume()
        {
            base.OnResume();
        }
        /// <summary>
        /// Version.Parse needs at least a major and a minor part, so a bare "5" becomes "5.0" and
        /// "1.2.3" is left as it is. Text that still cannot be parsed throws, and CheckUpdate turns
        /// that into false.
        /// </summary>
        private static Version ParseVersionNumber(string version)
        {
            string trimmed = version.Trim();
            return Version.Parse(trimmed.Contains(".") ? trimmed : trimmed + ".0");
        }
        /// <summary>
        /// Only ever sets ForceUpdate to true; this method never resets it. Failures are reported,
        /// not rethrown.
        /// </summary>
        private async void CheckForceUpdate()
        {
            try
            {
                if (await CheckUpdate())
                {
                    Settings.ForceUpdate = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
        /// <summary>
        /// Logout path: it wipes cached data, the profile, the email and every login flag, then
        /// pushes Login with a relative URI. Errors are swallowed, so a failed navigation leaves
        /// the user on the current page with the data already cleared.
        /// </summary>
        public async void GoToLoginpageAndDeleteLocalStorage()
        {
            try
            {
                Settings.ClearCachedDateWithoutLang(false);
                Settings.ISLogedInByUAEPass = false;
                Settings.UserProfile = null;
                Settings.UAEPassUserInfo = null;
                Settings.ISLogedIn = false;
                Settings.IsUserLoggedInUsingBiometric = false;
                Settings.email = string.Empty;
                await NavigationService.NavigateAsync(new Uri("Login", UriKind.Relative));
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Global Flurl settings: each request times out after 60 seconds, and request and response
        /// bodies go through NullToEmptyStringResolver.
        /// </summary>
        private void ConfigureFlurl()
        {
            Flurl.Http.FlurlHttp.Configure(c =>
            {
                c.Timeout = System.TimeSpan.FromSeconds(60);
                c.JsonSerializer = new Flurl.Http.Configuration.NewtonsoftJsonSerializer(new JsonSerializerSettings
                {
                    ContractResolver = new NullToEmptyStringResolver()
                });
            });
        }
        //For Font
        private void HandleLanguageChanged(SettingViewModel obj)
        {
            SetAppFonts();
        }
        private void HandleLanguageChangedWelcome(WelcomeViewModel obj)
        {
            SetAppFonts();
        }

        //Fonts setup
        private void SetAppFonts()
        {

            var fontsList = Resources.Where(res => res.Key.ToLower().Contains("font") && !res.Key.ToLower().EndsWith("ar") && !res.Key.ToLower().EndsWith("en")).ToArray();
            string langPostFix = Settings.SavedLanguage == "ar" ? "Ar" : "En";
            for (int i = 0; i < fontsList.Count(); i++)
            {
                if (Resources.ContainsKey(fontsList[i].Key + langPostFix))
                    Resources[fontsList[i].Key] = Resources[fontsList[i].Key + langPostFix];
            }
        }
        protected override void OnStart()
        {
            // The handler is attached before the call below, so any culture change that call
            // raises reaches the resource strings.
            Localization.Localization.Current.OnCultureChanged += (CultureInfo culture) =>
            {
                ApplicationResource.Culture = culture;
            };
            // Uses the device culture when it is one of the two supported cultures, and otherwise
            // falls back to en-US.
            Localization.Localization.Current.EnsureDeviceOrDefaultCulture("en-US", new string[] { "en-US", "ar-EG" });
        }
        /// <summary>
        /// Theme colors are applied before font sizes; both write into the application resource
        /// dictionary.
        /// </summary>
        public void SetAppThemeResources()
        {
            UpdateTheme();
            UpdateFontSize();
        }
        /// <summary>
        /// Each key gets its base size plus the user's offset in FormsConstants.FontSize; for
        /// example, an offset of 2 makes FontSize14 equal 16. The key names only describe the base
        /// value, so views must use these keys and not literal sizes.
        /// </summary>
        public static void UpdateFontSize()
        {
            ((App) Application.Current).Resources["FontSize9"] = (9 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize10"] = (10 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize12"] = (12 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize13"] = (13 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize14"] = (14 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize15"] = (15 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize16"] = (16 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize17"] = (17 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize18"] = (18 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize20"] = (20 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize22"] = (22 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize24"] = (24 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize29"] = (29 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize28"] = (28 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize30"] = (30 + FormsConstants.FontSize);
            ((App) Application.Current).Resources["FontSize32"] = (32 + FormsConstants.FontSize);
        }
        /// <summary>
        /// Clears the cached theme color and applies the shared colors, then applies the palette
        /// for the selected theme. A theme outside the four checked keeps only the shared colors.
        /// Afterwards it copies primaryColor into resources and tints the status bar from
        /// themeColor through the platform service.
        /// </summary>
        public static void UpdateTheme()
        {
            try
            {
                FormsConstants.ThemeColor = string.Empty;
                ThemeManager.ApplyCommonColor();
                if (Settings.SelectedTheme == FormsConstants.AppTheme.Default)
                {
                    ThemeManager.DefaultTheme();
                }
                else if (Settings.SelectedTheme == FormsConstants.AppTheme.Blue)
                {
                    ThemeManager.BlueTheme();
                }
                else if (Settings.SelectedTheme == FormsConstants.AppTheme.Green)
                {
                    ThemeManager.GreenTheme();
                }
                else if (Settings.SelectedTheme == FormsConstants.AppTheme.Black)
                {
                    ThemeManager.BlackTheme();
                }
                ((App) Application.Current).Resources["primaryColor"] = AppColorResources.primaryColor;
                DependencyService.Get<Interfaces.IStatusBarChangeColor>().StatusbarColor(Color.FromHex(Application.Current.Resources["themeColor"].ToString()));
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Stores the container on AppClient so code outside Prism can resolve services. Each page
        /// is registered under its type name, and some get an extra or a different name:
        /// "MyUserProfile", "ServicesInquiry", "CustomNavigationPage", "customerCharterPage" and
        /// "InquireStep1" to "InquireStep3". URIs must use those names.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            AppClient.CurrentContainer = Container;
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<Welcome, WelcomeViewModel>();
            containerRegistry.RegisterForNavigation<DashboardPage>();
            containerRegistry.RegisterForNavigation<MenuPageDetail, MenuPageDetailViewModel>();
            containerRegistry.RegisterForNavigation<MenuPageDetailLogged, MenuPageDetailLoggedViewModel>();
            containerRegistry.RegisterForNavigation<News, NewsViewModel>();
            containerRegistry.RegisterForNavigation<Login>();
            containerRegistry.RegisterForNavigation<RegisterUser, RegisterUserViewModel>();
            containerRegistry.RegisterForNavigation<RecoverPassword, RecoverPasswordViewModel>();
            containerRegistry.RegisterForNavigation<UserProfile, UserProfileViewModel>();
            containerRegistry.RegisterForNavigation<UserProfile, UserProfileViewModel>("MyUserProfile");
            containerRegistry.RegisterForNavigation<Setting, SettingViewModel>();
            containerRegistry.RegisterForNavigation<NotificationPage>();
            containerRegistry.RegisterForNavigation<CustomerCharterPage>("customerCharterPage");
            containerRegistry.RegisterForNavigation<NavigationPage>("CustomNavigationPage");
            containerRegistry.RegisterForNavigation<SearchPage>();
            containerRegistry.RegisterForNavigation<ServiceInquiry>();
            containerRegistry.RegisterForNavigation<ServiceInquiry>("ServicesInquiry");
            containerRegistry.RegisterForNavigation<AboutUsMinisters, AboutUsMinistersViewModel>();
            containerRegistry.RegisterForNavigation<ContactUsUsingEmail>();
            containerRegistry.RegisterForNavigation<MyActiveServices>();
            containerRegistry.RegisterForNavigation<MyCompletedServices>();
            containerRegistry.RegisterForNavigation<HigherEducationStep1>();
            containerRegistry.RegisterForNavigation<HigherEducationStep2>();
            containerRegistry.RegisterForNavigation<HigherEducationStep3>();
            containerRegistry.RegisterForNavigation<InquireInstituteStep1, InquireStep1ViewModel>("InquireStep1");
            containerRegistry.RegisterForNavigation<InquireInstituteStep2, InquireStep2ViewModel>("InquireStep2");
            containerRegistry.RegisterForNavigation<InquireInstituteStep3, InquireStep3ViewModel>("InquireStep3");
        }

        /// <summary>
        /// The modal count is read once before the loop, so popping does not shrink the loop's
        /// bound. Every modal is removed without animation, and an empty stack does nothing.
        /// </summary>
        public static async void PopToRootModal()
        {
            try
            {
                var modalStackCount = Application.Current.MainPage.Navigation.ModalStack.Count;
                for (int i = 0; i < modalStackCount; i++)
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("App.cs ==> PopToRootModel");
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Pops all modals but one; for example, with 3 modals it pops 2 and the bottom modal
        /// stays. With 0 or 1 modals the loop does not run.
        /// </summary>
        public static async void PopToLastModel()
        {
            try
            {
                var modalStackCount = Application.Current.MainPage.Navigation.ModalStack.Count;
                for (int i = 0; i < modalStackCount - 1; i++)
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("App.cs ==> PopToLastModel");
                CommonUtils.ReportException(ex);
            }
        }
    }
}
