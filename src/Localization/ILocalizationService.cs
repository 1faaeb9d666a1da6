/*
 * Declares the culture contract the app's localization service implements: current, neutral and
 * device cultures, the supported culture lists, text direction, a change event and a start-up
 * culture choice.
 */
using System.Globalization;
using Xamarin.Forms;

namespace JaldeZo.Localization
{
    public delegate void CultureChanged(CultureInfo culture);

    public interface ILocalizationService
    {
        CultureInfo CurrentCultureInfo { get; set; }

        CultureInfo CurrentNeutralCultureInfo { get; }

        bool IsRightToLeft { get; }

        CultureInfo DeviceCultureInfo { get; }

        CultureInfo[] CultureInfoList { get; }

        CultureInfo[] NeutralCultureInfoList { get; }

        FlowDirection FlowDirection { get; }

        event CultureChanged OnCultureChanged;

        void EnsureDeviceOrDefaultCulture(string defaultCultureName, params string[] availableCultures);

        CultureInfo GetCultureInfo(string name);
    }
}
