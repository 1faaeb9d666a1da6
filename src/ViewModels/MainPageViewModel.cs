/*
 * Holds the main page's title and passes the navigation service to the shared view-model base.
 */
using Prism.Navigation;

namespace JaldeZo.ViewModels
{
    public class MainPageViewModel : ViewModelBase
    {
        public MainPageViewModel(PageNavigationService navigationService)
            : base(navigationService)
        {
            Title = "Main Page";
        }
    }
}
