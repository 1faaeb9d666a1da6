/*
 * Drives the logged-in home page: it loads the service catalog, its popular subset and the user's
 * favourites, counts the user's applications by status, and exposes tab, colour and navigation
 * commands to the page. LoadData clears the lists and then calls LoadPopularService before
 * LoadFavoriteService, because favourites are matched against the catalog that the popular step
 * stores in the shared services field. The constructor subscribes to "StatusChanged" messages so
 * that changes made on other screens reload everything through LoadData. LoadMyApplicationsCounter
 * is separate and guarded by the base IsClicked flag. Taps on active, completed, news and search
 * open other pages through the navigation service kept in this class.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class MenuPageDetailLoggedViewModel : ViewModelBase
    {
        #region Private Variables
        /// <summary>
        /// Rebuilt on every LoadFavoriteService call from the catalog entries that match a
        /// favourite, always ending with one "Dummy" entry, and then copied into FavouritesList.
        /// </summary>
        List<NewServiceUIModel> _favoriteServices;
        /// <summary>
        /// Full catalog from the last LoadPopularService call (it can be null if the controller
        /// returns null); LoadFavoriteService searches it, so it is empty until the popular step
        /// has run.
        /// </summary>
        public List<NewServiceUIModel> services = new List<NewServiceUIModel>();
        private int? _NumberOfActive;
        private bool _popularServicesTabSelected = false;
        private bool _favoriteServicesTabSelected = false;
        private bool _FavouriteHeight;
        private bool _loadingData;
        private int? _NumberOfCompleted;
        private int? _PercentageOfActive;
        private ObservableCollection<ServiceLevelModel> _items;
        /// <summary>
        /// Kept here because the base constructor is given null; every navigation in this class
        /// goes through this field.
        /// </summary>
        public PageNavigationService _navigationService;
        private ObservableCollection<NewServiceUIModel> _PopularList;
        private ObservableCollection<NewsUIModel> _news;
        private ObservableCollection<NewServiceUIModel> _FavouritesList;
        private string _activeServiceAction;
        private string _viewServiceAction;
        private string _editServiceAction;
        private Thickness _favouriteThickness;
        private Thickness _PopularMargin;
        private Thickness _activeServiceThickness;
        private bool _activeServicesList;
        private bool _activeServicesGrid;
        private bool _completedServicesList;
        private bool _completedServicesGrid;
        private string _activeServiceDate;
        private string _activeServiceRequestNumber;
        private string _activeServiceRequestText;
        private string _activeServiceDescriptionStatus;
        private string _ServiceId;
        private string _completedServieDate;
        private string _completedServiceRequestNo;
        private string _completedServiceRequestText;
        private string _completedServiceStatusText;
        /// <summary>
        /// Public backing fields of the counter properties; writing them directly skips the change
        /// notification that the properties raise.
        /// </summary>
        public int approvedCount;
        public int completedCount;
        public int inProgressCount;
        public int returnedCount;
        #endregion
        #region Public Properties
        /// <summary>
        /// Most properties below raise PropertyChanged on every assignment, so bound views refresh
        /// even when the same value is set again.
        /// </summary>
        public int? NumberOfActive
        {
            get
            {
                return _NumberOfActive;
            }
            set
            {
                _NumberOfActive = value;
                RaisePropertyChanged("NumberOfActive");
            }
        }
        public bool PopularServicesTabSelected
        {
            get
            {
                return _popularServicesTabSelected;
            }
            set
            {
                _popularServicesTabSelected = value;
                RaisePropertyChanged("PopularServicesTabSelected");
            }
        }
        public bool FavoriteServicesTabSelected
        {
            get
            {
                return _favoriteServicesTabSelected;
            }
            set
            {
                _favoriteServicesTabSelected = value;
                RaisePropertyChanged("FavoriteServicesTabSelected");
            }
        }
        public bool FavouriteHeight
        {
            get
            {
                return _FavouriteHeight;
            }
            set
            {
                _FavouriteHeight = value;
                RaisePropertyChanged("FavouriteHeight");
            }
        }
        public bool loadingData
        {
            get
            {
                return _loadingData;
            }
            set
            {
                _loadingData = value;
                RaisePropertyChanged("loadingData");
            }
        }
        public int? NumberOfCompleted
        {
            get
            {
                return _NumberOfCompleted;
            }
            set
            {
                _NumberOfCompleted = value;
                RaisePropertyChanged("NumberOfCompleted");
            }
        }
        public int? PercentageOfActive
        {
            get
            {
                return _PercentageOfActive;
            }
            set
            {
                _PercentageOfActive = value;
                RaisePropertyChanged("PercentageOfActive");
            }
        }
        public ObservableCollection<ServiceLevelModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetProperty(ref _items, value);
            }
        }
        public ObservableCollection<NewServiceUIModel> PopularList
        {
            get
            {
                return _PopularList;
            }
            set
            {
                SetProperty(ref _PopularList, value);
            }
        }
        public ObservableCollection<NewsUIModel> News
        {
            get
            {
                return _news;
            }
            set
            {
                _news = value;
                RaisePropertyChanged("News");
            }
        }
        public ObservableCollection<NewServiceUIModel> FavouritesList
        {
            get
            {
                return _FavouritesList;
            }
            set
            {
                SetProperty(ref _FavouritesList, value);
            }
        }
        public string ActiveServiceAction
        {
            get { return _activeServiceAction; }
            set
            {
                _activeServiceAction = value;
                RaisePropertyChanged("ActiveServiceAction");
            }
        }
        public string ViewServiceAction
        {
            get { return _viewServiceAction; }
            set
            {
                _viewServiceAction = value;
                RaisePropertyChanged("ViewServiceAction");
            }
        }
        public string EditServiceAction
        {
            get { return _editServiceAction; }
            set
            {
                _editServiceAction = value;
                RaisePropertyChanged("EditServiceAction");
            }
        }
        public Thickness FavouriteThickness
        {
            get { return _favouriteThickness; }
            set
            {
                _favouriteThickness = value;
                RaisePropertyChanged("FavouriteThickness");
            }
        }
        public Thickness PopularMargin
        {
            get { return _PopularMargin; }
            set
            {
                _PopularMargin = value;
                RaisePropertyChanged("PopularMargin");
            }
        }
        public Thickness ActiveServiceThickness
        {
            get { return _activeServiceThickness; }
            set
            {
                _activeServiceThickness = value;
                RaisePropertyChanged("ActiveServiceThickness");
            }
        }
        public bool ActiveServicesList
        {
            get { return _activeServicesList; }
            set
            {
                _activeServicesList = value;
                RaisePropertyChanged("ActiveServicesList");
            }
        }
        public bool ActiveServicesGrid
        {
            get { return _activeServicesGrid; }
            set
            {
                _activeServicesGrid = value;
                RaisePropertyChanged("ActiveServicesGrid");
            }
        }
        public bool CompletedServicesList
        {
            get { return _completedServicesList; }
            set
            {
                _completedServicesList = value;
                RaisePropertyChanged("CompletedServicesList");
            }
        }
        public bool CompletedServicesGrid
        {
            get { return _completedServicesGrid; }
            set
            {
                _completedServicesGrid = value;
                RaisePropertyChanged("CompletedServicesGrid");
            }
        }
        public string ActiveServiceDate
        {
            get { return _activeServiceDate; }
            set
            {
                _activeServiceDate = value;
                RaisePropertyChanged("ActiveServiceDate");
            }
        }
        public string ActiveServiceRequestNumber
        {
            get { return _activeServiceRequestNumber; }
            set
            {
                _activeServiceRequestNumber = value;
                RaisePropertyChanged("ActiveServiceRequestNumber");
            }
        }
        public string ActiveServiceRequestText
        {
            get { return _activeServiceRequestText; }
            set
            {
                _activeServiceRequestText = value;
                RaisePropertyChanged("ActiveServiceRequestText");
            }
        }
        public string ActiveServiceDescriptionStatus
        {
            get { return _activeServiceDescriptionStatus; }
            set
            {
                _activeServiceDescriptionStatus = value;
                RaisePropertyChanged("ActiveServiceDescriptionStatus");
            }
        }
        public string ServiceId
        {
            get { return _ServiceId; }
            set
            {
                _ServiceId = value;
                RaisePropertyChanged("ServiceId");
            }
        }
        public string CompletedServieDate
        {
            get { return _completedServieDate; }
            set
            {
                _completedServieDate = value;
                RaisePropertyChanged("CompletedServieDate");
            }
        }
        public string CompletedServiceRequestNo
        {
            get { return _completedServiceRequestNo; }
            set
            {
                _completedServiceRequestNo = value;
                RaisePropertyChanged("CompletedServiceRequestNo");
            }
        }
        public string CompletedServiceRequestText
        {
            get { return _completedServiceRequestText; }
            set
            {
                _completedServiceRequestText = value;
                RaisePropertyChanged("CompletedServiceRequestText");
            }
        }
        public string CompletedServiceStatusText
        {
            get { return _completedServiceStatusText; }
            set
            {
                _completedServiceStatusText = value;
                RaisePropertyChanged("CompletedServiceStatusText");
            }
        }
        public int ApprovedCount
        {
            get { return approvedCount; }
            set { SetProperty(ref approvedCount, value); }
        }
        public int CompletedCount
        {
            get { return completedCount; }
            set { SetProperty(ref completedCount, value); }
        }
        public int InProgressCount
        {
            get { return inProgressCount; }
            set { SetProperty(ref inProgressCount, value); }
        }
        public int ReturnedCount
        {
            get { return returnedCount; }
            set { SetProperty(ref returnedCount, value); }
        }

        /// <summary>
        /// Reads the rotation from a localized resource string; if that text does not parse as a
        /// double in the current culture, TryParse leaves 0, so "180" yields 180.0 and unparsable
        /// text yields 0.
        /// </summary>
        public double ServiceRotation
        {
            get
            {
                double serviceRotation = 0.0;
                double.TryParse(Resources.ApplicationResource.ServiceRotation, out serviceRotation);
                return serviceRotation;
            }
        }

        /// <summary>
        /// Same parsing as ServiceRotation but for the grid layout resource, with 0 as the
        /// fallback.
        /// </summary>
        public double GridServiceRotation
        {
            get
            {
                double serviceRotation = 0.0;
                double.TryParse(Resources.ApplicationResource.ServiceRotationGrid, out serviceRotation);
                return serviceRotation;
            }
        }

        /// <summary>
        /// All four commands are created in the constructor; the DelegateCommand properties further
        /// down are instead created lazily on first read.
        /// </summary>
        public ICommand RemoveFavoriteCommand { get; set; }
        public ICommand PopularServicesTappedCommand { get; set; }
        public ICommand FavoriteServicesTappedCommand { get; set; }
        public ICommand SearchBarTappedCommand { get; set; }
        double _servicesCollectionViewHeight;
        public double ServicesCollectionViewHeight
        {
            get => _servicesCollectionViewHeight;
            set
            {
                _servicesCollectionViewHeight = value;
                RaisePropertyChanged("ServicesCollectionViewHeight");
            }
        }
        Color _favoriteServicesBGColor;
        public Color FavoriteServicesBGColor
        {
            get => _favoriteServicesBGColor;
            set
            {
                _favoriteServicesBGColor = value;
                RaisePropertyChanged("FavoriteServicesBGColor");
            }
        }
        Color _popularServicesBGColor;
        public Color PopularServicesBGColor
        {
            get => _popularServicesBGColor;
            set
            {
                _popularServicesBGColor = value;
                RaisePropertyChanged("PopularServicesBGColor");
            }
        }
        #endregion
        #region Constractor        
        /// <summary>
        /// Sets up the commands and message subscriptions, requests an access token when none is
        /// stored yet, and selects the popular tab so that the two tab flags and colours start in a
        /// consistent state.
        /// </summary>
        public MenuPageDetailLoggedViewModel(PageNavigationService navigationService)
            : base(null)
        {
            _navigationService = navigationService;
            Title = "Main Page";
            if (Settings.systemToken == null)
            {
                CallApi.GetAccessToken();
            }

            RemoveFavoriteCommand = new Xamarin.Forms.Command<object>(HandleRemoveFavorite);

            PopularServicesTappedCommand = new Command(SelectPopularServicesTab);

            FavoriteServicesTappedCommand = new Command(SelectFavoriteServicesTab);

            SearchBarTappedCommand = new Command(SearchBarTapped);
            // MessagingCenter keys subscriptions by both sender type and message name, so these
            // two "StatusChanged" subscriptions are independent, yet both end in a full LoadData
            // reload.
            MessagingCenter.Subscribe<ServiceCardViewModel>(this, "StatusChanged", HandleStatusChanged);
            MessagingCenter.Subscribe<AddFavoriteServiceViewModel>(this, "StatusChanged", HandleStatusChangedFromAddFavorite);
            SelectPopularServicesTab();
        }

        /// <summary>
        /// Any exception thrown while navigating to the search page is caught and discarded, so a
        /// failed tap has no visible effect.
        /// </summary>
        private async void SearchBarTapped(object obj)
        {
            try
            {
                await _navigationService.NavigateAsync("SearchPage");
            }
            catch (Exception e)
            {

            }
        }
      
        /// <summary>
        /// The two tab flags are always set as opposites; the selected tab is drawn black and the
        /// other gray, and SelectPopularServicesTab mirrors this.
        /// </summary>
        private void SelectFavoriteServicesTab()
        {
            PopularServicesTabSelected = false;
            FavoriteServicesTabSelected = true;

            PopularServicesBGColor = Color.Gray;
            FavoriteServicesBGColor = Color.Black;
        }
        private void SelectPopularServicesTab()
        {
            PopularServicesTabSelected = true;
            FavoriteServicesTabSelected = false;
            PopularServicesBGColor = Color.Black;
            FavoriteServicesBGColor = Color.Gray;
        }
        private async void HandleStatusChanged(ServiceCardViewModel obj)
        {
            await LoadData();
        }
        private async void HandleStatusChangedFromAddFavorite(AddFavoriteServiceViewModel obj)
        {
            await LoadData();
        }

        /// <summary>
        /// Acts only when the command parameter is an int or a string; that value is converted to a
        /// string and used as the favourite id, and any other parameter type is ignored.
        /// </summary>
        private async void HandleRemoveFavorite(object obj)
        {
            if (obj is int || obj is string)
            {
                CallApi.Show();
                // A false result from the controller is shown as a server error alert; the loader
                // is hidden on both the success and the failure path.
                if (!await FavoriteController.RemoveFavorite(obj.ToString()))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK, null);
                }

                CallApi.Hide();
            }
        }

        /// <summary>
        /// Reloads the page data: the bound lists are first replaced with empty collections, so the
        /// view shows nothing until each loader assigns its result. Any exception is swallowed
        /// after the loader is hidden.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { CallApi.Show(); });

                List<ServicessLevelModel> Services = new List<ServicessLevelModel>();
                Services.Add(new ServicessLevelModel { id = 1, arabicName = ApplicationResource.any, englishName = ApplicationResource.any });
                Services.Add(new ServicessLevelModel { id = 2, arabicName = ApplicationResource.HigherEducation, englishName = ApplicationResource.HigherEducation });
                Services.Add(new ServicessLevelModel { id = 3, arabicName = ApplicationResource.GeneralEducation, englishName = ApplicationResource.GeneralEducation });
                Items = new ObservableCollection<ServiceLevelModel>();

                PopularList = new ObservableCollection<NewServiceUIModel>();
                FavouritesList = new ObservableCollection<NewServiceUIModel>();
                // Order matters: LoadFavoriteService looks favourites up in the services field
                // that this call fills, so reversing these calls would leave only the placeholder
                // in favourites.
                await LoadPopularService();
                await LoadFavoriteService();
                CallApi.Hide();


                Device.BeginInvokeOnMainThread(() => { CallApi.Hide(); });

            }
            catch (Exception e)
            {
                CallApi.Hide();

                Device.BeginInvokeOnMainThread(() => { CallApi.Hide(); });

            }

        }
        /// <summary>
        /// Counts the user's applications by status into three groups. The IsClicked flag stops a
        /// second call from fetching while one is running, and CheckClickable(2000) runs in finally
        /// whether the fetch succeeds or throws. A null result leaves the previous counts
        /// unchanged, and ApprovedCount is not set here.
        /// </summary>
        public async Task LoadMyApplicationsCounter()
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    List<MyApplicationUIModel> myServices = await ApplicationController.GetMyApplications();

                    if (myServices != null)
                    {
                          // Approved and Rejected both count as completed; for example 2 Approved
                          // and 1 Rejected give CompletedCount 3.
                          CompletedCount = myServices.Where(x => x.StatusCode == ServiceStatusEnum.Approved).Count() + myServices.Where(x => x.StatusCode == ServiceStatusEnum.Rejected).Count();
                        // InProgress, Submitted and InitialVerification are summed; for example 1,
                        // 2 and 0 give InProgressCount 3.
                        InProgressCount = myServices.Where(x => x.StatusCode == ServiceStatusEnum.InProgress).Count() +
                                              myServices.Where(x => x.StatusCode == ServiceStatusEnum.Submitted).Count() +
                                              myServices.Where(x => x.StatusCode == ServiceStatusEnum.InitialVerification).Count();
                        ReturnedCount = myServices.Where(x => x.StatusCode == ServiceStatusEnum.Returned).Count();
                    }
                }
            }
            catch (Exception e)
            {
                e.ReportException();
            }
            finally
            {
                CheckClickable(2000);
            }
        }
        /// <summary>
        /// Matches each favourite to a catalog entry by comparing the favourite's Url with the
        /// entry's ProductNumber. If either list is null or empty, or nothing matches,
        /// FavouritesList ends up holding only the placeholder.
        /// </summary>
        private async Task LoadFavoriteService()
        {
            var favorites = await FavoriteController.GetFavorites();
            _favoriteServices = new List<NewServiceUIModel>();
            if (favorites != null && favorites.Any() && services != null && services.Any())
            {
                foreach (var favoriteSerice in favorites)
                {
                    var serviceFromFavoriteList = services.FirstOrDefault(x => x.ProductNumber == favoriteSerice.Url);

                    if (serviceFromFavoriteList != null)
                    {
                        // Writes the favourite's ids onto the entry found in services itself; with
                        // two favourites sharing one Url, both write here and the entry keeps the
                        // second one's ids.
                        serviceFromFavoriteList.FavoriteId = favoriteSerice.Id;
                        serviceFromFavoriteList.FavoriteIndividualId = favoriteSerice.IndividualId;

                        // Keeps one list entry per Url, so duplicate favourites do not show the
                        // same service twice.
                        if (!_favoriteServices.Any(x => x.ProductNumber == favoriteSerice.Url))
                        {
                            _favoriteServices.Add(serviceFromFavoriteList);
                        }
                    }
                }
            }
            // Appends a single placeholder with Id "Dummy" at the end, so the favourites view
            // always receives at least one item.
            if (!_favoriteServices.Any(x => x.Id == "Dummy"))
            {
                _favoriteServices.Add(new NewServiceUIModel { Id = "Dummy" });
            }
            FavouritesList = new ObservableCollection<NewServiceUIModel>(_favoriteServices);
            ScrollFavoriteServicesListToTop();
        }

        /// <summary>
        /// Finds the tab of the main TabbedPage whose NavigationPage root is the logged-in page and
        /// asks that page to scroll its favourites list to the top.
        /// </summary>
        void ScrollFavoriteServicesListToTop()
        {
            try
            {

                var currentPage = (Xamarin.Forms.Application.Current as Xamarin.Forms.Application).MainPage
                as TabbedPage;
                // First throws when no tab matches, and a MainPage that is not a TabbedPage makes
                // currentPage null; both failures land in the catch below, so nothing scrolls.
                var logedInPage = currentPage.Children.First(x =>
                x.GetType() == typeof(NavigationPage) &&
                (x as NavigationPage).RootPage.GetType() == typeof(MenuPageDetailLogged)

                ) as NavigationPage;
                if (logedInPage != null)
                {
                    (logedInPage.RootPage as MenuPageDetailLogged).ScrollFavoriteCollectionViewToTop();
                }
            }
            catch (Exception ex)
            {


            }

        }
        /// <summary>
        /// Fetches the catalog on the main thread and replaces the shared services field with it.
        /// PopularList then gets at most nine entries flagged IsPopular, in catalog order. A null
        /// or empty catalog leaves PopularList as LoadData set it, and any exception is reported
        /// and not rethrown.
        /// </summary>
        private async Task LoadPopularService()
        {
            await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    services = await ServiceCatalogController.GetServices(false);
                    if (services != null && services.Any())
                    {
                        // Take(9) caps the popular grid; with fifteen popular services only the
                        // first nine in catalog order are shown.
                        PopularList = new ObservableCollection<NewServiceUIModel>(
                        services.Where(x => x.IsPopular).Take(9).ToList());
                    }
                }
                catch (Exception e)
                {
                    e.ReportException();
                }

            });
        }

        private void checkMargin()
        {
            if (FavouriteHeight == false)
            {
                PopularMargin = new Thickness(0, 0, 0, 90);
            }
            if (CompletedServicesList == true || ActiveServicesList == true || ActiveServicesGrid == true || CompletedServicesGrid == true)
            {
                if (FavouriteHeight == false)
                {
                    PopularMargin = new Thickness(0, 0, 0, 0);
                }
            }
            if (CompletedServicesList == false || ActiveServicesList == false || FavouriteHeight == false)
            {
                PopularMargin = new Thickness(0, 0, 0, 90);
            }
            if (FavouriteHeight == true)
            {
                PopularMargin = new Thickness(0, 0, 0, 0);
            }
        }
        #endregion

        #region Overrided Methods
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }


        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        #endregion

        /// <summary>
        /// Created on first read of Active_tap and reused afterwards; the lambda calls
        /// activeCommand without awaiting it.
        /// </summary>
        DelegateCommand _active_tap;

        public DelegateCommand Active_tap =>
             _active_tap ?? (_active_tap = new DelegateCommand(() =>
             {
                 activeCommand();
             }));

        /// <summary>
        /// Opens the active-services page modally; completedCommand does the same for completed
        /// services.
        /// </summary>
        public async Task activeCommand()
        {
            await _navigationService.NavigateAsync("MyActiveServices", useModalNavigation: true);
        }


        DelegateCommand _completed_tap;

        public DelegateCommand Completed_tap =>
             _completed_tap ?? (_completed_tap = new DelegateCommand(() =>
             {
                 completedCommand();
             }));

        public async Task completedCommand()
        {
            await _navigationService.NavigateAsync("MyCompletedServices", useModalNavigation: true);
        }


        DelegateCommand _media_tap;

        public DelegateCommand Media_tap =>
             _media_tap ?? (_media_tap = new DelegateCommand(() =>
             {
                 mediaCommand();
             }));

        /// <summary>
        /// Opens the news page with normal navigation rather than modal navigation.
        /// </summary>
        public async void mediaCommand()
        {
            await _navigationService.NavigateAsync("News");
        }


        DelegateCommand _search_tap;

        public DelegateCommand Search_tap =>
             _search_tap ?? (_search_tap = new DelegateCommand(() =>
             {
                 searchCommand();
             }));

        /// <summary>
        /// Shows the loader before navigating to the search page and hides it afterwards; both
        /// calls are dispatched to the main thread.
        /// </summary>
        public async void searchCommand()
        {
            Device.BeginInvokeOnMainThread(() => { CallApi.Show(); });
            await _navigationService.NavigateAsync("SearchPage");
            Device.BeginInvokeOnMainThread(() => { CallApi.Hide(); });

        }
    }
}
