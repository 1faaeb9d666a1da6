/*
 * Footer pages Home, Search, Notifications and Media, numbered 0 to 3.
 */
namespace JaldeZo.Enums {
    public enum FooterPages {
        Home,
        Search,
        Notifications,
        Media
    }
}
