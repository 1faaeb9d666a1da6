/*
 * Welcome-page view model where the user picks English or Arabic. Each choice checks connectivity,
 * applies the language to Settings and the localization culture, shows a loading indicator for one
 * second, checks connectivity again, stores the language in secure storage under "Language",
 * navigates absolutely to the dashboard, and then broadcasts "LanguageChanged". The base class
 * receives null, so this class keeps and uses its own navigation service field.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Plugin.Connectivity;
using Plugin.SecureStorage;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JaldeZo.Localization;
using JaldeZo.Model;

namespace JaldeZo.ViewModels
{
    public class WelcomeViewModel : ViewModelBase
    {
        private PageNavigationService _navigationService;
        private IPageDialogService _pageDialogService;
        private const string ENGLISH = "en";
        private const string ARABIC = "ar";


        public ICommand EnglishCommand { get; set; }
        public ICommand ArabicCommand { get; set; }
        /// <summary>
        /// Passing null leaves the base NavigationService null; navigation here goes through
        /// _navigationService.
        /// </summary>
        public WelcomeViewModel(PageNavigationService navigationService, IPageDialogService pagedialogService) : base(null)
        {
            _navigationService = navigationService;
            _pageDialogService = pagedialogService;
            Title = "Main Page";

            // The login flag is cleared on every construction, and again inside each language
            // choice.
            Settings.ISLogedIn = false;
            EnglishCommand = new Command(async () => await ChooseEnglishLanguage());
            ArabicCommand = new Command(async () => await ChooseArabicLanguage());

        }

        void SetCulture(string language)
        {
            Settings.SavedLanguage = language;
            // The language code is stored in Settings and also turned into the localization
            // layer's current culture.
            Localization.Localization.Current.CurrentCultureInfo = Localization.Localization.Current.GetCultureInfo(language);
        }
         
        public override void OnNavigatedTo(INavigationParameters parameters)
        {

            base.OnNavigatedTo(parameters);

        }

        private async Task ChooseArabicLanguage()
        {
            // With no connection, an error is shown and no language setting changes.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }

            // The culture changes before the second connectivity check. If that check fails,
            // Settings stays Arabic while secure storage and navigation are skipped.
            SetCulture(ARABIC);


            CallApi.Show();

            Settings.ISLogedIn = false;


            await Task.Delay(TimeSpan.FromSeconds(1));
            CallApi.Hide();

            // This check repeats after the one-second delay; a failure here shows
            // InvalidServerToken.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    ApplicationResource.InvalidServerToken, ApplicationResource.OK);
                return;
            }

            CrossSecureStorage.Current.SetValue("Language", ARABIC);

            await _navigationService.NavigateAsync("/DashboardPage");
            // The message is sent after navigation completes, with this view model as the sender.
            MessagingCenter.Send(this, "LanguageChanged");
        }

        private async Task ChooseEnglishLanguage()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }
            // English is written to secure storage before the culture change as well as after, so
            // it is persisted even when the second connectivity check fails.
            CrossSecureStorage.Current.SetValue("Language", ENGLISH);
            SetCulture(ENGLISH);

            CallApi.Show();

            Settings.ISLogedIn = false;

            await Task.Delay(TimeSpan.FromSeconds(1));
            CallApi.Hide();
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }
            CrossSecureStorage.Current.SetValue("Language", ENGLISH);
            await _navigationService.NavigateAsync("/DashboardPage");
            MessagingCenter.Send(this, "LanguageChanged");
        }
    }
}
