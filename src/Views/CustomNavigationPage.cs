using Xamarin.Forms;

namespace JaldeZo.Views
{
    /// <summary>The navigation page of the side menu's detail.</summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
