/*
 * Runs a help and contact screen. The constructor starts InitData, which builds a fixed help menu
 * and one chat entry, binds every command to a handler, and then loads the office list from
 * GeneralController.GetContactUsInfo. Setting SelectedContact calls UpdateContact, which copies
 * that office's address, hours, directions, phone and email into bound properties, rebuilds the
 * single map pin and sends a "refreshmap" message. Most handlers skip the action while IsClicked
 * is set, set it themselves and call CheckClickable when done, so fast repeated taps are dropped.
 * The location and share handlers pick the first office when none is selected.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Resources;
using JaldeZo.Views;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace JaldeZo.ViewModels
{
    public class HelpViewModel : newBaseViewModel
    {
        public bool IsLoaded { get; set; }
        /// <summary>
        /// A plain auto-property with no change notification, so a binding only sees the value that
        /// exists when it first reads it; InitData assigns it from the constructor.
        /// </summary>
        public ObservableCollection<MenuItemModel> HelpCollection { get; set; }
        public ObservableCollection<MenuItemModel> ChatCollection { get; set; }
        private ObservableCollection<ContactUsModel> ـContactUsList;
        public ObservableCollection<ContactUsModel> ContactUsList
        {
            get { return ـContactUsList; }
            set { SetProperty(ref ـContactUsList, value); }
        }

        private ObservableCollection<Pin> _Pins;

        public ObservableCollection<Pin> Pins
        {
            get { return _Pins; }
            set { SetProperty(ref _Pins, value); }
        }
        private ContactUsModel _selectedContact;
        /// <summary>
        /// Every assignment runs UpdateContact, even one that SetProperty ignores as unchanged.
        /// Assigning null leaves the earlier office's details on screen, because UpdateContact only
        /// acts on a non-null contact.
        /// </summary>
        public ContactUsModel SelectedContact
        {

            get { return _selectedContact; }
            set
            {
                SetProperty(ref _selectedContact, value);
                UpdateContact();
            }

        }

        public ICommand LocationCommand
        {
            get { return _locationCommand; }
            set { SetProperty(ref _locationCommand, value); }
        }

        public ICommand ShareCommand
        {
            get { return _ShareCommand; }
            set { SetProperty(ref _ShareCommand, value); }
        }

        public ICommand TwitterCommand
        {
            get { return _twitterCommand; }
            set { SetProperty(ref _twitterCommand, value); }
        }

        public ICommand FacebookCommand
        {
            get { return _facebookCommand; }
            set { SetProperty(ref _facebookCommand, value); }
        }

        public ICommand YoutubeCommand
        {
            get { return _youtubeCommand; }
            set { SetProperty(ref _youtubeCommand, value); }
        }

        public ICommand InstagramCommand
        {
            get { return _instagramCommand; }
            set { SetProperty(ref _instagramCommand, value); }
        }

        public ICommand PhoneCommand
        {
            get { return _phoneCommand; }
            set { SetProperty(ref _phoneCommand, value); }
        }

        public ICommand EmailCommand
        {
            get { return _emailCommand; }
            set { SetProperty(ref _emailCommand, value); }
        }

        public ICommand CCCCommand
        {
            get { return _cCCCommand; }
            set { SetProperty(ref _cCCCommand, value); }
        }

        private ICommand _locationCommand;
        private ICommand _ShareCommand;
        private ICommand _twitterCommand;
        private ICommand _facebookCommand;
        private ICommand _youtubeCommand;
        private ICommand _instagramCommand;
        private ICommand _phoneCommand;
        private ICommand _emailCommand;
        private ICommand _cCCCommand;
        private bool _addressIsVisible;
        private bool _workingIsVisible;
        private bool _phoneIsVisible;
        private bool _emailIsVisible;
        private string _workingHour = "";
        private string _direction = "";
        private string _addressText;

        public bool AddressIsVisible
        {
            get { return _addressIsVisible; }
            set { SetProperty(ref _addressIsVisible, value); }
        }
        public bool WorkingIsVisible
        {
            get { return _workingIsVisible; }
            set { SetProperty(ref _workingIsVisible, value); }
        }
        public bool PhoneIsVisible
        {
            get { return _phoneIsVisible; }
            set { SetProperty(ref _phoneIsVisible, value); }
        }
        public bool EmailIsVisible
        {
            get { return _emailIsVisible; }
            set { SetProperty(ref _emailIsVisible, value); }
        }
        public string AddressText
        {
            get { return _addressText; }
            set { SetProperty(ref _addressText, value); }
        }
        public string WorkingHour
        {
            get { return _workingHour; }
            set { SetProperty(ref _workingHour, value); }
        }
        public Color PlaceHolderColor
        {
            get { return _PlaceHolderColor; }
            set { SetProperty(ref _PlaceHolderColor, value); }
        }
        public string Direction
        {
            get { return _direction; }
            set { SetProperty(ref _direction, value); }
        }
        private Color _PlaceHolderColor;
        private string _citypickerTitle;
        public string CitypickerTitle
        {
            get { return _citypickerTitle; }
            set { SetProperty(ref _citypickerTitle, value); }
        }
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set { SetProperty(ref _phone, value); }

        }
        private string _email;
        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }

        }
        /// <summary>
        /// Default map position until something assigns MyPosition. Nothing in this class assigns
        /// it, and LoadPins positions the pin separately.
        /// </summary>
        private Position _myPosition = new Position(25.276987, 55.296249);

        public Position MyPosition
        {
            get { return _myPosition; }
            set { SetProperty(ref _myPosition, value); }
        }

        /// <summary>
        /// InitData is async void, so the constructor returns before the office list arrives;
        /// ContactUsList, SelectedContact and the detail properties fill in later.
        /// </summary>
        public HelpViewModel()
        {

            InitData();
        }
        public async void InitData()
        {
            try
            {
                // Ids are not in list order (3, 1, 2, 4, 5, 6, 7), and Ids 1, 2 and 7 all open the
                // ContactUs page. Titles for Ids 4 to 6 choose between two literals based on
                // whether SavedLanguage is "ar"; the other titles come from ApplicationResource.
                HelpCollection = new ObservableCollection<MenuItemModel> {

                    new MenuItemModel()
                    {
                        Id = 3,
                        Title = ApplicationResource.ServicesFAQ,
                        Icon = "servicesicon.png",
                        ObjectType = typeof(ServiceFaq),
                        TargetType = "ServiceFaq",
                        ISVisible=false

                    },
                    new MenuItemModel()
                    {
                        Id = 1,
                        Title = ApplicationResource.ContactUs,
                        Icon = "contactusicon.png",
                        ObjectType = typeof(ContactUs),
                        TargetType = "ContactUs",
                        ISVisible=false

                    },
                     new MenuItemModel()
                    {
                        Id = 2,
                        Title = ApplicationResource.CallUs,
                        Icon = "ic_phone.png",
                        ObjectType = typeof(ContactUs),
                        TargetType = "ContactUs",
                        ISVisible=false

                    },
                     new MenuItemModel()
                    {
                        Id = 4,
                        Title = Settings.SavedLanguage == "ar"?"الاقتراحات":"Suggestion",
                        Icon = "servicesicon.png",
                        ObjectType = typeof(ServiceCard),
                        TargetType = "ServiceFaq",
                        ISVisible=false

                    },
                     new MenuItemModel()
                    {
                        Id = 5,
                        Title = Settings.SavedLanguage == "ar"?"الاستفسارات":"Inquiry",
                        Icon = "servicesicon.png",
                        ObjectType = typeof(ServiceCard),
                        TargetType = "CCCInquiryStep1",
                        ISVisible=false

                    },
                     new MenuItemModel()
                    {
                        Id = 6,
                        Title = Settings.SavedLanguage == "ar"?"شكاوي":"Complaints",
                        ObjectType = typeof(ServiceCard),
                        TargetType = "AboutUsMinisters",
                        Icon = "aboutusicon.png",
                        ISVisible=false

                    },
                     new MenuItemModel()
                    {
                        Id = 7,
                        Title = ApplicationResource.OurOffices,
                        Icon = "contactusicon.png",
                        ObjectType = typeof(ContactUs),
                        TargetType = "ContactUs",
                        ISVisible=false
                    },

                };

                // This title tests for "en", not "ar", so any saved language other than "en" gets
                // the second title.
                ChatCollection = new ObservableCollection<MenuItemModel>
                {
                     new MenuItemModel()
                    {
                        Id = 1,
                        Title = Settings.SavedLanguage == "en"?"Sanad":"سند",
                        TargetType = "LiveChatPage",
                        ObjectType = typeof(LiveChatPage),
                        Icon = "ic_chatCharacter.png",
                        ISVisible=false

                    }
                };
                // Xamarin.Forms.Command is created without a can-execute delegate, so the buttons
                // stay enabled; repeated taps are filtered by the IsClicked check inside each
                // handler.
                LocationCommand = new Xamarin.Forms.Command(OpenLocation);
                ShareCommand = new Xamarin.Forms.Command(ShareLocation);
                TwitterCommand = new Xamarin.Forms.Command(OpenTwitter);
                FacebookCommand = new Xamarin.Forms.Command(OpenFacebook);
                YoutubeCommand = new Xamarin.Forms.Command(OpenYoutube);
                InstagramCommand = new Xamarin.Forms.Command(OpenInstagram);
                PhoneCommand = new Xamarin.Forms.Command(OpenPhone);
                EmailCommand = new Xamarin.Forms.Command(OpenEmail);
                CCCCommand = new Xamarin.Forms.Command(OpenCCCC);


                // When the response is null, ContactUsList is never assigned and keeps its default
                // value.
                var userResponse = await GeneralController.GetContactUsInfo();
                if (userResponse != null)
                {
                    ContactUsList = new ObservableCollection<ContactUsModel>(userResponse);
                    if (ContactUsList.Count>0)
                    {
                        // Assigning through the property, not the field, runs UpdateContact, so
                        // the first office's details and pin appear without any user choice.
                        SelectedContact = Enumerable.FirstOrDefault(ContactUsList);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here, including a failed contact request, are only written to the
                // console, unlike the handlers, which report through CommonUtils.ReportException.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Does not navigate; it shows an alert with the Serviceconstruction message and then
        /// releases the tap guard through CheckClickable.
        /// </summary>
        private async void OpenCCCC()
        {

            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Serviceconstruction, ApplicationResource.Cancel);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    CheckClickable();
                }
            }
        }

        /// <summary>
        /// PopAsync is called without awaiting, so the finally block runs as soon as the call
        /// returns, not when the page has left.
        /// </summary>
        private void On_BackTapped()
        {
            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    Navigation.PopAsync();
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }
            }
        }
        /// <summary>
        /// OpenTwitter, OpenFacebook and OpenYoutube differ only in the fixed link they pass to
        /// Device.OpenUri; a malformed link or a failed launch goes to CommonUtils.ReportException.
        /// </summary>
        private void OpenTwitter()
        {
            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    Device.OpenUri(new Uri("https://twitter.com/sampleministry"));
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }
            }
        }

        private void OpenFacebook()
        {
            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    Device.OpenUri(new Uri("https://www.facebook.com/sampleministry"));
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }
            }
        }

        private void OpenYoutube()
        {
            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    Device.OpenUri(new Uri("https://www.youtube.com/c/sampleministry"));
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }
            }
        }

        private void OpenInstagram()
        {

        }

        /// <summary>
        /// Dials a fixed number. The catches are ordered most specific first: ArgumentNullException
        /// goes straight to Crashes.TrackError, and FeatureNotSupportedException and all other
        /// exceptions go to CommonUtils.ReportException.
        /// </summary>
        private void OpenPhone()
        {
            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    Xamarin.Essentials.PhoneDialer.Open("80000000");
                }

                catch (ArgumentNullException anEx)
                {
                    Crashes.TrackError(anEx);
                }
                catch (Xamarin.Essentials.FeatureNotSupportedException fbsEx)
                {
                    CommonUtils.ReportException(fbsEx);
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }

            }
            // This call is outside the IsClicked check, so it runs on every invocation, including
            // taps made while the guard was already set.
            CheckClickable();
        }

        /// <summary>
        /// Opens the device mail composer with a fixed subject, an empty body and one fixed
        /// recipient. FeatureNotSupportedException, raised when the composer can't be used, is sent
        /// to Crashes.TrackError.
        /// </summary>
        private async void OpenEmail()
        {
            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    var message = new Xamarin.Essentials.EmailMessage
                    {
                        Subject = "ELLATEC",
                        Body = "",
                        To = new List<string> { "contact@ministry.example" }
                    };

                    await Xamarin.Essentials.Email.ComposeAsync(message);
                }
                catch (Xamarin.Essentials.FeatureNotSupportedException ex)
                {
                    Crashes.TrackError(ex);
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }
            }
        }

        /// <summary>
        /// When no office is selected, it assigns the first office, which also runs UpdateContact,
        /// and then opens that office in the maps app. Both branches end in SelectLocation.
        /// </summary>
        private void OpenLocation()
        {

            if (!IsClicked)
            {
                IsClicked = true;
                try
                {
                    if (SelectedContact == null)
                    {
                        SelectedContact = Enumerable.FirstOrDefault(ContactUsList);
                        // SelectLocation is async void and is not awaited, so errors after its
                        // first await don't reach this catch.
                        SelectLocation();
                    }
                    else
                    {
                        SelectLocation();
                    }
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }
            } 
        }

        /// <summary>
        /// Fills the detail panel from the selected office and turns on each section's visibility
        /// flag.
        /// </summary>
        private void UpdateContact()
        {
            if (SelectedContact!=null)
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
                // LoadPins runs before the message is sent, so any subscriber that handles
                // "refreshmap" finds Pins already replaced.
                LoadPins();
                MessagingCenter.Send(this, "refreshmap");
                CitypickerTitle = SelectedContact?.CityName;
                // Sets the picker placeholder to black once an office is chosen.
                PlaceHolderColor = Color.Black;

            }
        }
        /// <summary>
        /// Shares the selected office's Direction text through the system share sheet, using the
        /// first office when none is selected. When no office is available, Text is null.
        /// </summary>
        private async void ShareLocation()
        {
            if (!IsClicked)
            {
                try
                {
                    if (SelectedContact == null)
                    {
                        SelectedContact = ContactUsList?.FirstOrDefault();
                    }
                   
                    await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest()
                    {
                        Text = SelectedContact?.Direction,
                        Title = ApplicationResource.ContactUs
                    });
                    // This flag is set only after the share sheet returns, so the check at the top
                    // does not block a second tap while the sheet is open.
                    IsClicked = true;


                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CheckClickable();
                }

            }
        }

        /// <summary>
        /// Returns without action when there is no office or no coordinate. For example, Lat 25.5
        /// and Lng 55.25 give "25.5,55.25", which URL-encodes to "25.5%2C55.25" inside an Apple
        /// Maps query on iOS or a geo: URI on Android. Any other platform does nothing.
        /// </summary>
        private async void SelectLocation()
        {
            if (SelectedContact?.Coordinate == null) return;
            // The invariant culture keeps the decimal separator a dot, so a device with a
            // comma-decimal locale still produces a valid coordinate pair.
            var geoUriStr = SelectedContact.Coordinate.Lat.ToString(CultureInfo.InvariantCulture) + "," + SelectedContact.Coordinate.Lng.ToString(CultureInfo.InvariantCulture);
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    await CommonUtils.OpenURLAsync($"http://maps.apple.com/?q={WebUtility.UrlEncode(geoUriStr)}", true);
                    break;
                case Device.Android:
                    
                    await CommonUtils.OpenURLAsync($"geo:0,0?q={WebUtility.UrlEncode(geoUriStr)}", true);
                    break;
            }


        }

        /// <summary>
        /// Replaces Pins with a new one-item collection instead of editing the old one, so bindings
        /// see a new collection. If the office or its Coordinate is null, the exception is reported
        /// and Pins keeps its previous value.
        /// </summary>
        private void LoadPins()
        {
            try
            {
                var pin = new Pin
                {
                    Label = SelectedContact?.CityName,
                    Position = new Position(SelectedContact.Coordinate.Lat, SelectedContact.Coordinate.Lng),
                };
                Pins = new ObservableCollection<Pin>() { pin };
            }
            catch (System.Exception Ex)
            {
                CommonUtils.ReportException(Ex);
            }
        }
        #region Commands 

        private DelegateCommand _BackCommand;
        /// <summary>
        /// The command is created on first read and cached in _BackCommand, so later reads return
        /// the same instance.
        /// </summary>
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(() =>
            {
                On_BackTapped();
            }));

        #endregion
        #region Binding Props
        private bool _isBackButtonVisible;
        public bool IsBackButtonVisible
        {
            get { return _isBackButtonVisible; }
            set { SetProperty(ref _isBackButtonVisible, value); }
        }

        #endregion
    }
}
