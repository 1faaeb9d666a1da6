/*
 * Backs a side menu and its settings panel. The constructor builds the menu items from the login
 * state and fills the phone prefix, color, contrast and language choices from Settings. LoadData
 * loads the lookup lists and then fills a read-only profile summary from the stored user profile.
 * Init fetches the about text. The remaining methods write the chosen theme, language and
 * biometric flag back to the static Settings. Settings is the shared state throughout, and
 * NationalityList must be loaded before GetUserProfile can resolve the nationality row.
 */
using DLToolkit.Forms.Controls;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Plugin.Connectivity;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.Permissions;
using Plugin.SecureStorage;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;
using static JaldeZo.FormsConstants;

using Task = System.Threading.Tasks.Task;

namespace JaldeZo.ViewModels
{
    public class SideMenuViewModel : newBaseViewModel
    {
        #region Private Fields
        public bool isFirstTime;
        #endregion

        #region View Onject
        #region Input

        public DelegateCommand<MenuItemModel> ItemTappedCommand;
        private IPageDialogService pageDialogService;
        /// <summary>
        /// Set by GetUserProfile from Settings.UserProfile. IsUserNationality and
        /// btn_SaveProfile_Clicked read it, so it stays null until GetUserProfile has run while
        /// online with a stored profile.
        /// </summary>
        private UserProfile UserProfile;
        /// <summary>
        /// Used only by SetCulture, which resets navigation to the dashboard after the language
        /// changes.
        /// </summary>
        private PageNavigationService _navigationService;

        private bool _IsUAEPassChangePass;
        private ObservableCollection<MenuItemModel> _MenuItems;
        private bool _IsLogedIn;
        private bool _IsLoginDisplay;
        MenuItemModel _item;
        MenuItemModel _activeItem;
        private string _URLImage;
        private string _UserImage;
        private string _aboutUsDetails;
        /// <summary>
        /// Holds 0 when the saved language is exactly "en" and 180 for any other value. The
        /// constructor sets it.
        /// </summary>
        private int _rotation;

        #endregion
        #region Others
        /// <summary>
        /// Bound to CloseMethod, which pops the current modal page.
        /// </summary>
        public ICommand CloseCommand { get; set; }
        #endregion

        #endregion
        #region Proprites

        public bool IsLoaded { get; set; }
        /// <summary>
        /// The constructor sets this to true when the user did not log in through UAE Pass, and to
        /// false when they did.
        /// </summary>
        public bool IsUAEPassChangePass
        {
            get => _IsUAEPassChangePass;
            set { SetProperty(ref _IsUAEPassChangePass, value); }
        }
        /// <summary>
        /// Receives the navigation service used later by SetCulture. Every exception in the body is
        /// reported and swallowed. If one occurs partway, the later steps never run and their
        /// fields keep their defaults.
        /// </summary>
        public SideMenuViewModel(PageNavigationService navigationService)
        {
            try
            {
                CloseCommand = new Command(CloseMethod);
                // Only the exact value "ar" selects the Arabic image. Every other saved language,
                // including null, gets the English one.
                URLImage = Settings.SavedLanguage == "ar"
                    ? "https://www.portal.example/Ar/SiteAssets/CustomerCharterAr.PNG"
                    : "https://www.portal.example/Ar/SiteAssets/CustomerCharterEn.PNG";
                _navigationService = navigationService;
                // Logged-in users get Profile (Id 1) and Logout (Id 4). Other users get Login (Id
                // 5) in their place. Ids are not positions in the list: in the logged-out list, Id
                // 2 sits at index 1. Every item starts collapsed (ISVisible false), and
                // ShoworHiddenProducts toggles that flag.
                if (Settings.ISLogedIn)
                {
                    MenuItems = new ObservableCollection<MenuItemModel>(new[]
                    {
                    new MenuItemModel {Id = 0, Title = ApplicationResource.AboutMenuHeader, TargetType = "CustomNavigationPage/AboutUs",Icon="aboutusicon.png",ISVisible=false},
                     new MenuItemModel {Id = 1, Title = ApplicationResource.Profile, TargetType = "MyUserProfile",Icon="loginicon.png",ISVisible=false},
                    new MenuItemModel {Id = 2, Title = ApplicationResource.SettingMenuHeader, TargetType = "Setting",Icon="settingsicon.png",ISVisible=false},
                    new MenuItemModel {Id = 3, Title = ApplicationResource.customerCharter, TargetType = "customerCharterPage",Icon="ic_ctizenCharcters.png",ISVisible=false},
                    new MenuItemModel {Id = 4, Title = ApplicationResource.LogOut, TargetType = "Logout",Icon="logouticon.png",ISVisible=false}
                });
                }
                else
                {
                    MenuItems = new ObservableCollection<MenuItemModel>(new[]
                    {
                    new MenuItemModel {Id = 0, Title = ApplicationResource.AboutMenuHeader, TargetType = "CustomNavigationPage/AboutUs",Icon="aboutusicon.png",ISVisible=false},
                    new MenuItemModel {Id = 2, Title = ApplicationResource.SettingMenuHeader, TargetType = "Setting",Icon="settingsicon.png",ISVisible=false},
                    new MenuItemModel {Id = 3, Title = ApplicationResource.customerCharter, TargetType = "customerCharterPage",Icon="ic_ctizenCharcters.png",ISVisible=false},
                    new MenuItemModel {Id = 5, TargetType = "Login", Title = ApplicationResource.Login,Icon="loginicon.png",ISVisible=false}
                });
                }
                // This readonly flag can only be assigned here. SetBiometric runs the biometric
                // prompt only once it is true.
                isConstructorSet = true;

                // Negated because the flag is true for users who did not log in through UAE Pass.
                IsUAEPassChangePass = !Settings.ISLogedInByUAEPass;
                // LoadColors must run before the contrast and language steps so that the current
                // theme's border highlight is set from Settings.SelectedTheme.
                LoadColors();
                LoadContrast();
                Loadlanguages();
                IsListening = Settings.IsListening;
                // The IsContrast setter also sets PreventColor to the opposite value, so the color
                // choice is disabled whenever contrast is on.
                IsContrast = Settings.IsContrast;
                if (_Contrast != null)
                {
                    // Selects the first contrast option, "High", which LoadContrast always adds
                    // first.
                    _SelectedItemContrast = _Contrast.FirstOrDefault();
                }

                // Only "en" gives rotation 0 and selects English. Any other saved language,
                // including null, gives 180 and selects Arabic.
                if (Settings.SavedLanguage == "en")
                {
                    Rotation = 0;
                    // Assigns the backing field directly, so no property-change notification is
                    // raised during construction.
                    _SelectedItemLanguage = (from x in _Languages where x.ID == (int)LanguageCode.EN select x).FirstOrDefault();
                }
                else
                {
                    Rotation = 180;
                    _SelectedItemLanguage = (from x in _Languages where x.ID == (int)LanguageCode.AR select x).FirstOrDefault();
                }

              
                // Backing field again, so no notification is raised for this initial value.
                _EnableControls = true;
                isFirstTime = true;

                // The first entry, "050", becomes the default selection. ValidData prefixes the
                // chosen PrefixName to Mobilenumber. Several entries share PrefixId 3, so only
                // PrefixName tells them apart.
                PhonePrefix = new ObservableCollection<PhonePrefixModel>();
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 1, PrefixName = "050" });
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 3, PrefixName = "055" });
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 2, PrefixName = "052" });
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 3, PrefixName = "056" });
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 3, PrefixName = "054" });
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 3, PrefixName = "057" });
                PhonePrefix.Add(new PhonePrefixModel { PrefixId = 3, PrefixName = "058" });
                SelectedPhonePrefix = PhonePrefix.FirstOrDefault();
            }
            catch (Exception ee)
            {
                // The exception is reported instead of rethrown, so creating the view model never
                // fails to the caller.
                CommonUtils.ReportException(ee);
            }
        }
        /// <summary>
        /// The setter ignores null or empty collections, so once a non-empty list is set it can
        /// only be replaced by another non-empty one.
        /// </summary>
        public ObservableCollection<MenuItemModel> MenuItems
        {
            get
            {
                return _MenuItems;
            }
            set
            {
                if (value != null && value.Count > 0)
                {
                    SetProperty(ref _MenuItems, value);
                }
            }
        }

        public bool IsLogedIn
        {
            get
            {
                return _IsLogedIn;
            }
            set { SetProperty(ref _IsLogedIn, value); }
        }
        public bool IsLoginDisplay
        {
            get
            {
                return _IsLoginDisplay;
            }
            set { SetProperty(ref _IsLoginDisplay, value); }
        }
        public MenuItemModel Item
        {
            get
            {
                return _item;
            }
            set { SetProperty(ref _item, value); }
        }
        public string URLImage
        {
            get
            {
                return _URLImage;
            }
            set { SetProperty(ref _URLImage, value); }
        }
        public string UserImage
        {
            get
            {
                return _UserImage;
            }
            set { SetProperty(ref _UserImage, value); }
        }
        public string AboutUsDetails
        {
            get
            {
                return _aboutUsDetails;
            }
            set { SetProperty(ref _aboutUsDetails, value); }
        }
        public int Rotation
        {
            get
            {
                return _rotation;
            }
            set { SetProperty(ref _rotation, value); }
        }
        /// <summary>
        /// Fetches the about text. A null response leaves AboutUsDetails unchanged and shows
        /// nothing. An empty string shows the server-error alert and then sets AboutUsDetails to
        /// empty. Exceptions are reported and swallowed.
        /// </summary>
        public async Task Init()
        {
            try
            {
                var response = await GeneralController.GetAboutUs();
                if (response != null)
                {

                    if (string.IsNullOrEmpty(response))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    }
                    AboutUsDetails = response ?? string.Empty;
                }
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }

        /// <summary>
        /// Invoked through CloseCommand. It pops the top modal page from the Navigation stack.
        /// </summary>
        private async void CloseMethod(object obj)
        {
            await Navigation.PopModalAsync();

        }

        /// <summary>
        /// Recreates lstProfile before anything else, so calling this again does not duplicate
        /// rows, and a logged-out user ends with an empty list. The lookup loads are awaited one
        /// after another. loadNationality must finish before GetUserProfile because the nationality
        /// row is looked up in NationalityList.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                lstProfile = new ObservableCollection<ProfileFieldModel>();
                if (Settings.ISLogedIn)
                {
                    await loadEmirates();
                    await loadGender();
                    await loadNationality();

                    var result = await UsersController.GetUserProfile();
                    await GetUserProfile();
                }
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }

        /// <summary>
        /// Height for the profile list. GetUserProfile sets it to 150 while loading, then to row
        /// count times 75 on iOS or 60 elsewhere.
        /// </summary>
        private int _PrfileSize;

        public int PrfileSize
        {
            get { return _PrfileSize; }
            set { SetProperty(ref _PrfileSize, value); }
        }




        public ObservableCollection<ProfileFieldModel> _lstProfile;

        public ObservableCollection<ProfileFieldModel> lstProfile
        {
            get { return _lstProfile; }
            set { SetProperty(ref _lstProfile, value); }
        }
        public ObservableCollection<ResidentLookupUiModel> _ResidencyTypeList = new ObservableCollection<ResidentLookupUiModel>();

        public ObservableCollection<ResidentLookupUiModel> ResidencyTypeList
        {
            get { return _ResidencyTypeList; }
            set { SetProperty(ref _ResidencyTypeList, value); }
        }

        /// <summary>
        /// ValidData reads PrefixName from this selection and prepends it to Mobilenumber. The
        /// constructor sets it to "050".
        /// </summary>
        private PhonePrefixModel _SelectedPhonePrefix;
        public PhonePrefixModel SelectedPhonePrefix
        {
            get
            {
                return _SelectedPhonePrefix;
            }
            set { SetProperty(ref _SelectedPhonePrefix, value); }
        }

        private ObservableCollection<PhonePrefixModel> _PhonePrefix;
        public ObservableCollection<PhonePrefixModel> PhonePrefix
        {
            get
            {
                return _PhonePrefix;
            }
            set { SetProperty(ref _PhonePrefix, value); }
        }
        private JaldeZo.API.Model.Country _SelectedEmirate;
        public JaldeZo.API.Model.Country SelectedEmirate
        {
            get
            {
                return _SelectedEmirate;
            }
            set { SetProperty(ref _SelectedEmirate, value); }
        }
        public ObservableCollection<Country> _EmirateList = new ObservableCollection<Country>();

        public ObservableCollection<Country> EmirateList
        {
            get { return _EmirateList; }
            set { SetProperty(ref _EmirateList, value); }
        }
        public ObservableCollection<ActionItemStatus> _GenderList = new ObservableCollection<ActionItemStatus>();

        public ObservableCollection<ActionItemStatus> GenderList
        {
            get { return _GenderList; }
            set { SetProperty(ref _GenderList, value); }
        }
        public ObservableCollection<Country> _NationalityList = new ObservableCollection<Country>();

        public ObservableCollection<Country> NationalityList
        {
            get { return _NationalityList; }
            set { SetProperty(ref _NationalityList, value); }
        }

        private bool _ShowDocumentNumber;

        public bool ShowDocumentNumber
        {
            get { return _ShowDocumentNumber; }
            set { SetProperty(ref _ShowDocumentNumber, value); }
        }

        private bool _ShowPassportNumber;

        public bool ShowPassportNumber
        {
            get { return _ShowPassportNumber; }
            set { SetProperty(ref _ShowPassportNumber, value); }
        }



        private bool _pageIsBusy = true;
        public bool PageIsBusy
        {
            get { return _pageIsBusy; }
            set { SetProperty(ref _pageIsBusy, value); }
        }

        private bool _ShowNationality;

        public bool ShowNationality
        {
            get { return _ShowNationality; }
            set { SetProperty(ref _ShowNationality, value); }
        }
        private string _PassportNumber;

        public string PassportNumber
        {
            get { return _PassportNumber; }
            set { SetProperty(ref _PassportNumber, value); }
        }

        private string _PassportNumberor_DocumentNumber;

        public string PassportNumberor_DocumentNumber
        {
            get { return _PassportNumberor_DocumentNumber; }
            set { SetProperty(ref _PassportNumberor_DocumentNumber, value); }
        }
        private bool _ShowemiratesId;

        public bool ShowemiratesId
        {
            get { return _ShowemiratesId; }
            set { SetProperty(ref _ShowemiratesId, value); }
        }
        private string _FirstName;

        public string FirstName
        {
            get { return _FirstName; }
            set { SetProperty(ref _FirstName, value); }
        }

        private string _userName;

        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }


        private string _EmirateID;

        public string EmirateID
        {
            get { return _EmirateID; }
            set { SetProperty(ref _EmirateID, value); }
        }

        private string _SecondName;

        public string SecondName
        {
            get { return _SecondName; }
            set { SetProperty(ref _SecondName, value); }
        }
        private string _LastName;

        public string LastName
        {
            get { return _LastName; }
            set { SetProperty(ref _LastName, value); }
        }

        private string _Email;

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        private string _PhoneNumber;

        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { SetProperty(ref _PhoneNumber, value); }
        }

        private string _DocumentNumber;

        public string DocumentNumber
        {
            get { return _DocumentNumber; }
            set { SetProperty(ref _DocumentNumber, value); }
        }

        private string _Address;

        public string Address
        {
            get { return _Address; }
            set { SetProperty(ref _Address, value); }
        }

        private int? _NationalityID;

        public int? NationalityID
        {
            get { return _NationalityID; }
            set { SetProperty(ref _NationalityID, value); }
        }

        private string _Mobilenumber;

        public string Mobilenumber
        {
            get { return _Mobilenumber; }
            set { SetProperty(ref _Mobilenumber, value); }
        }

        /// <summary>
        /// ValidData rejects null here, or a Country whose Id is Guid.Empty.
        /// </summary>
        private Country _Emirate = new Country();

        public Country Emirate
        {
            get { return _Emirate; }
            set { SetProperty(ref _Emirate, value); }
        }
        /// <summary>
        /// ValidData rejects null here, or an ActionItemStatus whose Id is 0.
        /// </summary>
        private ActionItemStatus _Gender = new ActionItemStatus();

        public ActionItemStatus Gender
        {
            get { return _Gender; }
            set { SetProperty(ref _Gender, value); }
        }


        /// <summary>
        /// Starts true. GetUserProfile sets it to false when the stored profile's email is null or
        /// whitespace.
        /// </summary>
        private bool _ShowEmail = true;

        public bool ShowEmail
        {
            get { return _ShowEmail; }
            set { SetProperty(ref _ShowEmail, value); }
        }

        private ResidentLookupUiModel _ResidencyType = new ResidentLookupUiModel();

        public ResidentLookupUiModel ResidencyType
        {
            get { return _ResidencyType; }
            // Maps residentialTypeId to which identity fields are shown. Resident shows Emirates
            // ID and nationality. Local shows Emirates ID only. Visitor shows passport and
            // nationality. PassportHolderOnly shows passport only. DocumentHolderOnly shows
            // document number only. A null value or any other id leaves all four flags as they
            // were. ValidData requires the same fields for the same ids.
            set
            {
                SetProperty(ref _ResidencyType, value);
                if (ResidencyType != null)
                {
                    if (ResidencyType?.residentialTypeId == "Resident")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = false;
                        ShowemiratesId = true;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.residentialTypeId == "Local")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = false;
                        ShowemiratesId = true;
                        ShowNationality = false;
                    }
                    if (ResidencyType?.residentialTypeId == "Visitor")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = true;
                        ShowemiratesId = false;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.residentialTypeId == "PassportHolderOnly")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = true;
                        ShowemiratesId = false;
                        ShowNationality = false;
                    }
                    if (ResidencyType?.residentialTypeId == "DocumentHolderOnly")
                    {
                        ShowDocumentNumber = true;
                        ShowPassportNumber = false;
                        ShowemiratesId = false;
                        ShowNationality = false;
                    }

                }
            }
        }

        private JaldeZo.API.Model.Country _Nationality = new JaldeZo.API.Model.Country();

        public JaldeZo.API.Model.Country Nationality
        {
            get { return _Nationality; }
            set { SetProperty(ref _Nationality, value); }
        }

        private bool _EnableControls;

        public bool EnableControls
        {
            get { return _EnableControls; }
            set { SetProperty(ref _EnableControls, value); }
        }

        DelegateCommand _SaveProfile;
        /// <summary>
        /// Created on first access and reused afterwards. Every execution calls
        /// btn_SaveProfile_Clicked.
        /// </summary>
        public DelegateCommand SaveProfile => _SaveProfile ?? (_SaveProfile = new DelegateCommand(() =>
                                                                 btn_SaveProfile_Clicked()));

        /// <summary>
        /// Shows the busy indicator, then runs ValidData inside Task.Run. On success the indicator
        /// is hidden. On failure an error alert shows the validation message followed by a space.
        /// The Hide after the await also runs on the failure path. An exception reaches the catch
        /// without that Hide.
        /// </summary>
        private async void btn_SaveProfile_Clicked()
        {
            try
            {
                CallApi.Show();
                await System.Threading.Tasks.Task.Run(async () =>
                {
                    string validation;
                    if (ValidData(out validation))
                    {
                        var result = UserProfile;

                        CallApi.Hide();

                    }
                    else
                    {
                        await JaldeZo.Helpers.CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, string.Format("{0} ", validation), JaldeZo.Resources.ApplicationResource.OK, null);
                    }
                });
                CallApi.Hide();
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }


        /// <summary>
        /// Raises the change notice on every assignment, even when the same item is assigned again,
        /// because it does not go through SetProperty.
        /// </summary>
        MenuItemModel _selectedLevel = new MenuItemModel();
        public MenuItemModel SelectedLevel
        {
            get { return _selectedLevel; }
            set
            {
                _selectedLevel = value;
                NotifyPropertyChanged("SelectedLevel");
            }
        }
        /// <summary>
        /// A null result keeps the previous GenderList. Exceptions are reported and swallowed, so
        /// LoadData continues with the next step.
        /// </summary>
        private async Task loadGender()
        {
            try
            {
                var Result = await ConfigurationController.GetGenders();
                if (Result != null) { GenderList = new ObservableCollection<ActionItemStatus>(Result); }
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }
        /// <summary>
        /// Fills EmirateList from the countries call. A null result keeps the previous list, and
        /// exceptions are swallowed.
        /// </summary>
        private async Task loadEmirates()
        {
            try
            {
                var result = await ConfigurationController.GetCountries();
                if (result != null)
                    EmirateList = new ObservableCollection<Country>(result);
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }

        /// <summary>
        /// Makes the same countries call again and stores the result in its own NationalityList.
        /// GetUserProfile resolves the nationality name from this list.
        /// </summary>
        private async Task loadNationality()
        {
            try
            {
                var result = await ConfigurationController.GetCountries();
                if (result != null)
                    NationalityList = new ObservableCollection<Country>(result);
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }

        /// <summary>
        /// Does nothing while offline. Otherwise it reads the profile from Settings, not from the
        /// network, and appends rows in a fixed order: full name, email, mobile, Emirates ID,
        /// nationality. Each row is added only when its value is non-empty. The rows go onto
        /// lstProfile, so LoadData must have created that list first.
        /// </summary>
        public async Task GetUserProfile()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    CallApi.Show();
                    PrfileSize = 150;
                    if (Settings.UserProfile != null)
                    {
                        UserProfile = Settings.UserProfile;
                        if (UserProfile != null)
                        {
                            ShowEmail = !String.IsNullOrWhiteSpace(UserProfile?.Email);
                            // UserName is always formatted, even with missing parts. For example,
                            // "Ali", null and "Omar" give "Ali  Omar". The full-name row below is
                            // added only when all three parts are non-empty.
                            UserName = string.Format("{0} {1} {2}", this.UserProfile?.FirstName, this.UserProfile?.SecondName, this.UserProfile.LastName);

                            if (!((string.IsNullOrEmpty(UserProfile?.FirstName)) || (string.IsNullOrEmpty(UserProfile?.SecondName)) || (string.IsNullOrEmpty(UserProfile?.LastName))))
                            {
                                lstProfile.Add(new ProfileFieldModel { StrTitle = ApplicationResource.FullnameTitle, StrValue = UserName });
                            }

                            Email = UserProfile?.Email;
                            if (!String.IsNullOrEmpty(Email))
                            {
                                lstProfile.Add(new ProfileFieldModel { StrTitle = ApplicationResource.Email, StrValue = Email });
                            }
                            Mobilenumber = UserProfile?.MobileNumber;

                            if (!string.IsNullOrEmpty(Mobilenumber))
                            {
                                lstProfile.Add(new ProfileFieldModel { StrTitle = ApplicationResource.MobileNumber, StrValue = Mobilenumber });
                            }

                            EmirateID = UserProfile?.EmiratesIdNumber;
                            if (!string.IsNullOrEmpty(EmirateID))
                            {
                                lstProfile.Add(new ProfileFieldModel { StrTitle = ApplicationResource.EmirateID, StrValue = EmirateID });
                            }
                            // Compares the Guid Id's string form with the stored NationalityId
                            // string. If nothing matches, Nationality becomes null and no
                            // nationality row is added.
                            Nationality = NationalityList.Where(item => item.Id.ToString() == UserProfile?.NationalityId).FirstOrDefault();
                            if (Nationality != null && (!String.IsNullOrEmpty(Nationality.Name)))
                            {
                                lstProfile.Add(new ProfileFieldModel { StrTitle = ApplicationResource.Nationality, StrValue = Nationality.Name });
                            }

                            if (lstProfile != null)
                            {
                                // For example, four rows give 4 × 75 = 300 on iOS and 4 × 60 = 240
                                // on other platforms. With no rows the height drops to 0,
                                // replacing the 150 set earlier.
                                PrfileSize = lstProfile.Count() * (Device.RuntimePlatform == Device.iOS ? 75 : 60);
                            }
                        }
                    }

                    CallApi.Hide();
                }
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }



        /// <summary>
        /// Uses the same Guid-string comparison as the nationality lookup in GetUserProfile. It
        /// returns false when UserProfile is null.
        /// </summary>
        bool IsUserNationality(JaldeZo.API.Model.Country item)
        {
            return item.Id.ToString() == UserProfile?.NationalityId;
        }
        /// <summary>
        /// Checks fields in a fixed order and returns at the first failure, with Message holding
        /// that field's text. The order is first, second and last name, gender, emirate, mobile,
        /// landline, residency type, then the fields that residency type requires. On success it
        /// returns true with an empty Message.
        /// </summary>
        private bool ValidData(out string Message)
        {
            bool Result = true;
            Message = "";

            if (string.IsNullOrEmpty(FirstName))
            {
                Message = ApplicationResource.Validation_FirstName;
                Result = false;
                return Result;
            }
            if (string.IsNullOrEmpty(SecondName))
            {
                Message = ApplicationResource.Validation_SecondName;
                Result = false;
                return Result;
            }
            if (string.IsNullOrEmpty(LastName))
            {
                Message = ApplicationResource.Validation_LastName;
                Result = false;
                return Result;
            }
            if (Gender == null || Gender.Id == 0)
            {
                Message = ApplicationResource.Validation_Gender;
                Result = false;
                return Result;
            }
            if (Emirate == null || Emirate.Id == Guid.Empty)
            {
                Message = ApplicationResource.Validation_Emirate;
                Result = false;
                return Result;
            }

            // The prefix and the number are validated as one string. For example, "050" plus
            // "1234567" is checked as "0501234567". Both branches set the same message.
            if (!ValidationUtils.isValidMobile(SelectedPhonePrefix.PrefixName + Mobilenumber))
            {
                if (string.IsNullOrEmpty(Mobilenumber))
                {
                    Message = ApplicationResource.Validation_mobileNumber;
                }
                else
                {
                    Message = ApplicationResource.Validation_mobileNumber;
                }
                Result = false;
                return Result;
            }

            // The landline is optional. It is validated only when something was entered.
            if (!string.IsNullOrEmpty(PhoneNumber) && !ValidationUtils.isValidPhone(PhoneNumber))
            {
                Message = ApplicationResource.Validation_ValidPhoneNumber;
                Result = false;
                return Result;
            }
            if (ResidencyType == null)
            {
                Message = ApplicationResource.Enter_ResidencyType;
                Result = false;
                return Result;
            }




            // These rules follow the visibility table in the ResidencyType setter. Each
            // missing-field message joins GmMessage, a space and the field's title.
            if (ResidencyType != null)
            {
                // Resident needs both an Emirates ID and a nationality whose Id is not Guid.Empty.
                if (ResidencyType?.residentialTypeId == "Resident")
                {
                    if (string.IsNullOrEmpty(EmirateID))
                    {
                        Message = ApplicationResource.GmMessage + ' ' + ApplicationResource.EmirateID;
                        Result = false;
                        return Result;
                    }
                    if (Nationality == null || Nationality.Id == Guid.Empty)
                    {
                        Message = ApplicationResource.Validation_Nationality;
                        Result = false;
                        return Result;
                    }
                }


                if (ResidencyType?.residentialTypeId == "Local")
                {
                    if (string.IsNullOrEmpty(EmirateID))
                    {
                        Message = ApplicationResource.GmMessage + ' ' + ApplicationResource.EmirateID;
                        Result = false;
                        return Result;
                    }

                }
                // Visitor needs a passport number and a nationality. PassportHolderOnly needs only
                // the passport number.
                if (ResidencyType?.residentialTypeId == "Visitor")
                {
                    if (string.IsNullOrEmpty(PassportNumber))
                    {
                        Message = ApplicationResource.GmMessage + ' ' + ApplicationResource.Passport;
                        Result = false;
                        return Result;
                    }
                    if (Nationality == null || Nationality.Id == Guid.Empty)
                    {
                        Message = ApplicationResource.Validation_Nationality;
                        Result = false;
                        return Result;
                    }

                }
                if (ResidencyType?.residentialTypeId == "PassportHolderOnly")
                {
                    if (string.IsNullOrEmpty(PassportNumber))
                    {
                        Message = ApplicationResource.GmMessage + ' ' + ApplicationResource.Passport;
                        Result = false;
                        return Result;
                    }
                }

                if (ResidencyType?.residentialTypeId == "DocumentHolderOnly")
                {
                    if (string.IsNullOrEmpty(DocumentNumber))
                    {
                        Message = ApplicationResource.GmMessage + ' ' + ApplicationResource.DocumentNumber;
                        Result = false;
                        return Result;
                    }
                }
            }


            return Result;
        }


        /// <summary>
        /// Returns the first item whose ID equals the given value, or null when there is no match
        /// or the collection is null.
        /// </summary>
        public SystemCodes GetSelectedItemFromCollection(List<SystemCodes> collection, int? ID)
        {
            if (collection != null)
            {
                return collection.FirstOrDefault(x => x.ID.Equals(ID));

            }
            return null;
        }
        /// <summary>
        /// Static, so it is read from Settings only once, when the type is first used. SetCulture
        /// does not update it.
        /// </summary>
        public static String Language = Settings.SavedLanguage;
        public List<SystemCodes> _Colors = new List<SystemCodes>();
        public List<SystemCodes> Colors
        {
            get { return _Colors; }
            set { SetProperty(ref _Colors, value); }
        }

        public List<SystemCodes> _Contrast = new List<SystemCodes>();
        public List<SystemCodes> Contrast
        {
            get { return _Contrast; }
            set { SetProperty(ref _Contrast, value); }
        }

        public List<SystemCodes> _Languages = new List<SystemCodes>();
        public List<SystemCodes> Languages
        {
            get { return _Languages; }
            set { SetProperty(ref _Languages, value); }
        }

        public SystemCodes _SelectedItemLanguage = new SystemCodes();
        public SystemCodes SelectedItemLanguage
        {
            get { return _SelectedItemLanguage; }
            set
            {
                SetProperty(ref _SelectedItemLanguage, value);
            }
        }

        /// <summary>
        /// Applies the culture, then saves the language both in Settings and in secure storage
        /// under "Language". When a system token exists, it navigates with an absolute URI, which
        /// resets the stack to the dashboard. It then sends "LanguageChanged" with this instance as
        /// sender, so subscribers must use SideMenuViewModel as the sender type. It is async void,
        /// so callers cannot await it.
        /// </summary>
        public async void SetCulture(string language)
        {
            try
            {
                Settings.SetCulture(language);
                Settings.SavedLanguage = language;
                CrossSecureStorage.Current.SetValue("Language", language);
                if(Settings.systemToken != null)
                {
                   await _navigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                } 
                MessagingCenter.Send(this, "LanguageChanged");
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }

        }

        /// <summary>
        /// Highlights the chosen color. All three borders are first cleared to transparent, then
        /// the match is set to light gray. For example, the blue index leaves gold and green
        /// transparent and makes blue light gray. A null or unrecognised index highlights gold.
        /// </summary>
        public void SetThemeViewsColor(int? index)
        {
            try
            {
                if (index != null)
                {
                    switch (index)
                    {
                        case (int)colors.gold:
                            ResetThemeView();
                            SelectedGoldBorderColor = Color.FromHex(AppColorResources.lightGrayColor);
                            break;
                        case (int)colors.blue:
                            ResetThemeView();
                            SelectedBlueBorderColor = Color.FromHex(AppColorResources.lightGrayColor);
                            break;
                        case (int)colors.green:
                            ResetThemeView();
                            SelectedGreenBorderColor = Color.FromHex(AppColorResources.lightGrayColor);
                            break;
                        default:
                            ResetThemeView();

                            SelectedGoldBorderColor = Color.FromHex(AppColorResources.lightGrayColor);
                            break;
                    }

                }
                else
                {
                    ResetThemeView();
                    SelectedGoldBorderColor = Color.FromHex(AppColorResources.lightGrayColor);

                }

            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);

            }
        }


        /// <summary>
        /// Clears all three color borders to transparent. SetThemeViewsColor calls it before
        /// highlighting one.
        /// </summary>
        public void ResetThemeView()
        {
            try
            {
                SelectedGoldBorderColor = Color.Transparent;
                SelectedGreenBorderColor = Color.Transparent;
                SelectedBlueBorderColor = Color.Transparent;
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }

        private Color _selectedGoldBorderColor;

        public Color SelectedGoldBorderColor
        {
            get { return _selectedGoldBorderColor; }
            set
            {

                SetProperty(ref _selectedGoldBorderColor, value);
            }
        }

        private Color _selectedGreenBorderColor;

        public Color SelectedGreenBorderColor
        {
            get { return _selectedGreenBorderColor; }
            set
            {
                SetProperty(ref _selectedGreenBorderColor, value);

            }
        }

        private Color _selectedBlueBorderColor;

        public Color SelectedBlueBorderColor
        {
            get { return _selectedBlueBorderColor; }
            set
            {
                SetProperty(ref _selectedBlueBorderColor, value);
            }
        }


        private bool _IsListening;

        public bool IsListening
        {
            get { return _IsListening; }
            set { SetProperty(ref _IsListening, value); }
        }

        private bool _PreventColor;

        public bool PreventColor
        {
            get { return _PreventColor; }
            set { SetProperty(ref _PreventColor, value); }
        }

        private bool _IsContrast;

        public bool IsContrast
        {
            get { return _IsContrast; }
            // PreventColor always holds the opposite of IsContrast, so the two never both allow
            // color changes.
            set
            {
                SetProperty(ref _IsContrast, value); PreventColor = !IsContrast;
            }
        }

        public SystemCodes _SelectedItemColor = new SystemCodes();
        public SystemCodes SelectedItemColor
        {
            get { return _SelectedItemColor; }
            set { SetProperty(ref _SelectedItemColor, value); }
        }
        public SystemCodes _SelectedItemContrast = new SystemCodes();
        public SystemCodes SelectedItemContrast
        {
            get { return _SelectedItemContrast; }
            set { SetProperty(ref _SelectedItemContrast, value); }
        }

        #region Loading Language and Colors and Contrast

        /// <summary>
        /// Color names are Arabic only when the saved language is exactly "ar". The list is
        /// assigned to the backing field without notification. GetIDColor still sees it because the
        /// Colors getter returns that same field.
        /// </summary>
        private void LoadColors()
        {
            _Colors = new List<SystemCodes>();
            _Colors.Add(new SystemCodes() { ID = (int)colors.gold, Name = Settings.SavedLanguage == "ar" ? "ذهبى" : "Gold" });
            _Colors.Add(new SystemCodes() { ID = (int)colors.blue, Name = Settings.SavedLanguage=="ar"? "ازرق":"Blue" });
            _Colors.Add(new SystemCodes() { ID = (int)colors.green, Name = Settings.SavedLanguage == "ar" ? "اخضر" : "Green" });

            SelectedItemColor = GetIDColor();
            if (SelectedItemColor != null)
            {
                SetThemeViewsColor(SelectedItemColor.ID);
            }
            else
            {
                // No color matched the saved theme, so 0 is passed. That gives the gold highlight
                // unless one of the colors values is 0.
                SetThemeViewsColor(0);

            }
        }
        /// <summary>
        /// Turns Settings.SelectedTheme into its name, parses it back as AppTheme, and matches its
        /// integer against the color IDs. A theme matches only when AppTheme and colors share that
        /// number. Enum.Parse throws if the name is not an AppTheme member, and the constructor's
        /// catch handles that.
        /// </summary>
        private SystemCodes GetIDColor()
        {
            if (Colors != null)
            {
                return Colors.Where(x => x.ID == (int)(AppTheme)Enum.Parse(typeof(AppTheme), Settings.SelectedTheme.ToString())).FirstOrDefault();
            }
            return null;
        }
        /// <summary>
        /// Adds two options with High first, which the constructor then selects.
        /// </summary>
        private void LoadContrast()
        {
            _Contrast = new List<SystemCodes>();
            _Contrast.Add(new SystemCodes() { ID = (int)contrast.high, Name = Settings.SavedLanguage == "ar" ? "عالي" : "High" });
            _Contrast.Add(new SystemCodes() { ID = (int)contrast.high, Name = Settings.SavedLanguage == "ar" ? "منخفض" : "Low" });
        }
        /// <summary>
        /// Both ternaries give the same text, so each language is always named in its own script,
        /// whatever the current language.
        /// </summary>
        private void Loadlanguages()
        {
            _Languages = new List<SystemCodes>();

            _Languages.Add(new SystemCodes() { ID = (int)LanguageCode.EN, Name = Settings.SavedLanguage == "ar" ? "English" : "English" });
            _Languages.Add(new SystemCodes() { ID = (int)LanguageCode.AR, Name = Settings.SavedLanguage == "ar" ? "العربية" : "العربية" });
        }
        #endregion
        public void refresh()
        {


        }
        #endregion
        #region Update Style and Theme Color
        /// <summary>
        /// With contrast on, it saves IsContrast and applies the Black theme. Otherwise it maps the
        /// selected color to a theme: gold to Default, blue to Blue, green to Green, and any other
        /// ID to Default. A null selection first falls back to the first color, gold. Every branch
        /// calls App.UpdateTheme after writing Settings.SelectedTheme.
        /// </summary>
        public void UpdateThemeColor()
        {
            try
            {
                if (IsContrast)
                {
                    Settings.IsContrast = IsContrast;
                    Settings.SelectedTheme = AppTheme.Black;
                    App.UpdateTheme();
                }
                else
                {
                    if (SelectedItemColor == null)
                    {
                        SelectedItemColor = Colors.FirstOrDefault();
                    }
                    switch (SelectedItemColor.ID)
                    {
                        case (int)colors.gold:
                            Settings.SelectedTheme = AppTheme.Default;
                            App.UpdateTheme();
                            break;
                        case (int)colors.blue:
                            Settings.SelectedTheme = AppTheme.Blue;
                            App.UpdateTheme();
                            break;
                        case (int)colors.green:
                            Settings.SelectedTheme = AppTheme.Green;
                            App.UpdateTheme();
                            break;
                        default:
                            Settings.SelectedTheme = AppTheme.Default;
                            App.UpdateTheme();
                            break;
                    }
                }
            }
            catch (Exception ee)
            {
                CommonUtils.ReportException(ee);
            }
        }
        #endregion

        /// <summary>
        /// Works like an accordion, using _oldMenuItem as the last tapped item. Tapping A expands
        /// it, tapping A again collapses it, and then tapping B collapses A and expands B. The
        /// product must already be in MenuItems.
        /// </summary>
        public void ShoworHiddenProducts(MenuItemModel product)
        {
            if (_oldMenuItem == product)
            {
                product.ISVisible = !product.ISVisible;
                UpDateProducts(product);

            }
            else
            {
                if (_oldMenuItem != null)
                {
                    _oldMenuItem.ISVisible = false;
                    UpDateProducts(_oldMenuItem);
                }
                product.ISVisible = true;
                UpDateProducts(product);
            }

            _oldMenuItem = product;
        }
        /// <summary>
        /// Removes the item and reinserts it at the same index so the ObservableCollection raises
        /// change events for that row. An item not in MenuItems gives index -1, and Insert(-1)
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpDateProducts(MenuItemModel product)
        {
            var index = MenuItems.IndexOf(product);
            MenuItems.Remove(product);
            MenuItems.Insert(index, product);
        }

        MenuItemModel _oldMenuItem;

        #region Biometric
        /// <summary>
        /// Re-entry guard. SetBiometric assigns IsEnableBiometric, whose setter calls SetBiometric
        /// again. The nested call sees this flag and returns at once.
        /// </summary>
        private bool isBiometricCall;
        readonly bool isConstructorSet;

        /// <summary>
        /// Starts from the saved biometric setting when the instance is created. The setter is not
        /// run for this initial value.
        /// </summary>
        private bool isEnableBiometric = Settings.IsUserLoggedInUsingBiometric;
        public bool IsEnableBiometric
        {
            get { return isEnableBiometric; }
            set
            {
                SetProperty(ref isEnableBiometric, value);
                SetBiometric();
            }
        }
        /// <summary>
        /// Does nothing offline. When the flag is turned on after construction, it runs
        /// ConfigureBiometricFeature and writes the result back, so a failed or cancelled prompt
        /// flips the switch off again. It then saves the final flag. Turning the flag off skips the
        /// prompt, saves false and clears the stored UAE Pass UUID.
        /// </summary>
        private async void SetBiometric()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (isBiometricCall)
                    return;

                if (this.IsEnableBiometric && isConstructorSet)
                {
                    isBiometricCall = true;
                    this.IsEnableBiometric = await ConfigureBiometricFeature();
                    isBiometricCall = false;
                }

                Settings.IsUserLoggedInUsingBiometric = this.IsEnableBiometric;
                // Keeps the stored UUID while biometrics stay enabled and clears it to empty when
                // they are disabled.
                Settings.UUID_UAE_Pass =  isEnableBiometric ? Settings.UUID_UAE_Pass : string.Empty;
            }
        }
        /// <summary>
        /// Returns true when biometrics are available and either already enabled in Settings or the
        /// user passes the prompt. When they are unavailable, it clears the setting and alerts with
        /// Face ID wording on iPhone X or fingerprint wording elsewhere, then returns false. Any
        /// exception also clears the setting and returns false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ConfigureBiometricFeature()
        {
            try
            {

                bool IsFingerprintAvailable = await CrossFingerprint.Current.IsAvailableAsync(false);
                if (!IsFingerprintAvailable)
                {
                    Settings.IsUserLoggedInUsingBiometric = false;
                    var isIPhoneX = DependencyService.Get<DependencyServices.ICommonUtils>().IsIphoneX();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error
                                                                , isIPhoneX ? ApplicationResource.faceId : ApplicationResource.fingerPrint
                                                                , isIPhoneX ? ApplicationResource.faceIdNotAvailable : ApplicationResource.fingerprintNotAvailable
                                                                , ApplicationResource.OK);
                    return false;
                }

                // When Settings already marks biometrics as enabled, no prompt is shown and the
                // method falls through to return true.
                if (!Settings.IsUserLoggedInUsingBiometric)
                {
                    // The title and reason text shown in the platform's biometric dialog.
                    var request = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");

                    //Showing fingerprint dialog
                    FingerprintAuthenticationResult result = await CrossFingerprint.Current.AuthenticateAsync(request);

                    //the user successfuly provided a fingerprint
                    if (result.Authenticated)
                    {
                        Settings.IsUserLoggedInUsingBiometric = true;
                        return true;

                    }
                    else if (result.Status == FingerprintAuthenticationResultStatus.Failed || result.Status == FingerprintAuthenticationResultStatus.Canceled)
                    {
                        return false;
                    }
                    else if (result.Status == FingerprintAuthenticationResultStatus.Denied || result.Status == FingerprintAuthenticationResultStatus.UnknownError)
                    {
                        // Denied and UnknownError show an alert with OK and settings buttons. When
                        // the alert returns false, the app's settings page is opened. Either way
                        // the result is false.
                        bool isPermissionToSettings = await CustomAlert.DisplayAlert(AlertTypeEnum.Error
                                                                                        , result.Status.ToString()
                                                                                        , ApplicationResource.faceAndTouchIdAlert
                                                                                        , ApplicationResource.OK
                                                                                        , ApplicationResource.setting);
                        if (!isPermissionToSettings)
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                        return false;
                    }
                    else
                    {
                        // Any other status shows the plugin's error message and returns false. The
                        // alert's result is not used.
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error
                                                        , result.Status.ToString()
                                                        , result.ErrorMessage
                                                        , ApplicationResource.OK
                                                        , ApplicationResource.setting);
                        return false;
                    }

                }


            }
            catch (Exception ee)
            {
                // Clears the saved flag so a crash during setup never leaves biometrics marked as
                // enabled.
                Settings.IsUserLoggedInUsingBiometric = false;
                CommonUtils.ReportException(ee);
                return false;
            }

            // Reached only when Settings already had biometrics enabled before the call.
            return true;
        }
        #endregion
    }
}
