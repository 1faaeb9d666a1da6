using Xamarin.Essentials;

namespace JaldeZo
{
    public static class FormsConstants
    {
        public enum AppTheme
        {
            Default,
            Blue,
            Green,
            Black
        }

        // the chosen font size step (kept on the phone, applied at start by App.UpdateFontSize)
        public static int FontSize
        {
            get => int.TryParse(Preferences.Get(nameof(FontSize), "0"), out int size) ? size : 0;
            set => Preferences.Set(nameof(FontSize), value.ToString());
        }

        public static string ThemeColor { get; set; }
    }
}
