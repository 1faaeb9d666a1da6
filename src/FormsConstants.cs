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

        public static int FontSize { get; set; }

        public static string ThemeColor { get; set; }
    }
}
