/*
 * Tracks the app's current culture and applies it to the calling thread. Culture changes are
 * announced through OnCultureChanged. EnsureDeviceOrDefaultCulture picks the closest supported
 * culture for the device, and each match passes through the setter.
 */
using System;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;
using System.Threading;

namespace JaldeZo.Localization
{
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Starts from the device's installed UI culture, without applying it to any thread.
        /// </summary>
        CultureInfo _currentCultureInfo = CultureInfo.InstalledUICulture;
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                return this._currentCultureInfo;
            }
            set
            {
                // Sets culture only on the thread that runs the setter, then notifies subscribers
                // with the new value.
                this._currentCultureInfo = value;
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                this.OnCultureChanged?.Invoke(value);
            }
        }
        public CultureInfo CurrentNeutralCultureInfo
        {
            get
            {
                if (this.CurrentCultureInfo.IsNeutralCulture)
                {
                    return this.CurrentCultureInfo;
                }
                // For a specific culture such as "en-US", this returns its parent, "en".
                return this.CurrentCultureInfo.Parent;
            }
        }
        public bool IsRightToLeft => this.CurrentCultureInfo.TextInfo.IsRightToLeft;

        public CultureInfo DeviceCultureInfo => CultureInfo.InstalledUICulture;

        public CultureInfo[] CultureInfoList => CultureInfo.GetCultures(CultureTypes.AllCultures);

        public CultureInfo[] NeutralCultureInfoList => CultureInfo.GetCultures(CultureTypes.NeutralCultures);

        public FlowDirection FlowDirection => (this.IsRightToLeft) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

        public event CultureChanged OnCultureChanged;

        /// <summary>
        /// Example: device "en-US" with available cultures "en" and "ar". There is no exact match
        /// and the culture is not neutral, so the parent "en" is taken. If nothing matches,
        /// defaultCultureName is used. GetCultureInfo throws for an unknown name.
        /// </summary>
        public void EnsureDeviceOrDefaultCulture(string defaultCultureName, params string[] availableCultures)
        {
            string code = this.CurrentCultureInfo.Name;
            if (availableCultures.Any((x) => x == code))
                return;
            if (this.CurrentCultureInfo.IsNeutralCulture)
            {
                // A neutral code such as "ar" matches specific entries like "ar-SA". The trailing
                // hyphen stops it matching codes that merely begin with the same letters.
                string codeToSearch = code + "-";
                string[] probableCultures = availableCultures.Where(x => x.StartsWith(codeToSearch)).ToArray();
                if (probableCultures.Length > 0)
                {
                    this.CurrentCultureInfo = this.GetCultureInfo(probableCultures[0]);
                    return;
                }
            }
            string neutralCode = this.CurrentCultureInfo.Parent.Name;
            // The parent of a neutral culture is the invariant culture, whose Name is empty. Every
            // entry then matches, so the first available culture wins and the default is not
            // reached.
            string[] probableCulturesByNeutral = availableCultures.Where(x => x.StartsWith(neutralCode)).ToArray();
            if (probableCulturesByNeutral.Length > 0)
            {
                this.CurrentCultureInfo = this.GetCultureInfo(probableCulturesByNeutral[0]);
                return;
            }
            this.CurrentCultureInfo = this.GetCultureInfo(defaultCultureName);
        }


        public CultureInfo GetCultureInfo(string name)
        {
            return CultureInfo.GetCultureInfo(name);
        }
    }
}
