using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JaldeZo.Controls;
using JaldeZo.Enums;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace JaldeZo.Helpers
{
    public static class CommonUtils
    {
        /// <summary>
        /// The busy flag of the commands: set while a command navigates, so that a second tap does nothing.
        /// </summary>
        public static bool IsNavigating { get; set; } = true;

        public static bool IsLogin { get; set; }

        public static string AccessToken { get; set; }

        public static void ReportException(Exception ex)
        {
            if (ex != null)
            {
                Crashes.TrackError(ex);
            }
        }

        // The {id, Name} lookups of the inquire-program service as picker items.
        public static System.Collections.Generic.List<Model.UiModels.LookupsUiModel> GetLookupUIModelList(System.Collections.Generic.IEnumerable<Model.ToWhomItMayConcernCertificate.LookupModel> list)
        {
            return list.Select(x => new Model.UiModels.LookupsUiModel { id = x.id.ToString(), Name = x.Name }).ToList();
        }

        /// <summary>
        /// True when both strings hold the same JSON (a draft that hasn't changed since it was saved).
        /// </summary>
        public static bool CompareJson(string firstJson, string secondJson)
        {
            if (string.IsNullOrEmpty(firstJson) || string.IsNullOrEmpty(secondJson))
                return firstJson == secondJson;
            return JToken.DeepEquals(JToken.Parse(firstJson), JToken.Parse(secondJson));
        }

        public static async Task OpenURLAsync(string url, bool isExternal)
        {
            try
            {
                if (isExternal)
                    await Launcher.OpenAsync(new Uri(url));
                else
                    await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        /// <summary>
        /// At least eight characters with an upper-case letter, a lower-case letter, a digit and a special character.
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            return !string.IsNullOrEmpty(password)
                && Regex.IsMatch(password, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[^a-zA-Z\d\s]).{8,}$");
        }

        public static async Task ShowInfoPopup(AlertTypeEnum alertType, string title, string message, int milliseconds)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new CustomAlertView(alertType, title, message, null, null));
                await Task.Delay(milliseconds);
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        public static async Task<bool> CheckPermissions(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (results.ContainsKey(permission))
                    status = results[permission];
            }
            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// A random string of the given length made of the characters of the given text (digits when it has none).
        /// </summary>
        public static string RandomString(int length, string characters)
        {
            var chars = string.IsNullOrEmpty(characters) ? "0123456789" : characters;
            var random = new Random();
            return new string(Enumerable.Range(0, length).Select(i => chars[random.Next(chars.Length)]).ToArray());
        }
    }
}
