/*
 * Drives a contact page that lists contact locations loaded from GeneralController and shows the
 * details of the selected one. Setting SelectedContact is the hub: its setter copies address,
 * hours, directions, phone, email and city into bound properties, rebuilds a single map pin and
 * sends a "refreshmap" message. The constructor wires the social, phone, email, location and share
 * commands, then starts LoadData, which selects the first loaded contact. The location and share
 * actions fall back to the first contact when none is selected. Most actions swallow exceptions,
 * so a failed launch simply does nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;
using Prism.Navigation;

using JaldeZo.Helpers;
using JaldeZo.API.Controllers;
using JaldeZo.Model;
using Prism.Services;
using System.Collections.ObjectModel;
using JaldeZo.Enums;
using System.Linq;
using System.Net;
using Prism.Commands;
using Plugin.Connectivity;

namespace JaldeZo.ViewModels
{
    public class ContactUsViewModel : ViewModelBase
    {
        /// <summary>
        /// These visibility flags start false and are set true together by UpdateContact; this
        /// class does not set them back to false.
        /// </summary>
        bool _addressIsVisible, _workingIsVisible;
        bool _phoneIsVisible, _emailIsVisible;
        /// <summary>
        /// _workingHour and _direction start as empty strings, while _addressText starts null until
        /// a contact is selected.
        /// </summary>
        string _addressText, _workingHour = "", _direction = "";
        Color _PlaceHolderColor;
        string _phone;
        string _email;
        string _citypickerTitle;
        ICommand _facebookCommand, _twitterCommand;
        ICommand _youtubeCommand, _instagramCommand;
        ICommand _phoneCommand, _cCCCommand;
        ICommand _emailCommand, _locationCommand, _ShareCommand;
        /// <summary>
        /// Initial value of MyPosition, which this class does not change after construction;
        /// selecting a contact changes only Pins.
        /// </summary>
        Xamarin.Forms.Maps.Position _myPosition = new Xamarin.Forms.Maps.Position(25.276987, 55.296249);
        PageNavigationService _navigationService;

        public ObservableCollection<ContactUsModel> _contactUsList = new ObservableCollection<ContactUsModel>();
        ObservableCollection<LocationsModel> _items;
        ObservableCollection<Pin> _pins;
        ContactUsModel _selectedContact;
        private readonly IPageDialogService _pageDialogService;

      
        #region Properties
        public bool AddressIsVisible
        {
            get { return _addressIsVisible; }

            set
            {
                _addressIsVisible = value;
                RaisePropertyChanged("AddressIsVisible");
            }
        }


        public bool WorkingIsVisible
        {
            get { return _workingIsVisible; }

            set
            {
                _workingIsVisible = value;
                RaisePropertyChanged("WorkingIsVisible");
            }
        }


        public bool PhoneIsVisible
        {
            get { return _phoneIsVisible; }

            set
            {
                _phoneIsVisible = value;
                RaisePropertyChanged("PhoneIsVisible");
            }
        }


        public bool EmailIsVisible
        {
            get { return _emailIsVisible; }

            set
            {
                _emailIsVisible = value;
                RaisePropertyChanged("EmailIsVisible");
            }
        }




        public string AddressText
        {
            get { return _addressText; }

            set
            {
                _addressText = value;
                RaisePropertyChanged("AddressText");
            }
        }




        public string WorkingHour
        {
            get { return _workingHour; }

            set
            {
                _workingHour = value;
                RaisePropertyChanged("WorkingHour");
            }
        }




        public Color PlaceHolderColor
        {
            get { return _PlaceHolderColor; }

            set
            {
                _PlaceHolderColor = value;
                RaisePropertyChanged("PlaceHolderColor");
            }
        }




        public string Direction
        {
            get { return _direction; }

            set
            {
                _direction = value;
                RaisePropertyChanged("Direction");
            }
        }



        public string Phone
        {
            get { return _phone; }

            set
            {
                _phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        public string Email
        {
            get { return _email; }

            set
            {
                _email = value;
                RaisePropertyChanged("Email");
            }
        }

        public string CitypickerTitle
        {
            get { return _citypickerTitle; }
            set
            {
                _citypickerTitle = value;
                RaisePropertyChanged("CitypickerTitle");
            }
        }


        // SOCIAL MEDIA
        public ICommand FacebookCommand
        {
            get { return _facebookCommand; }

            set
            {
                _facebookCommand = value;
                RaisePropertyChanged("FacebookCommand");
            }
        }

        public ICommand TwitterCommand
        {
            get { return _twitterCommand; }

            set
            {
                _twitterCommand = value;
                RaisePropertyChanged("TwitterCommand");
            }
        }

        public ICommand YoutubeCommand
        {
            get { return _youtubeCommand; }

            set
            {
                _youtubeCommand = value;
                RaisePropertyChanged("YoutubeCommand");
            }
        }
        public ICommand InstagramCommand
        {
            get { return _instagramCommand; }

            set
            {
                _instagramCommand = value;
                RaisePropertyChanged("InstagramCommand");
            }
        }
        public ICommand PhoneCommand
        {
            get { return _phoneCommand; }

            set
            {
                _phoneCommand = value;
                RaisePropertyChanged("PhoneCommand");
            }
        }
        public ICommand CCCCommand
        {
            get { return _cCCCommand; }

            set
            {
                _cCCCommand = value;
                RaisePropertyChanged("CCCCommand");
            }
        }
        public ICommand EmailCommand
        {
            get { return _emailCommand; }

            set
            {
                _emailCommand = value;
                RaisePropertyChanged("EmailCommand");
            }
        }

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
            get { return _ShareCommand; }

            set
            {
                _ShareCommand = value;
                RaisePropertyChanged("ShareCommand");
            }
        }

        public ObservableCollection<LocationsModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged("Items");
            }
        }



        public ObservableCollection<Pin> Pins
        {
            get { return _pins; }
            set
            {
                _pins = value;
                RaisePropertyChanged("Pins");
            }
        }

        /// <summary>
        /// SetProperty notifies only when the reference changes. The extra RaisePropertyChanged
        /// makes the notification fire even when the same collection is assigned again.
        /// </summary>
        public ObservableCollection<ContactUsModel> ContactUsList
        {
            get => _contactUsList;
            set
            {
                SetProperty(ref _contactUsList, value);
                RaisePropertyChanged("ContactUsList");
            }
        }

        /// <summary>
        /// Every assignment raises a notification and calls UpdateContact, including null or the
        /// same contact. UpdateContact ignores null, so clearing the selection leaves the previous
        /// details on screen.
        /// </summary>
        public ContactUsModel SelectedContact
        {
            get => _selectedContact;
            set
            {
                _selectedContact = value;
                RaisePropertyChanged("SelectedContact");
                UpdateContact();
            }

        }

        public Xamarin.Forms.Maps.Position MyPosition
        {
            get { return _myPosition; }
            set
            {
                _myPosition = value;
                RaisePropertyChanged("MyPosition");
            }
        }

        public ContactUsModel _contactUs { get; set; }
        #endregion

        private DelegateCommand _back_tap;
        private DelegateCommand _contact_tap;

        /// <summary>
        /// LoadData is started but not awaited, so the constructor returns at its first await and
        /// the list fills in later. An offline alert can therefore appear while the page is still
        /// being created.
        /// </summary>
        public ContactUsViewModel(PageNavigationService navigationService, IPageDialogService pageDialogService):base(navigationService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            SetupCommands();

            LoadData();
        }
        /// <summary>
        /// These use Xamarin.Forms Command rather than Prism DelegateCommand, unlike Back_tap and
        /// Contact_tap. Each one is assigned through its property setter and so raises a change
        /// notification.
        /// </summary>
        private void SetupCommands()
        {
            LocationCommand = new Command(OpenLocation);
            ShareCommand = new Command(ShareLocation);
            TwitterCommand = new Command(OpenTwitter);
            FacebookCommand = new Command(OpenFacebook);
            YoutubeCommand = new Command(OpenYoutube);
            InstagramCommand = new Command(OpenInstagram);
            PhoneCommand = new Command(OpenPhone);
            CCCCommand = new Command(OpenCCCC);
            EmailCommand = new Command(OpenEmail);
        }

        /// <summary>
        /// Each launcher wraps Device.OpenUri in a catch-all, so a URI that cannot be opened
        /// silently does nothing.
        /// </summary>
        void OpenTwitter()
        {
            try
            {
                Device.OpenUri(new Uri("https://twitter.com/exampleorgofficial"));
            }
            catch (Exception) { }
        }
        void OpenFacebook()
        {
            try
            {
                Device.OpenUri(new Uri("https://www.facebook.com/exampleorgofficial"));
            }
            catch (Exception) { }
        }
        void OpenYoutube()
        {
            try
            {
                Device.OpenUri(new Uri("https://www.youtube.com/c/exampleorgofficial"));
            }
            catch (Exception) { }
        }
        void OpenInstagram()
        {
        }
        void OpenPhone()
        {
            try
            {
                // The tel: scheme hands the fixed number to the device dialer.
                Device.OpenUri(new Uri("tel:" + "80000000"));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Shows an informational alert with the Serviceconstruction text and a Cancel button;
        /// nothing else is opened.
        /// </summary>
        async void OpenCCCC()
        {
            try
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            Resources.ApplicationResource.AlertInfo,
                            Resources.ApplicationResource.Serviceconstruction,
                            Resources.ApplicationResource.Cancel);
            }
            catch (Exception) { }
        }
        void OpenEmail()
        {
            try
            {
                // The mailto: scheme opens the device mail app with the fixed address filled in.
                Device.OpenUri(new Uri("mailto:"+ "contact@ministry.example "));
            }
            catch (Exception) { }
        }


        /// <summary>
        /// If nothing is selected, assigning the first contact runs UpdateContact through the
        /// setter before the map opens. With an empty or unloaded list, SelectedContact stays null
        /// and SelectLocation throws on it. The catch below swallows that exception, so nothing
        /// opens.
        /// </summary>
        void OpenLocation()
        {
            try
            {
                if (SelectedContact == null)
                {
                    SelectedContact = ContactUsList?.FirstOrDefault();
                    SelectLocation();
                }
                else
                {
                    SelectLocation();

                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Shares the selected contact's Direction text under the ContactUs title. With no contact
        /// available, Text is null, and any exception from Share.RequestAsync is swallowed.
        /// </summary>
        async void ShareLocation()
        {
            try
            {
                if (SelectedContact == null)
                {
                   
                    SelectedContact = ContactUsList?.FirstOrDefault();
                }
                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = SelectedContact?.Direction,
                    Title = Resources.ApplicationResource.ContactUs

                });
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Needs SelectedContact and its Coordinate to be non-null. The invariant culture keeps the
        /// decimal separator a dot: Lat 24.5 and Lng 54.25 give "24.5,54.25", which URL-encodes to
        /// "24.5%2C54.25". iOS opens Apple Maps with that as the query and Android opens a geo:
        /// URI; other platforms open nothing.
        /// </summary>
        void SelectLocation()
        {
            var loc = SelectedContact.Coordinate.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + SelectedContact.Coordinate.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture);

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    Device.OpenUri(new Uri(string.Format("http://maps.apple.com/?q={0}", WebUtility.UrlEncode(loc))));
                    break;
                case Device.Android:
                    Device.OpenUri(new Uri(string.Format("geo:0,0?q={0}", WebUtility.UrlEncode(loc))));
                    break;
            }
        }

        /// <summary>
        /// Called from the SelectedContact setter. Pins are rebuilt before the "refreshmap" message
        /// is sent, so a subscriber that reads Pins on that message sees the new pin.
        /// </summary>
        void UpdateContact()
        {
            if (SelectedContact != null)
            {
                AddressIsVisible = true;
                AddressText = SelectedContact?.Address;
                WorkingIsVisible = true;
                WorkingHour = SelectedContact?.WorkHours;
                Direction = SelectedContact?.Direction;
                PhoneIsVisible = true;
                Phone = SelectedContact?.Phone;
                EmailIsVisible = true;
                Email = SelectedContact?.Email;

                LoadPins();
                Xamarin.Forms.MessagingCenter.Send<ContactUsViewModel>(this, "refreshmap");
                CitypickerTitle = SelectedContact?.CityName;
                PlaceHolderColor = Xamarin.Forms.Color.Black;
            }
        }


        /// <summary>
        /// Only shows the no-connection alert when offline; it loads no data.
        /// </summary>
        public async Task Init()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            Resources.ApplicationResource.ErrorTitle,
                            Resources.ApplicationResource.NoConnectionMessage,
                            Resources.ApplicationResource.OK);
                return;
            }
        }
        /// <summary>
        /// On success, replaces ContactUsList and selects its first entry, which fills the detail
        /// fields through UpdateContact. A null result keeps the previous list and selection, while
        /// an empty result sets SelectedContact to null, which UpdateContact ignores. Exceptions
        /// are reported rather than thrown to the caller.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                Resources.ApplicationResource.ErrorTitle,
                                Resources.ApplicationResource.NoConnectionMessage,
                                Resources.ApplicationResource.OK);
                    return;
                }
                var result = await GeneralController.GetContactUsInfo();

                if (result != null)
                {
                    ContactUsList = new ObservableCollection<ContactUsModel>(result);
                    SelectedContact = ContactUsList?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Builds a new one-pin collection instead of editing the old one, so the Pins notification
        /// fires. If SelectedContact or its Coordinate is null, the Position line throws and the
        /// catch swallows it, leaving the previous pins in place.
        /// </summary>
        private void LoadPins()
        {
            try
            {
                var item = new Pin
                {
                    Label = SelectedContact?.CityName,
                    Position = new Xamarin.Forms.Maps.Position(SelectedContact.Coordinate.Lat, SelectedContact.Coordinate.Lng)
                };
                Pins = new ObservableCollection<Pin> { item };
            }
            catch (System.Exception) { }
        }

        public DelegateCommand Back_tap => _back_tap ?? (_back_tap = new DelegateCommand(BackCommand));
        void BackCommand()
        {
            _navigationService.GoBackAsync();
        }
        public DelegateCommand Contact_tap => _contact_tap ?? (_contact_tap = new DelegateCommand(ContactCommand));
        void ContactCommand()
        {
            if (Settings.ISLogedIn)
            {
                _navigationService.NavigateAsync("ContactUsUsingEmail");
            }
            else
            {
                _navigationService.NavigateAsync("ContactUsUsingEmail");
            }
        }
    }
}
