// The app's fixed theme colours as hex strings (read with Color.FromHex, stored in resources, bound through x:Static).
namespace JaldeZo.Resources
{
    public static class AppColorResources
    {
        public static string primaryColor = "#0B5563";
        public static string whiteColor = "#FFFFFF";
        public static string blackColor = "#000000";
        public static string lightGrayColor = "#D3D3D3";
    }
}
