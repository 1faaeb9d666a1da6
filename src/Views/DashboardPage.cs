/*
 * Main tabbed screen: registers itself as App.DashboardPageInstance, builds four tabs (home,
 * media, help, menu), each in its own NavigationPage, rebuilds them on the "UpdateDashboardPage"
 * message, flips direction on "ReverseBottomTabs", and tells the selected tab's root page that it
 * appeared.
 */
using System.Linq;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    /// <summary>
    /// The main screen: a tab for the home page (the guest's or the signed-in user's) and one for the news.
    /// </summary>
    public class DashboardPage : TabbedPage
    {
        public DashboardPage()
        {
            App.DashboardPageInstance = this;
            LoadTabs();
            // Rebuilding rereads Settings.ISLogedIn, so the home tab follows the current sign-in
            // state.
            MessagingCenter.Subscribe<string>(this, "UpdateDashboardPage", sender => LoadTabs());
            MessagingCenter.Subscribe<SideMenuPage>(this, "ReverseBottomTabs", sender => FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
            CurrentPageChanged += async (sender, e) =>
            {
                // Only a tab whose root page implements IPageLifeCycle is notified; pages pushed
                // deeper in that tab's stack are not.
                if ((CurrentPage as NavigationPage)?.RootPage is IPageLifeCycle page)
                    await page.OnPageAppering();
            };
        }

        void LoadTabs()
        {
            // Clearing first keeps the tab count at four on every reload instead of appending a
            // second set.
            Children.Clear();
            Page home = Settings.ISLogedIn ? new MenuPageDetailLogged() : (Page)new MenuPageDetail();
            Children.Add(new NavigationPage(home) { Title = ApplicationResource.Home });
            Children.Add(new NavigationPage(new News()) { Title = ApplicationResource.Media });
            Children.Add(new NavigationPage(new HelpPage(false)) { Title = ApplicationResource.Help });
            Children.Add(new NavigationPage(new SideMenuPage()) { Title = ApplicationResource.Menu });
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
    }
}
