/*
 * Drives the settings screen. The constructor builds the color, contrast, font-size and language
 * option lists, with labels chosen by Settings.SavedLanguage. It also restores the speech and
 * contrast flags from Settings and preselects the items that match the stored theme, font size and
 * language. FontSizeChanged, UpdateThemeColor and SetCulture push a choice into global settings
 * and re-style the app through App. SetCulture also persists the language, clears stored profile
 * records, may reset navigation to the dashboard and broadcasts LanguageChanged.
 * TextToSpeechCommand reads text aloud only while the stored listening flag is on.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.Views;
using Plugin.SecureStorage;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using static JaldeZo.FormsConstants;

using Xamarin.Forms;
using System.Net.Http;

namespace JaldeZo.ViewModels
{
    public class SettingViewModel : BindableBase
    {
        #region properties
        public bool isFirstTime;
        private const string ENGLISH = "en";
        private const string ARABIC = "ar";
        private IPageDialogService _pageDialogService;
      
        private double StepValue;
        private int oldSliderValue;
        PageNavigationService _navigationService;

        private bool _IsListening;

        public bool IsListening
        {
            get
            {
                return _IsListening;
            }
            set
            {
                SetProperty(ref _IsListening, value);
            }
        }

        private bool _PreventColor;

        public bool PreventColor
        {
            get
            {
                return _PreventColor;
            }
            set
            {
                SetProperty(ref _PreventColor, value);
            }
        }

        private bool _IsContrast;

        public bool IsContrast
        {
            get
            {
                return _IsContrast;
            }
            set
            {

                // Each set also makes PreventColor the inverse of the new value, including the
                // restore from Settings in the constructor.
                SetProperty(ref _IsContrast, value);

                PreventColor = !IsContrast;

            }
        }

        /// <summary>
        /// These public backing fields are replaced directly by the Load methods, so filling them
        /// raises no change notification.
        /// </summary>
        public List<SystemCodes> _FontSizes = new List<SystemCodes>();
        public List<SystemCodes> _Colors = new List<SystemCodes>();
        public List<SystemCodes> _Contrast = new List<SystemCodes>();
        public List<SystemCodes> _Languages = new List<SystemCodes>();
        public SystemCodes _SelectedItemLanguage = new SystemCodes();
        public SystemCodes _SelectedItemColor = new SystemCodes();
        public SystemCodes _SelectedItemContrast = new SystemCodes();
        public SystemCodes _SelectedItemFont = new SystemCodes();

        #endregion

        #region constructor
        public SettingViewModel(PageNavigationService navigationService, IPageDialogService pageDialogService)
        {
            // LoadColors must fill _Colors before it resolves SelectedItemColor through the Colors
            // property, which returns that same list.
            LoadColors();
            LoadContrast();
            LoadFontSizes();
            Loadlanguages();


            // The flags are copied from Settings once, and later changes to Settings are not
            // reflected in these properties.
            IsListening = Settings.IsListening;
            IsContrast = Settings.IsContrast;



            this._navigationService = navigationService;
            this._pageDialogService = pageDialogService;


            // The contrast selection always starts at the first entry. These assignments go to
            // backing fields, so no PropertyChanged is raised for them.
            _SelectedItemContrast = _Contrast.FirstOrDefault();

            // This matches on ValueCode, not ID: a stored FontSize of 0 selects Medium, and a
            // value other than 2, 0 or -2 leaves the selection null.
            _SelectedItemFont = _FontSizes.Where(x => x.ValueCode == FormsConstants.FontSize).FirstOrDefault();

            StepValue = 2;

            isFirstTime = true;

            // Only an exact "en" selects the ID 1 entry; any other stored value, including null,
            // selects the ID 2 entry.
            if (Settings.SavedLanguage == ENGLISH)
            {
                _SelectedItemLanguage = _Languages.Where(x => x.ID == 1).FirstOrDefault();
            }
            else
            {
                _SelectedItemLanguage = _Languages.Where(x => x.ID == 2).FirstOrDefault();
            }

        }
        #endregion

        #region Call    properties

        public List<SystemCodes> FontSizes
        {
            get {
                return _FontSizes; 
            }
            set { SetProperty(ref _FontSizes, value); }
        }

        public List<SystemCodes> Colors
        {
            get {
                return _Colors;
            }
            set { SetProperty(ref _Colors, value); }
        }

        public List<SystemCodes> Contrast
        {
            get {
                return _Contrast; 
            }
            set { SetProperty(ref _Contrast, value); }
        }

        public List<SystemCodes> Languages
        {
            get {
                return _Languages;
            }
            set { SetProperty(ref _Languages, value); }
        }

        public SystemCodes SelectedItemLanguage
        {
            get { return _SelectedItemLanguage; }
            set
            {
                SetProperty(ref _SelectedItemLanguage, value);
            }
        }

        public SystemCodes SelectedItemColor
        {
            get { return _SelectedItemColor; }
            set
            {
                SetProperty(ref _SelectedItemColor, value);
            }
        }

        public SystemCodes SelectedItemContrast
        {
            get { return _SelectedItemContrast; }
            set
            {
                SetProperty(ref _SelectedItemContrast, value);
            }
        }

        public SystemCodes SelectedItemFont
        {
            get { return _SelectedItemFont; }
            set
            {
                SetProperty(ref _SelectedItemFont, value);
            }
        }

        public async void SetCulture(string language)
        {
            try
            {
                // The culture is applied first and then stored both in Settings and in secure
                // storage under the Language key, after which all stored profileApiResult records
                // are deleted.
                Settings.SetCulture(language);

                Settings.SavedLanguage = language;


                CrossSecureStorage.Current.SetValue("Language", language);

                DataManager<profileApiResult>.Instance.DeleteAll();

                // With a system token present, navigation uses an absolute URI, which in Prism
                // resets the stack to DashboardPage whether or not the user is logged in. Without
                // a token, the current page stays.
                if (Settings.systemToken != null)
                {
                    if (Settings.ISLogedIn)
                    {
                        await _navigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));


                    }
                    else
                    {
                        await _navigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                }

                // The message is sent with this view model as sender, so subscribers must register
                // for SettingViewModel to receive it. An exception earlier in the try skips this
                // send.
                MessagingCenter.Send(this, "LanguageChanged");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each read builds a new Command. It checks Settings.IsListening rather than this object's
        /// IsListening property. It stops any speech in progress and then speaks the parameter only
        /// if it is a non-empty string; other parameters only stop speech.
        /// </summary>
        public ICommand TextToSpeechCommand
        {
            get
            {
                return new Command((obj) =>
                {
                    if (Settings.IsListening)
                    {
                        if (DependencyService.Get<ITextToSpeech>().IsSpeaking())
                        {
                            DependencyService.Get<ITextToSpeech>().Stop();
                        }

                        if (obj != null)
                        {
                            var objString = obj as string;

                            if (objString != null && !string.IsNullOrEmpty(objString))
                            {
                                DependencyService.Get<ITextToSpeech>().Speak(objString);
                            }
                        }
                    }
                });

            }
        }
        #endregion

        #region private methoeds
        public void FontSizeChanged()
        {
            try
            {
                // Reselecting the current size does nothing. For example, choosing Large (2) while
                // FontSize is 0 stores 2 and re-applies fonts. A null SelectedItemFont throws here
                // and is only written to the console.
                if (SelectedItemFont.ValueCode != FormsConstants.FontSize)
                {
                    FormsConstants.FontSize = SelectedItemFont.ValueCode;
                    App.UpdateFontSize();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void UpdateThemeColor()
        {
            try
            {
                // High contrast overrides any color choice: it saves the flag and forces the Black
                // theme.
                if (IsContrast)
                {
                    Settings.IsContrast = IsContrast;
                    Settings.SelectedTheme = FormsConstants.AppTheme.Black;
                    App.UpdateTheme();
                }
                else
                {
                    // A missing color selection falls back to the first entry, ID 0, which maps to
                    // the Default theme below.
                    if (SelectedItemColor == null)
                    {
                        SelectedItemColor = Colors.FirstOrDefault();
                    }
                    // Color IDs 0, 1 and 2 map to Default, Blue and Green, and any other ID also
                    // gets Default.
                    switch (SelectedItemColor.ID)
                    {
                        case 0:
                            Settings.SelectedTheme = FormsConstants.AppTheme.Default;
                            App.UpdateTheme();
                            break;
                        case 1:
                            Settings.SelectedTheme = FormsConstants.AppTheme.Blue;
                            App.UpdateTheme();
                            break;
                        case 2:
                            Settings.SelectedTheme = FormsConstants.AppTheme.Green;
                            App.UpdateTheme();
                            break;
                        default:
                            Settings.SelectedTheme = FormsConstants.AppTheme.Default;
                            App.UpdateTheme();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void LoadColors()
        {
            _Colors = new List<SystemCodes>();

            _Colors.Add(new SystemCodes
            {
                ID = 0,
                Name = Settings.SavedLanguage == ARABIC ? "ذهبى" : "Gold",
            });
            _Colors.Add(new SystemCodes
            {
                ID = 1,
                Name = Settings.SavedLanguage == ARABIC ? "ازرق" : "Blue",
            });
            _Colors.Add(new SystemCodes
            {
                ID = 2,
                Name = Settings.SavedLanguage == ARABIC ? "اخضر" : "Green",
            });

           

            SelectedItemColor = GetIDColor();
        }

        private SystemCodes GetIDColor()
        {
            // Turns the stored theme into its name, parses it back into AppTheme and compares the
            // enum's integer value with the color IDs. When no ID matches, FirstOrDefault returns
            // null, which UpdateThemeColor replaces with the first color.
            return Colors.Where(x => x.ID == (int)(FormsConstants.AppTheme)Enum.Parse(typeof(FormsConstants.AppTheme), Settings.SelectedTheme.ToString())).FirstOrDefault();
        }
        private void LoadContrast()
        {
            _Contrast = new List<SystemCodes>();
            _Contrast.Add(new SystemCodes
            {
                ID = 1,
                Name = Settings.SavedLanguage == ARABIC ? "عالي" : "High",
            });
            _Contrast.Add(new SystemCodes
            {
                ID = 1,
                Name = Settings.SavedLanguage == ARABIC ? "منخفض" : "Low",
            });
        }

        /// <summary>
        /// IDs 1 and 2 are the values the constructor uses to preselect the language from
        /// Settings.SavedLanguage.
        /// </summary>
        private void Loadlanguages()
        {
            _Languages = new List<SystemCodes>();
            _Languages.Add(new SystemCodes
            {
                ID = 1,
                Name = Settings.SavedLanguage == ARABIC ? "English" : "English",
            });
            _Languages.Add(new SystemCodes
            {
                ID = 2,
                Name = Settings.SavedLanguage == ARABIC ? "العربية" : "العربية",
            });
        }

        /// <summary>
        /// ValueCode holds the offset stored in FormsConstants.FontSize (2, 0, -2), and the
        /// constructor and FontSizeChanged match on it rather than on ID.
        /// </summary>
        private void LoadFontSizes()
        {
            _FontSizes = new List<SystemCodes>();
            _FontSizes.Add(new SystemCodes
            {
                ID = 2,
                Name = Settings.SavedLanguage == ARABIC ? "كبير" : "Large",
                ValueCode = 2,
            });
            _FontSizes.Add(new SystemCodes
            {
                ID = 3,
                Name = Settings.SavedLanguage == ARABIC ? "متوسط" : "Medium",
                ValueCode = 0,
            });
            _FontSizes.Add(new SystemCodes
            {
                ID = 4,
                Name = Settings.SavedLanguage == ARABIC ? "صغير" : "Small",
                ValueCode = -2,
            });
        }
        #endregion

    }

}
