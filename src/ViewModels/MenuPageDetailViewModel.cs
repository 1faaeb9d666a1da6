/*
 * Backs the home page. LoadData fills the service-level list, then awaits popular services,
 * contact locations and top news in that order, and each step catches and reports its own failure
 * so the next still runs. Assigning SelectedHomeContact runs UpdateContactHome, which copies the
 * contact's address, hours, directions, phone and email into bound properties, rebuilds a one-pin
 * map collection and sends "refreshmaphome". The location and share commands fall back to the
 * first contact when none is selected, and the media and search taps navigate to other pages.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Maps;
using Xamarin.Forms;
using JaldeZo.Helpers;
using JaldeZo.Model;
using System.Collections.ObjectModel;
using JaldeZo.Enums;
using Plugin.Connectivity;
using JaldeZo.Model.UiModels;
using Plugin.LatestVersionPlugin.Abstractions;
using Xamarin.Essentials;

namespace JaldeZo.ViewModels
{
    public class MenuPageDetailViewModel : ViewModelBase
    {
        #region Commands and bindings

        private ICommand _locationCommand;
        private ICommand _shareCommand;
        /// <summary>
        /// Assigned by SetupCommands from the constructor. The setter raises change notification,
        /// so a view bound before assignment still receives the command.
        /// </summary>
        public ICommand LocationCommand
        {
            get { return _locationCommand; }
            set
            {
                _locationCommand = value;
                RaisePropertyChanged("LocationCommand");
            }
        }

        public ICommand ShareCommand
        {
            get { return _shareCommand; }
            set
            {
                _shareCommand = value;
                RaisePropertyChanged("ShareCommand");
            }
        }

        /// <summary>
        /// Only overwritten when the selected contact has a non-empty address, so choosing a
        /// contact without one keeps the previous contact's text.
        /// </summary>
        string _addressText = string.Empty;
        public string AddressText
        {
            get { return _addressText; }
            set
            {
                _addressText = value;
                RaisePropertyChanged("AddressText");
            }
        }

        string _workingHour = "";
        public string WorkingHour
        {
            get { return _workingHour; }
            set
            {
                _workingHour = value;
                RaisePropertyChanged("WorkingHour");
            }
        }


        /// <summary>
        /// These four visibility flags start false and are set true by UpdateContactHome once a
        /// contact is selected; nothing here sets them back to false.
        /// </summary>
        bool _addressIsVisible = false;
        public bool AddressIsVisible
        {
            get { return _addressIsVisible; }
            set
            {
                _addressIsVisible = value;
                RaisePropertyChanged("AddressIsVisible");
            }
        }

        bool _workingIsVisible = false;
        public bool WorkingIsVisible
        {
            get { return _workingIsVisible; }
            set
            {
                _workingIsVisible = value;
                RaisePropertyChanged("WorkingIsVisible");
            }
        }

        bool _phoneIsVisible = false;
        public bool PhoneIsVisible
        {
            get { return _phoneIsVisible; }
            set
            {
                _phoneIsVisible = value;
                RaisePropertyChanged("PhoneIsVisible");
            }
        }
        bool _emailIsVisible = false;
        public bool EmailIsVisible
        {
            get { return _emailIsVisible; }
            set
            {
                _emailIsVisible = value;
                RaisePropertyChanged("EmailIsVisible");
            }
        }
        /// <summary>
        /// Holds default(Color) until UpdateContactHome sets it to black when a contact is first
        /// selected.
        /// </summary>
        Color _PlaceHolderColor;
        public Color PlaceHolderColor
        {
            get { return _PlaceHolderColor; }
            set
            {
                _PlaceHolderColor = value;
                RaisePropertyChanged("PlaceHolderColor");
            }
        }

        /// <summary>
        /// Copied from the selected contact and used as the text that ShareLocation shares.
        /// </summary>
        string _direction = "";
        public string Direction
        {
            get { return _direction; }
            set
            {
                _direction = value;
                RaisePropertyChanged("Direction");
            }
        }

        string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        /// <summary>
        /// Like AddressText, replaced only when the selected contact has a non-empty email,
        /// otherwise the earlier value stays.
        /// </summary>
        string _email = string.Empty;
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged("Email");
            }
        }
        string _citypickerTitle;
        public string CitypickerTitle
        {
            get { return _citypickerTitle; }
            set
            {
                _citypickerTitle = value;
                RaisePropertyChanged("CitypickerTitle");
            }
        }
        /// <summary>
        /// Every assignment, even of the same contact, reruns UpdateContactHome; a null value
        /// changes nothing there. SetProperty already notifies, and the explicit
        /// RaisePropertyChanged notifies a second time.
        /// </summary>
        ContactUsModel _selectedHomeContact;
        public ContactUsModel SelectedHomeContact
        {
            get { return _selectedHomeContact; }
            set
            {
                SetProperty(ref _selectedHomeContact, value);
                RaisePropertyChanged("SelectedHomeContact");
                UpdateContactHome();
            }
        }

        private int _rotationGrid = -90;

        public int RotationGrid
        {
            get { return _rotationGrid; }
            set { SetProperty(ref _rotationGrid, value); }
        }

        /// <summary>
        /// The constructor assigns this field directly, so the empty list is created without a
        /// change notification; LoadCities later replaces it through the property.
        /// </summary>
        public ObservableCollection<ContactUsModel> _contactUsList;
        public ObservableCollection<ContactUsModel> ContactUsList
        {
            get { return _contactUsList; }
            set
            {
                SetProperty(ref _contactUsList, value);
                RaisePropertyChanged("ContactUsList");
            }
        }

        public ObservableCollection<LocationsModel> Items4 { get; set; }

        public ContactUsModel _contactUs { get; set; }
        private ObservableCollection<ServiceLevelModel> _items;

        public ObservableCollection<ServiceLevelModel> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }
        private ObservableCollection<ServicesCatalogModel> _PopularServices;


        public ObservableCollection<ServicesCatalogModel> PopularServices
        {
            get => _PopularServices;
            set
            {
                SetProperty(ref _PopularServices, value);
            }
        }
        /// <summary>
        /// Parsed from the resource string on each read using the current culture; if parsing
        /// fails, TryParse leaves result at 0. For example, "-90" gives -90.0, and text that is not
        /// a number gives 0.
        /// </summary>
        public double ServiceRotation
        {
            get
            {
                double.TryParse(Resources.ApplicationResource.ServiceRotation, out var result);
                return result;
            }
        }
        /// <summary>
        /// Parsed the same way as ServiceRotation, from a separate resource string, returning 0
        /// when the text does not parse.
        /// </summary>
        public double GridServiceRotation
        {
            get
            {
                double.TryParse(Resources.ApplicationResource.ServiceRotationGrid, out var result);
                return result;
            }
        }

        /// <summary>
        /// LoadPins replaces the whole collection instead of editing it, so the bound map receives
        /// a new instance together with the notification.
        /// </summary>
        private ObservableCollection<Pin> _pins;

        public ObservableCollection<Pin> Pins
        {
            get { return _pins; }
            set { _pins = value;
                RaisePropertyChanged("Pins");
            }
        }
        /// <summary>
        /// Same instance that was passed to the base class; mediaCommand navigates through this
        /// field, while searchCommand uses the base NavigationService property.
        /// </summary>
        public PageNavigationService _navigationService;

        private ObservableCollection<NewsUIModel> _news;

        public ObservableCollection<NewsUIModel> News
        {
            get { return _news; }
            set { _news = value;
                RaisePropertyChanged("News");
            }
        }
        /// <summary>
        /// Set true by LoadData before loading, and cleared by LoadPopularService whether the load
        /// succeeded or failed.
        /// </summary>
        private bool isBusyPopularServices;

        public bool IsBusyPopularServices
        {
            get { return isBusyPopularServices; }
            set { SetProperty(ref isBusyPopularServices, value); }
        }

        private bool isBusyLoadNews;

        public bool IsBusyLoadNews
        {
            get { return isBusyLoadNews; }
            set { SetProperty(ref isBusyLoadNews, value); }
        }

        /// <summary>
        /// Initial value the property returns until something assigns MyPosition.
        /// </summary>
        private Position _myPosition = new Position(25.276987, 55.296249);
        public Position MyPosition
        {
            get { return _myPosition; }
            set
            {
                _myPosition = value;
                RaisePropertyChanged("MyPosition");
            }
        }
        private DelegateCommand _media_tap;
        /// <summary>
        /// Created on first read and cached, so every binding receives the same command instance.
        /// </summary>
        public DelegateCommand Media_tap => _media_tap ?? (_media_tap = new DelegateCommand(() =>
        {
            mediaCommand();
        }));
        private DelegateCommand _search_tap;
        public DelegateCommand Search_tap => _search_tap ?? (_search_tap = new DelegateCommand(() =>
        {
            searchCommand();
        }));
        #endregion
        /// <summary>
        /// Constructor setup: the token request runs only when no system token is stored. If
        /// anything here throws, the exception is reported and CallApi.Hide is called, and the view
        /// model is still constructed.
        /// </summary>
        public MenuPageDetailViewModel(PageNavigationService navigationService) : base(navigationService)
        {
            try
            {
                // Assigned to the field rather than the property, so UpdateContactHome does not
                // run before any contacts exist.
                _selectedHomeContact = new ContactUsModel();
                _contactUsList = new ObservableCollection<ContactUsModel>();
                News = new ObservableCollection<NewsUIModel>();
                _navigationService = navigationService;
                Title = "Main Page";
                if (Settings.systemToken == null)
                {
                    CallApi.GetAccessToken();
                }
                SetupCommands();
            }
            catch (Exception ex)
            {
                ex.ReportException();
                CallApi.Hide();
            }
        }
        /// <summary>
        /// Public entry point that the page must call; nothing in the constructor loads data. Each
        /// awaited loader catches its own exceptions, so this catch only handles failures in
        /// building the level list.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                var Level = new List<ServicessLevelModel>();
                // The ids exist only in this temporary list, and Items keeps just the localized
                // titles.
                Level.Add(new ServicessLevelModel { id = 1, arabicName = Resources.ApplicationResource.any, englishName = Resources.ApplicationResource.any });
                Level.Add(new ServicessLevelModel { id = 2, arabicName = Resources.ApplicationResource.HigherEducation, englishName = Resources.ApplicationResource.HigherEducation });
                Level.Add(new ServicessLevelModel { id = 3, arabicName = Resources.ApplicationResource.GeneralEducation,englishName= Resources.ApplicationResource.GeneralEducation });
                Items = new ObservableCollection<ServiceLevelModel>();
                PopularServices = new ObservableCollection<ServicesCatalogModel>();
                if (Level != null)
                {
                    foreach (var item in Level)
                    {
                        // Picks the Arabic name when the saved language is "ar" and the English
                        // name otherwise. Both fields hold the same resource text here, so the
                        // choice does not change the title.
                        var Name = Settings.SavedLanguage == "ar" ? item.arabicName : item.englishName;
                        Items.Add(new ServiceLevelModel
                        {
                            Title = Name
                        });
                    }
                }
                // Both busy flags are raised before the sequential awaits, so the news indicator
                // stays on while popular services and cities load.
                IsBusyPopularServices = true;
                IsBusyLoadNews = true;
                await LoadPopularService();
                await LoadCities();
                await LoadNews();
            }
            catch (Exception ex)
            {
                ex.ReportException();
                CallApi.Hide();
            }
        }
        async Task LoadPopularService()
        {
            try
            {
                // Any exception from this call skips the UI update and is reported below, and the
                // busy flag is still cleared.
                var services = await ServiceCatalogController.GetServices(true);
                if (services != null)
                {
                    // The collection is changed on the main thread. Because the callback is only
                    // queued, IsBusyPopularServices can become false before the items actually
                    // appear.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PopularServices.Clear();
                        foreach (var service in services)
                        {
                            // Keeps only the first nine services. For example, with 12 returned,
                            // items 1 to 9 are added and the remaining three are iterated but
                            // skipped.
                            if( PopularServices.Count < 9)
                            PopularServices.Add(new ServicesCatalogModel
                            {
                                Content = service.ServiceName,
                                ID = service.ServiceCardId,
                            });
                        }
                    });
                }
            }
            catch(Exception ex)
            {
                ex.ReportException();
            }
            // Reached after both success and a caught failure, so the indicator never stays on.
            IsBusyPopularServices = false;
        }
        void SetupCommands()
        {
            // Xamarin.Forms Command wraps these handlers, one synchronous and one async void, with
            // no CanExecute condition.
            LocationCommand = new Command(OpenLocation);
            ShareCommand = new Command(ShareLocation);
        }
        async void ShareLocation()
        {
            try
            {
                // With no network, an alert is shown and nothing is shared.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.NoConnectionMessage, Resources.ApplicationResource.OK, null);
                    return;
                }
                // Assigning through the property runs UpdateContactHome, which fills Direction
                // before it is shared. If the list is null or empty, the contact stays null and
                // Direction keeps its earlier value.
                if(SelectedHomeContact == null)
                {
                    SelectedHomeContact = ContactUsList?.FirstOrDefault();
                }
                // Shares only the Direction text, with the localized contact-us title as the share
                // sheet title.
                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = Direction,
                    Title = Resources.ApplicationResource.ContactUs,
                });
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        /// <summary>
        /// Both branches call SelectLocation. When no contact can be found, the null dereference
        /// happens inside SelectLocation and is reported there.
        /// </summary>
        void OpenLocation()
        {
            try
            {
                if (SelectedHomeContact == null)
                {
                    SelectedHomeContact = ContactUsList?.FirstOrDefault();
                    SelectLocation();
                }
                else
                {
                    SelectLocation();
                }
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        void SelectLocation()
        {
            try
            {
                // Invariant culture keeps a period as the decimal separator on every device
                // locale. For example, Lat 24.5 and Lng 54.3 give "24.5,54.3", which UrlEncode
                // turns into "24.5%2C54.3".
                var address = SelectedHomeContact.Coordinate.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + SelectedHomeContact.Coordinate.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        // Only iOS and Android are handled; on any other platform nothing opens.
                        switch (Device.OS)
                        {
                            case TargetPlatform.iOS:
                                // Opens the Apple Maps web URL with the coordinates as the search
                                // query.
                                Device.OpenUri(new Uri(String.Format("http://maps.apple.com/?q={0}", System.Net.WebUtility.UrlEncode(address))));
                                break;
                            case TargetPlatform.Android:
                                // Uses the geo URI scheme; the 0,0 centre is paired with a query
                                // that holds the real coordinates.
                                Device.OpenUri(new Uri(string.Format("geo:0,0?q={0}", System.Net.WebUtility.UrlEncode(address))));
                                break;
                        }
                
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        void UpdateContactHome()
        {
            try
            {
                // Every visibility flag is set true and WorkHours, Direction and Phone are copied
                // even when they are null or empty; only Address and Email are copied
                // conditionally.
                if (SelectedHomeContact != null)
                {
                    AddressIsVisible = true;
                    if (!String.IsNullOrEmpty(SelectedHomeContact?.Address))
                    {
                        AddressText = SelectedHomeContact?.Address;

                    }
                    WorkingIsVisible = true;
                    WorkingHour = SelectedHomeContact?.WorkHours;
                    Direction = SelectedHomeContact?.Direction;
                    PhoneIsVisible = true;
                    Phone = SelectedHomeContact?.Phone;
                    EmailIsVisible = true;
                    if (!String.IsNullOrEmpty(SelectedHomeContact?.Email))
                    {
                        Email = SelectedHomeContact?.Email;
                    }
                    // Pins is replaced before the message is sent, so any subscriber handling
                    // "refreshmaphome" already sees the new pin.
                    LoadPins();
                    // Sent with this view model as the sender; receivers must subscribe to this
                    // message name with MenuPageDetailViewModel as the sender type.
                    MessagingCenter.Send(this, "refreshmaphome");
                    // Shown as the city picker title, and the placeholder colour changes to black
                    // once a real city is chosen.
                    CitypickerTitle = SelectedHomeContact?.CityName;
                    PlaceHolderColor = Color.Black;

                }

            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        async Task LoadCities()
        {
            try
            {
                // A null result leaves the existing list and selection unchanged.
                var cities = await GeneralController.GetContactUsInfo();
                if (cities != null)
                {
                    ContactUsList = new ObservableCollection<ContactUsModel>(cities);
                    if (ContactUsList != null && ContactUsList.Count > 0)
                    {
                        // Selecting the first contact through the property populates the contact
                        // fields and the map right away.
                        SelectedHomeContact = ContactUsList?.FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        async Task LoadNews()
        {
            try
            {

                // Requests the top 10 news items.
                var news = await GeneralController.GetTopNews(10);
                if (news != null)
                {
                    List<NewsUIModel> newsUi = new List<NewsUIModel>();
                    // If news.list is null, the ObservableCollection constructor throws
                    // ArgumentNullException, which is caught and reported, and the News collection
                    // keeps its earlier value.
                    var newsModel = new ObservableCollection<NewsModel>(news.list);

                    foreach (var item in newsModel)
                    {
                        NewsUIModel news1 = new NewsUIModel();

                        news1.Details = item.details;
                        news1.Title = item.title;
                        news1.Id = item.id;
                        // The date is split into display parts: day 5 gives "05", the month
                        // becomes its current-culture abbreviation in upper case, and the year is
                        // the full four-digit number.
                        news1.day = item.publishDate.ToString("dd");
                        news1.month = item.publishDate.ToString("MMM").ToUpper();
                        news1.year = item.publishDate.Year.ToString();
                        // Falls back to the "is_defaultmedia" image name when the item has no
                        // rollup image.
                        news1.imageUrl = item.mobileRollupImage == null ? "is_defaultmedia":item.mobileRollupImage;
                        news1.serverRelativeUrl = item.serverRelativeUrl;
                        newsUi.Add(news1);
                    }
                    // Replacing the whole collection raises one notification instead of one per
                    // added item.
                    News = new ObservableCollection<NewsUIModel>(newsUi);
                }
                else
                {
                    News = new ObservableCollection<NewsUIModel>();
                }
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
            // Cleared after success, a null result or a caught failure.
            IsBusyLoadNews = false;
        }
        void LoadPins()
        {
            try
            {
                // If the selected contact or its Coordinate is null, the exception is swallowed
                // without reporting, and Pins keeps its previous collection.
                var pin = new Pin()
                {
                    Label = SelectedHomeContact?.CityName,
                    Position = new Position(SelectedHomeContact.Coordinate.Lat, SelectedHomeContact.Coordinate.Lng)
                };
                Pins = new ObservableCollection<Pin>
                {
                    pin
                };
            }
            catch (Exception)
            {
            }
        }
        public async void mediaCommand()
        {
            try
            {
                // Relative navigation to "News" through the injected service field.
                await _navigationService.NavigateAsync("News");
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }
        public async void searchCommand()
        {
            try
            {

                // Navigates to ServicesInquiry wrapped in a NavigationPage, through the base class
                // NavigationService.
                await NavigationService.NavigateAsync("NavigationPage/ServicesInquiry");
            }
            catch (Exception ex)
            {
                ex.ReportException();
            }
        }


    }
}
