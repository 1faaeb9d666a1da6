/*
 * Keeps the app's persisted state as static properties over three stores: Plugin.Settings through
 * AppSettings, Xamarin.Essentials Preferences, and CrossSecureStorage for credentials, the login
 * marker and a language entry. Each persisted property reads or writes its store on every access.
 * The only in-memory values are the culture field, the two tokens, ServerAddress and the flags
 * near the end. The two clearing methods reset login state. The IsLogin and AccessToken setters
 * also push their values into CommonUtils. CheckProfileCompletionStatus reads the stored
 * UserProfile and asks the service whether that profile is complete.
 */
using System;
using System.Globalization;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.UAEPass;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.SecureStorage;
using static JaldeZo.FormsConstants;
using JaldeZo.Localization;
using JaldeZo.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace JaldeZo.Helpers
{
    /// <summary>
    /// A class for storing setttings.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// LanguageKey names an entry in CrossSecureStorage (UpdateLanguage, ClearCachedDate) and a
        /// separate one in Preferences (SavedLanguage); writing one store does not change the
        /// other.
        /// </summary>
        public const string LanguageKey = "Language";
        const string SelectedThemeKey = "key_SelectedTheme";
        const string UAEPassUserInfokey = "UAEPassUserInfo";
        const string IsLoginKey = "IsLoginKey";
        const string AccessTokenKey = "AccessTokenKey";
        public static CultureInfo culture;

        /// <summary>
        /// The declaration of application settings.
        /// </summary>
        static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Held only in memory; userToken is replaced by a fresh Token every time AccessToken is
        /// set.
        /// </summary>
        public static Token systemToken { get; set; }
        public static Token userToken { get; set; }

        /// <summary>
        /// Deletes any existing entry before writing, and writes only secure storage, not the
        /// Preferences value that SavedLanguage returns.
        /// </summary>
        public static void UpdateLanguage(string lang)
        {
            if (CrossSecureStorage.Current.HasKey(LanguageKey))
            {
                CrossSecureStorage.Current.DeleteKey(LanguageKey);
            }
            CrossSecureStorage.Current.SetValue(LanguageKey, lang);
        }

        public static void ClearCachedDate(bool clearLanguage = true)
        {
            try
            {
                // With biometric login on, credentials, the login marker and the language entry
                // are all kept; only IsRememberMe is reset.
                if (!IsUserLoggedInUsingBiometric)
                {
                    if (CrossSecureStorage.Current.HasKey(UserNameKey))
                    {
                        CrossSecureStorage.Current.DeleteKey(UserNameKey);
                    }
                    if (CrossSecureStorage.Current.HasKey(PasswordKey))
                    {
                        CrossSecureStorage.Current.DeleteKey(PasswordKey);
                    }
                    if (CrossSecureStorage.Current.HasKey(loggedinKey))
                    {
                        CrossSecureStorage.Current.DeleteKey(loggedinKey);
                    }
                    // The language entry goes only when clearLanguage is true, which is the
                    // default.
                    if (CrossSecureStorage.Current.HasKey(LanguageKey) && clearLanguage)
                    {
                        CrossSecureStorage.Current.DeleteKey(LanguageKey);
                    }
                }
                IsRememberMe = false;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a throw from storage skips the remaining
                // steps, including the IsRememberMe reset.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Clears the same credentials as ClearCachedDate but never touches the secure-storage
        /// language entry, then resets the session and service-module values below.
        /// </summary>
        public static void ClearCachedDateWithoutLang(bool clearLanguage = true)
        {
            try
            {
                if (!IsUserLoggedInUsingBiometric)
                {
                    if (CrossSecureStorage.Current.HasKey(UserNameKey))
                    {
                        CrossSecureStorage.Current.DeleteKey(UserNameKey);
                    }
                    if (CrossSecureStorage.Current.HasKey(PasswordKey))
                    {
                        CrossSecureStorage.Current.DeleteKey(PasswordKey);
                    }
                    if (CrossSecureStorage.Current.HasKey(loggedinKey))
                    {
                        CrossSecureStorage.Current.DeleteKey(loggedinKey);
                    }
                }
                IsRememberMe = false;
                ISLogedIn = false;
                email = string.Empty;
                InquireServiceTitel = string.Empty;
                HigherEducationTitel = string.Empty;
                IsListening = false;
                IsContrast = false;
                IsRegistrationUAEPass = false;
                // A null here stores an empty string, which the getter turns back into null.
                UAEPassUserInfo = null;
                IsLogin = false;
                // Setting null also pushes null to CommonUtils.AccessToken and leaves userToken as
                // a new Token whose access_token is null, not a null userToken.
                AccessToken = null;
                // Json.NET writes null as the text "null", which the getter deserializes back to
                // null.
                UserProfile = null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static string VirsionNumber
        {
            get => AppSettings.GetValueOrDefault(nameof(VirsionNumber), string.Empty);
            set { AppSettings.AddOrUpdateValue(nameof(VirsionNumber), value); }
        }


        public static FormsConstants.AppTheme SelectedTheme
        {
            // Empty or unparsable text yields Default. Enum.TryParse here is case-sensitive and
            // also accepts numeric text, even a number outside the enum.
            get
            {
                var theme = Preferences.Get(SelectedThemeKey, string.Empty);
                if (!string.IsNullOrEmpty(theme) && Enum.TryParse(theme, out FormsConstants.AppTheme SelectedAppTheme))
                {
                    return SelectedAppTheme;
                }
                else
                {
                    return FormsConstants.AppTheme.Default;
                }
            }
            // The getter only recovers the theme if the text from Serialize(false) is something
            // Enum.TryParse accepts; otherwise reads return Default.
            set { Preferences.Set(SelectedThemeKey, value.Serialize(false)); }
        }

        #region Setting Constants

        /// <summary>
        /// The same key names a bool in AppSettings (ISLogedIn) and a string marker in secure
        /// storage (IsUserLoggedIn, clear methods); this public field is mutable, so changing it
        /// moves both.
        /// </summary>
        public static string loggedinKey = "logedin";
        static readonly bool loggedinvalue = false;
        public static bool ISLogedIn
        {
            get => AppSettings.GetValueOrDefault(loggedinKey, loggedinvalue);
            set => AppSettings.AddOrUpdateValue(loggedinKey, value);
        }

        public static string LogedInByUAEPassKey = "LogedInByUAEPassKey";
        static readonly bool LogedInByUAEPassValue = false;
        public static bool ISLogedInByUAEPass
        {
            get => AppSettings.GetValueOrDefault(LogedInByUAEPassKey, LogedInByUAEPassValue);
            set => AppSettings.AddOrUpdateValue(LogedInByUAEPassKey, value);
        }

        /// <summary>
        /// Reset to false by both clearing methods, whatever the biometric setting.
        /// </summary>
        public static bool IsRememberMe
        {
            get => Preferences.Get(nameof(IsRememberMe), false);
            set => Preferences.Set(nameof(IsRememberMe), value);
        }

        public static bool IsUserLoggedIn
        {
            get
            {
                // True only when secure storage holds a non-blank string under loggedinKey; the
                // value is fetched twice. It does not consult the ISLogedIn bool.
                if ((CrossSecureStorage.Current.GetValue(loggedinKey, null) != null) && !string.IsNullOrWhiteSpace(CrossSecureStorage.Current.GetValue(loggedinKey, null).ToString()))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool IsUserLoggedInUsingBiometric
        {
            get => Preferences.Get(nameof(IsUserLoggedInUsingBiometric), false);
            set => Preferences.Set(nameof(IsUserLoggedInUsingBiometric), value);
        }
        public static bool IsUserJustLogout
        {
            get => Preferences.Get(nameof(IsUserJustLogout), false);
            set => Preferences.Set(nameof(IsUserJustLogout), value);
        }

        public static string UserNameKey = "UserName";
        public static string PasswordKey = "Password";

        public static string SavedUserName
        {
            get
            {
                // Missing or whitespace-only values come back as an empty string, never null; "  "
                // returns "".
                var username = CrossSecureStorage.Current.GetValue(UserNameKey, null);
                if (!string.IsNullOrWhiteSpace(username))
                {
                    return username;
                }
                return string.Empty;
            }
        }
        public static string SavedPassword
        {
            get
            {
                var username = CrossSecureStorage.Current.GetValue(PasswordKey, null);
                if (!string.IsNullOrWhiteSpace(username))
                {
                    return username;
                }
                return string.Empty;
            }
        }
        static readonly string LanguageDefault = "en";

        public static string SavedLanguage
        {
            // Returns "en" until something is written to Preferences under LanguageKey.
            get => Preferences.Get(LanguageKey, LanguageDefault);
            set => Preferences.Set(LanguageKey, value);
        }

        #endregion

        public static void SetCulture(string language)
        {
            // Null or blank input falls back to "en"; the static culture field is not updated
            // here.
            if (string.IsNullOrWhiteSpace(language))
            {
                language = "en";
            }
            Localization.Localization.Current.CurrentCultureInfo =
              Localization.Localization.Current.GetCultureInfo(language);
        }

        #region New Service Module

        /// <summary>
        /// These service-module values live in AppSettings and are all reset by
        /// ClearCachedDateWithoutLang.
        /// </summary>
        public static string email
        {
            get => AppSettings.GetValueOrDefault(nameof(email), string.Empty);
            set { AppSettings.AddOrUpdateValue(nameof(email), value); }
        }

        public static string InquireServiceTitel
        {
            get => AppSettings.GetValueOrDefault(nameof(InquireServiceTitel), string.Empty);
            set { AppSettings.AddOrUpdateValue(nameof(InquireServiceTitel), value); }
        }

        public static string HigherEducationTitel
        {
            get => AppSettings.GetValueOrDefault(nameof(HigherEducationTitel), string.Empty);
            set { AppSettings.AddOrUpdateValue(nameof(HigherEducationTitel), value); }
        }

        /// <summary>
        /// Gates the TextToSpeechCommand in SystemCodes; when false, that command does nothing.
        /// </summary>
        public static bool IsListening
        {
            get => AppSettings.GetValueOrDefault(nameof(IsListening), false);
            set { AppSettings.AddOrUpdateValue(nameof(IsListening), value); }
        }

        public static bool IsContrast
        {
            get => AppSettings.GetValueOrDefault(nameof(IsContrast), false);
            set { AppSettings.AddOrUpdateValue(nameof(IsContrast), value); }
        }

        public static bool IsRegistrationUAEPass
        {
            get => AppSettings.GetValueOrDefault(nameof(IsRegistrationUAEPass), false);
            set { AppSettings.AddOrUpdateValue(nameof(IsRegistrationUAEPass), value); }
        }

        static readonly string UAEPassUserDefault = string.Empty;

        public static UAEPassUserInfo UAEPassUserInfo
        {
            get
            {
                // Each read deserializes a new object, so edits to the returned instance are not
                // stored until it is assigned back.
                var jsonString = Preferences.Get(UAEPassUserInfokey, UAEPassUserDefault);
                if (!string.IsNullOrEmpty(jsonString))
                {
                    return JsonConvert.DeserializeObject<UAEPassUserInfo>(jsonString);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    Preferences.Set(UAEPassUserInfokey, string.Empty);
                    return;
                }
                var stringConvert = value.Serialize(false);
                Preferences.Set(UAEPassUserInfokey, stringConvert);
            }
        }

        static readonly bool IsLoginDefault = false;
        public static bool IsLogin
        {
            get => Preferences.Get(IsLoginKey, IsLoginDefault);
            set
            {
                // Mirrors into CommonUtils before persisting; the getter reads only Preferences.
                CommonUtils.IsLogin = value;
                Preferences.Set(IsLoginKey, value);
            }
        }

        static readonly string AccessTokenDefault = string.Empty;
        public static string AccessToken
        {
            get => Preferences.Get(AccessTokenKey, AccessTokenDefault);
            set
            {
                // One assignment updates three places: CommonUtils, the in-memory userToken and
                // Preferences.
                CommonUtils.AccessToken = value;
                userToken = new Token { access_token = value };
                Preferences.Set(AccessTokenKey, value);
            }
        }

        /// <summary>
        /// Neither clearing method resets this flag.
        /// </summary>
        public static bool AcceptedScholarshipGuidelines
        {
            get => Preferences.Get(nameof(AcceptedScholarshipGuidelines), false);
            set => Preferences.Set(nameof(AcceptedScholarshipGuidelines), value);
        }

        public static UserProfile UserProfile
        {
            get
            {
                // Like UAEPassUserInfo, every read returns a freshly deserialized object.
                var jsonString = Preferences.Get(nameof(UserProfile), string.Empty);

                if (string.IsNullOrEmpty(jsonString))
                    return null;

                return JsonConvert.DeserializeObject<UserProfile>(jsonString);
            }

            set
            {
                Preferences.Set(nameof(UserProfile), JsonConvert.SerializeObject(value));
            }
        }
        #endregion

        /// <summary>
        /// Memory-only and settable only inside the assembly, so both read false again after the
        /// process restarts.
        /// </summary>
        public static bool ForceUpdate { get; internal set; }
        public static bool IsNewUser { get; internal set; }

        public static string ServerAddress { get; set; } = "http://127.0.0.1:5080/";

        public static bool IsStaging
        {
            get => Preferences.Get(nameof(IsStaging), false);
            set => Preferences.Set(nameof(IsStaging), value);
        }

        /// <summary>
        /// Defaults to an empty string and is not reset by either clearing method.
        /// </summary>
        public static string UUID_UAE_Pass
        {
            get => Preferences.Get(nameof(UUID_UAE_Pass), string.Empty);
            set => Preferences.Set(nameof(UUID_UAE_Pass), value);
        }

        public static async Task<bool> CheckProfileCompletionStatus()
        {
            bool isProfileCompleted = false;

            try
            {
                // Show is paired with Hide on both the normal path and the exception path.
                CallApi.Show();

                var myProfile = UserProfile;

                // The four English name parts are joined with single spaces and null parts become
                // empty, so "A", "B", null, "D" gives "A B  D". A null UserProfile throws here and
                // ends in the catch.
                var response = await CCCServicesController.CheckProfileIsComplete(string.Join(" ", myProfile.FirstNameEN, myProfile.SecondNameEN, myProfile.ThirdNameEN, myProfile.LastNameEN),
                                                             myProfile.TelephoneNumber,
                                                             myProfile.EmiratesIdNumber);

                CallApi.Hide();
                // Both conditions are required; status 200 with isCompleted false still shows the
                // alert.
                if (response.status == 200 && response.isCompleted)
                {
                    isProfileCompleted = true;
                }
                else
                {
                    // The Arabic text is used only when SavedLanguage is exactly "ar"; any other
                    // value, including the default "en", gets English.
                    await CustomAlert.DisplayAlert(
                        AlertTypeEnum.Error,
                        ApplicationResource.AlertInfo,
                        (SavedLanguage == "ar") ?  "الرجاء استكمال الملف الشخصي قبل طلب هذه الخدمه" : "Please complete your profile before requesting this service",
                        ApplicationResource.OK);
                }
            }
            catch (Exception)
            {
                // On any exception the indicator is hidden, no alert is shown and false is
                // returned.
                CallApi.Hide();
            }

            return isProfileCompleted;
        }
    }
}
