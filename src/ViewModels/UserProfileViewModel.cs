/*
 * Backs a user profile form. The constructor seeds a fixed list of mobile prefixes and starts
 * LoadData without awaiting it. LoadData fills the country, gender and emirate lists from
 * ConfigurationController, builds the residency choices, then calls GetUserProfile to copy the
 * stored profile into the bound fields and decides which fields stay editable. Once after
 * registration, GetUserProfile first builds that profile from the UAE Pass user info. The chosen
 * residency type decides which identity fields are shown and which ValidData checks. Saving
 * normalizes those fields, sends a new UserProfile through UsersController and, on success, marks
 * the session logged in and leaves the page, with Settings as the state shared by every step.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using Plugin.SecureStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Model.JsonModels;
using Plugin.LatestVersion;
using Xamarin.Essentials;
using JaldeZo.API.Controllers;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Nationality, Emirate, Gender and ResidencyType are resolved by searching the loaded lists,
    /// so those lists must be filled before GetUserProfile runs. LoadData ensures this by awaiting
    /// the lookups first.
    /// </summary>
    public class UserProfileViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so it is shared by every instance. When true, the next GetUserProfile call
        /// builds the profile from Settings.UAEPassUserInfo and resets the flag to false, so that
        /// path runs once per setting.
        /// </summary>
        public static bool IsRegistration { get; set; }
        
        IPageDialogService pageDialogService;
        PageNavigationService _navigationService;
        /// <summary>
        /// Set by GetUserProfile from Settings.UserProfile. When it is null the form fields are
        /// left as they are.
        /// </summary>
        UserProfile UserProfile;
        private bool _IsCanEditable;
        /// <summary>
        /// LoadData sets this together with IsReadOnlyFiled, from the profile channel and the UAE
        /// Pass user type. Each time LoadData assigns them, the two hold opposite values.
        /// </summary>
        public bool IsEnabledEditbale
        {
            get => _IsCanEditable;
            set => SetProperty(ref _IsCanEditable, value);
        }
        private bool _IsReadOnlyFiled;
        public bool IsReadOnlyFiled
        {
            get => _IsReadOnlyFiled;
            set => SetProperty(ref _IsReadOnlyFiled, value);
        }
        private LookupsUiModel _SelectedPhonePrefix;
        /// <summary>
        /// Prepended to Mobilenumber when validating and saving. The code here never sets it to
        /// null: it starts as the first seeded prefix, and GetUserProfile only replaces it with an
        /// entry it found or added.
        /// </summary>
        public LookupsUiModel SelectedPhonePrefix { get=> _SelectedPhonePrefix; set =>SetProperty(ref _SelectedPhonePrefix, value); }
        private ObservableCollection<LookupsUiModel> _PhonePrefix;
        /// <summary>
        /// Starts with seven fixed entries. GetUserProfile may append one more during registration.
        /// </summary>
        public ObservableCollection<LookupsUiModel> PhonePrefix { get => _PhonePrefix; set =>SetProperty(ref _PhonePrefix,value); }
        private AssessmentSpecification _SelectedEmirate;
        public AssessmentSpecification SelectedEmirate { get => _SelectedEmirate; set => SetProperty(ref _SelectedEmirate, value); }

        /// <summary>
        /// Written directly, this public field bypasses SetProperty. Only the ResidencyTypeList
        /// setter raises change notification and reruns the visibility rules.
        /// </summary>
        public ObservableCollection<LookupsUiModel> _ResidencyTypeList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> _Countries = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Each entry carries the country code in Title, which every ARE comparison in this class
        /// matches on.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Countries
        {
            get => _Countries;
            set => SetProperty(ref _Countries, value);
        }

        public ObservableCollection<LookupsUiModel> _EmirateList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get => _EmirateList;
            set => SetProperty(ref _EmirateList, value);
        }
        public ObservableCollection<LookupsUiModel> _GenderList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get => _GenderList;
            set => SetProperty(ref _GenderList, value);
        }

        private bool _IsUAEPass;
        public bool IsUAEPass
        {
            get => _IsUAEPass;
            set => SetProperty(ref _IsUAEPass, value);
        }
        private bool _ShowDocumentNumber;
        public bool ShowDocumentNumber
        {
            get => _ShowDocumentNumber;
            set => SetProperty(ref _ShowDocumentNumber, value);
        }
        private bool _ShowPassportNumber;
        public bool ShowPassportNumber
        {
            get => _ShowPassportNumber;
            set => SetProperty(ref _ShowPassportNumber, value);
        }

        private bool _pageIsBusy = true;
        public bool PageIsBusy
        {
            get { return _pageIsBusy; }
            set { SetProperty(ref _pageIsBusy, value); }
        }
        bool _ShowNationality;
        public bool ShowNationality
        {
            get => _ShowNationality;
            set => SetProperty(ref _ShowNationality, value);
        }
        private string _PassportNumber;
        public string PassportNumber
        {
            get => _PassportNumber;
            set => SetProperty(ref _PassportNumber, value);
        }

        /// <summary>
        /// Save fills this from PassportNumber or DocumentNumber, depending on the residency,
        /// through the backing field, so no change notification is raised for those writes.
        /// </summary>
        private string _PassportNumberor_DocumentNumber;
        public string PassportNumberor_DocumentNumber
        {
            get => _PassportNumberor_DocumentNumber;
            set => SetProperty(ref _PassportNumberor_DocumentNumber, value);
        }
        bool _ShowemiratesId;
        public bool ShowemiratesId
        {
            get => _ShowemiratesId;
            set => SetProperty(ref _ShowemiratesId, value);
        }

        string _FirstName;
        public string FirstName
        {
            get => _FirstName;
            set => SetProperty(ref _FirstName, value);
        }
        string _EmirateID;
        public string EmirateID
        {
            get => _EmirateID;
            set => SetProperty(ref _EmirateID, value);
        }
        string _SecondName;
        public string SecondName
        {
            get => _SecondName;
            set => SetProperty(ref _SecondName, value);
        }
        string _LastName;
        public string LastName
        {
            get => _LastName;
            set => SetProperty(ref _LastName, value);
        }
        string _Email;
        public string Email
        {
            get => _Email;
            set => SetProperty(ref _Email, value);
        }
        string _PhoneNumber;
        public string PhoneNumber
        {
            get => _PhoneNumber;
            set => SetProperty(ref _PhoneNumber, value);
        }
        private string _DocumentNumber;
        public string DocumentNumber
        {
            get => _DocumentNumber;
            set => SetProperty(ref _DocumentNumber, value);
        }
        string _Address;
        public string Address
        {
            get => _Address;
            set => SetProperty(ref _Address, value);
        }

        /// <summary>
        /// Sent on save as NationalityId, falling back to Nationality?.id only when this is null.
        /// An empty string written by save does not trigger that fallback.
        /// </summary>
        string _NationalityID;
        public string NationalityID
        {
            get => _NationalityID;
            set => SetProperty(ref _NationalityID, value);
        }

        string _Mobilenumber;
        /// <summary>
        /// Holds the digits after the prefix. GetUserProfile splits a stored number into
        /// SelectedPhonePrefix and this, and save joins them back: prefix "050" plus "1234567"
        /// gives "0501234567".
        /// </summary>
        public string Mobilenumber
        {
            get => _Mobilenumber;
            set => SetProperty(ref _Mobilenumber, value);
        }

        /// <summary>
        /// Starts as a new LookupsUiModel rather than null, so an unset choice reaches the id check
        /// in ValidData rather than the null check. Gender, ResidencyType and Nationality start the
        /// same way.
        /// </summary>
        private LookupsUiModel _Emirate = new LookupsUiModel();
        public LookupsUiModel Emirate
        {
            get => _Emirate;
            set => SetProperty(ref _Emirate, value);
        }
        private LookupsUiModel _Gender = new LookupsUiModel();
        public LookupsUiModel Gender
        {
            get => _Gender;
            set => SetProperty(ref _Gender, value);
        }

        /// <summary>
        /// Starts true. GetUserProfile sets it from whether the stored profile has a non-blank
        /// email.
        /// </summary>
        private bool _ShowEmail = true;
        public bool ShowEmail
        {
            get => _ShowEmail;
            set => SetProperty(ref _ShowEmail, value);
        }

        private LookupsUiModel _ResidencyType = new LookupsUiModel();
        public LookupsUiModel ResidencyType
        {
            get => _ResidencyType;
            set
            {
                SetProperty(ref _ResidencyType, value);
                // A null value, or a Title outside the five handled below, leaves the four Show
                // flags as they were.
                if (ResidencyType != null)
                {
                    // Resident shows Emirates ID and nationality, Local only Emirates ID, Visitor
                    // passport and nationality, PassportHolderOnly only passport, and
                    // DocumentHolderOnly only the document number.
                    if (ResidencyType?.Title == "Resident")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = false;
                        ShowemiratesId = true;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.Title == "Local")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = false;
                        ShowemiratesId = true;
                        ShowNationality = false;
                    }
                    if (ResidencyType?.Title == "Visitor")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = true;
                        ShowemiratesId = false;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.Title == "PassportHolderOnly")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = true;
                        ShowemiratesId = false;
                        ShowNationality = false;
                    }
                    if (ResidencyType?.Title == "DocumentHolderOnly")
                    {
                        ShowDocumentNumber = true;
                        ShowPassportNumber = false;
                        ShowemiratesId = false;
                        ShowNationality = false;
                    }
                }
            }
        }
        private LookupsUiModel _Nationality = new LookupsUiModel();
        public LookupsUiModel Nationality
        {
            get => _Nationality;
            set => SetProperty(ref _Nationality, value);
        }
        /// <summary>
        /// Builds the prefix list before LoadData starts, because GetUserProfile looks prefixes up
        /// in it. LoadData is not awaited, so the lists and fields fill in after the constructor
        /// returns, and LoadData reports its own exceptions.
        /// </summary>
        public UserProfileViewModel(IPageDialogService _pageDialogService, PageNavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            pageDialogService = _pageDialogService;
            _EnableControls = true;
            var t1 = GenderList = new ObservableCollection<LookupsUiModel>();
            var t2 = EmirateList = new ObservableCollection<LookupsUiModel>();

            var t3 = PhonePrefix = new ObservableCollection<LookupsUiModel>();
            t3.Add(new LookupsUiModel { id = "1", Name = "050" });
            t3.Add(new LookupsUiModel { id = "2", Name = "052" });
            t3.Add(new LookupsUiModel { id = "3", Name = "054" });
            t3.Add(new LookupsUiModel { id = "4", Name = "055" });
            t3.Add(new LookupsUiModel { id = "5", Name = "056" });
            t3.Add(new LookupsUiModel { id = "6", Name = "057" });
            t3.Add(new LookupsUiModel { id = "7", Name = "058" });

            // Defaults the selection to the first seeded prefix so that save and validation always
            // have a prefix to prepend.
            var t4 = SelectedPhonePrefix = PhonePrefix.FirstOrDefault();

            LoadData();
        }

        /// <summary>
        /// The order of steps matters. The lookups come first because GetUserProfile matches
        /// against Countries, EmirateList and GenderList. loadResidency must also run before
        /// GetUserProfile, which matches residency against ResidencyTypeList. Any exception is
        /// reported and skips the remaining steps, but finally always clears Settings.IsNewUser and
        /// hides the progress indicator.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                CallApi.Show();

                // The lookups are fetched only when the Country DataManager returns a non-null
                // collection. Otherwise the lists keep their empty initial values and every later
                // lookup match in GetUserProfile yields null.
                if (DataManager<Country>.Instance.GetAll() != null)
                {
                    var tempCountries = await ConfigurationController.GetCountries();
                    if (tempCountries != null && tempCountries.Count > 0)
                    {
                        // Countries whose WebsiteId is 0 are dropped, and the country code is kept
                        // in Title for the comparisons elsewhere in this class.
                        var temp = tempCountries.Where(x => x.WebsiteId != 0).Select(x => new LookupsUiModel
                        {
                            id = x.Id.ToString(),
                            Name = x.Name,
                            Title = x.CountryCode       // bind country code
                        }).ToList();
                        // New users get every remaining country except the one with code ARE.
                        // Existing users get the full filtered list. An empty or null result
                        // leaves Countries unchanged.
                        if (Settings.IsNewUser == true)
                        {
                            Countries = new ObservableCollection<LookupsUiModel>(temp.Where(x => x.Title != "ARE").ToList());
                        }
                        else
                        {
                            Countries = new ObservableCollection<LookupsUiModel>(temp);
                        }

                    }

                    var GenderData = await ConfigurationController.GetGenders();
                    if (GenderData != null)
                    {
                        // The same Name fills both the English and the Arabic field before
                        // conversion to LookupsUiModel. The emirates below are converted the same
                        // way.
                        GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(
                            GenderData.Select(x => new LookupsJsonModel()
                            {
                                id = x.Id.ToString(),
                                englishName = x.Name,
                                arabicName = x.Name,
                            }).ToList()));
                    }

                    var temph = await ConfigurationController.GetEmirates();
                    if (temph != null)
                    {
                        EmirateList = new ObservableCollection<LookupsUiModel>(
                            LookupsUiModel.GetListUiFromJsonModel(
                                temph.Select(x => new LookupsJsonModel()
                                {
                                    id = x.Id.ToString(),
                                    arabicName = x.Name,
                                    englishName = x.Name
                                }).ToList())
                            );
                    }
                }
                // Must run while Settings.IsNewUser still holds its value, since the finally block
                // resets it.
                loadResidency();
                await GetUserProfile();

                // Overrides the false written by GetUserProfile, so the final IsUAEPass value
                // comes from Settings.
                IsUAEPass = Settings.ISLogedInByUAEPass;
                if (Settings.UserProfile != null)
                {

                    // A profile with no channel, or with a channel not in
                    // EmsatChannelConstants.EmsatChannels, stays editable. For a listed channel,
                    // users accepted by IsUAEPassSOP1 stay editable. Otherwise fields lock when
                    // the channel is emsat or eid or the user type is SOP2 or SOP3.
                    if(!string.IsNullOrEmpty(Settings.UserProfile.Channel))
                    {
                        if (EmsatChannelConstants.EmsatChannels.Contains(Settings.UserProfile.Channel.ToLower()))
                        {
                            if (EmsatChannelConstants.IsUAEPassSOP1(Settings.UserProfile.UAEPassuserType))
                            {
                                IsEnabledEditbale = true;
                                IsReadOnlyFiled = false;
                            }
                            else
                            {
                                // The channel is compared after lowering its case, but the user
                                // type is compared case-sensitively. For example, a listed channel
                                // "EID" that fails the SOP1 check gives IsEnabledEditbale false
                                // and IsReadOnlyFiled true.
                                IsEnabledEditbale = Settings.UserProfile.Channel.ToLower() != "emsat" && Settings.UserProfile.Channel.ToLower() != "eid" && Settings.UserProfile.UAEPassuserType != "SOP2" && Settings.UserProfile.UAEPassuserType != "SOP3";
                                IsReadOnlyFiled = Settings.UserProfile.Channel.ToLower() == "emsat" || Settings.UserProfile.Channel.ToLower() == "eid" || Settings.UserProfile.UAEPassuserType == "SOP2" || Settings.UserProfile.UAEPassuserType == "SOP3";
                            }
                        }
                        else
                        {
                            IsEnabledEditbale = true;
                            IsReadOnlyFiled = false;
                        }
                    }
                    else
                    {
                        IsEnabledEditbale = true;
                        IsReadOnlyFiled = false;
                    }
                    
                }
            }
            catch (Exception ext)
            {
                CommonUtils.ReportException(ext);
            }
            finally
            {
                // Runs even when loading fails, so the new-user filtering of countries and
                // residency types applies only to the first load.
                Settings.IsNewUser = false;
                CallApi.Hide();
            }
        }
        public ObservableCollection<LookupsUiModel> ResidencyTypeList
        {
            get => _ResidencyTypeList;
            // Replacing the list reapplies the visibility rules for the current ResidencyType.
            // These rules match the ResidencyType setter except that PassportHolderOnly and
            // DocumentHolderOnly set ShowNationality to true here. Whichever setter runs last
            // decides that flag.
            set
            {
                SetProperty(ref _ResidencyTypeList, value);
                if (ResidencyType != null)
                {
                    if (ResidencyType?.Title == "Resident")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = false;
                        ShowemiratesId = true;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.Title == "Local")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = false;
                        ShowemiratesId = true;
                        ShowNationality = false;
                    }
                    if (ResidencyType?.Title == "Visitor")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = true;
                        ShowemiratesId = false;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.Title == "PassportHolderOnly")
                    {
                        ShowDocumentNumber = false;
                        ShowPassportNumber = true;
                        ShowemiratesId = false;
                        ShowNationality = true;
                    }
                    if (ResidencyType?.Title == "DocumentHolderOnly")
                    {
                        ShowDocumentNumber = true;
                        ShowPassportNumber = false;
                        ShowemiratesId = false;
                        ShowNationality = true;
                    }
                }
            }
        }
        bool _EnableControls;
        public bool EnableControls
        {
            get => _EnableControls;
            set => SetProperty(ref _EnableControls, value);
        }

        bool _isBackButtonVisible;
        public bool IsBackButtonVisible
        {
            get => _isBackButtonVisible;
            set => SetProperty(ref _isBackButtonVisible, value);
        }

        /// <summary>
        /// loadResidency sets this to true for new users and false otherwise.
        /// </summary>
        bool _ShowValidationResidency;
        public bool ShowValidationResidency
        {
            get => _ShowValidationResidency;
            set => SetProperty(ref _ShowValidationResidency, value);
        }

        DelegateCommand _SaveProfile;
        /// <summary>
        /// Created on first access and then reused. The handler is async void, so Execute returns
        /// before the save finishes, and IsClicked is what blocks a second save.
        /// </summary>
        public DelegateCommand SaveProfile =>
            _SaveProfile ?? (_SaveProfile = new DelegateCommand(() => btn_SaveProfile_Clicked()));

        /// <summary>
        /// IsClicked from the base class turns a repeated tap into a no-op while a save is running.
        /// CheckClickable runs in finally on every path, including that no-op.
        /// </summary>
        async void btn_SaveProfile_Clicked()
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    CallApi.Show();
                    string message = "";
                    // On failure the first message from ValidData is shown in an error alert and
                    // no request is sent.
                    if (ValidData(out message))
                    {
                        // Identity fields are normalized per residency before the request is
                        // built. Passport and document holders clear the Emirates ID and the
                        // nationality id. Resident clears the passport or document value, Visitor
                        // clears the Emirates ID, and Local takes its nationality from the country
                        // with code ARE.
                        if (ResidencyType?.Title == "PassportHolderOnly")
                        {
                            if (!string.IsNullOrEmpty(PassportNumber))
                            {
                                _PassportNumberor_DocumentNumber = PassportNumber;
                            }
                            EmirateID = "";
                            // This is written through the backing field, so NationalityID ??
                            // Nationality?.id below yields the empty string instead of the
                            // selected nationality.
                            _NationalityID = string.Empty;
                        }
                        else if (ResidencyType?.Title == "DocumentHolderOnly")
                        {
                            if (!string.IsNullOrEmpty(DocumentNumber))
                            {
                                _PassportNumberor_DocumentNumber = DocumentNumber;
                            }
                            EmirateID = "";
                            _NationalityID = string.Empty;
                        }
                        else if (ResidencyType?.Title == "Resident")
                        {
                            // Resident and Visitor copy the selected nationality's id. ValidData
                            // has already rejected a missing or zero id for both.
                            if (Nationality != null)
                            {
                                _NationalityID = Nationality.id;
                            }
                            _PassportNumberor_DocumentNumber = "";
                        }
                        else if (ResidencyType?.Title == "Visitor")
                        {
                            if (Nationality != null)
                            {
                                _NationalityID = Nationality.id;
                            }
                            _PassportNumberor_DocumentNumber = PassportNumber;
                            EmirateID = "";
                        }
                        else if (ResidencyType?.Title == "Local")
                        {
                            _PassportNumberor_DocumentNumber = "";
                            // If no country has code ARE, Nationality and NationalityID stay as
                            // they were.
                            var t = Countries.Where(x => x.Title == "ARE").FirstOrDefault();

                            if (t != null)
                            {
                                Nationality = t;
                                NationalityID = Nationality.id;
                            }

                        }

                        // UserName falls back to the email, and a null Settings.UserProfile throws
                        // here and is reported by the catch. PassportNumber is sent in preference
                        // to DocumentNumber whenever it is non-null. Gender.id must parse as an
                        // integer. FullName joins the three names with single spaces, so first
                        // "A", second null and last "C" give "A  C", with two spaces.
                        var profile = new UserProfile
                        {
                            Email = _Email,
                            UserName = Settings.UserProfile.UserName ?? _Email,
                            MobileNumber = SelectedPhonePrefix.Name + Mobilenumber,
                            AddressFlatDetails = Address,
                            PassportNumber = PassportNumber ?? DocumentNumber,
                            Emirate = Emirate.id ?? EmirateList.FirstOrDefault().id,
                            HomePhoneNumber = PhoneNumber,
                            EmiratesIdNumber = EmirateID.ToString(),
                            Gender = !string.IsNullOrEmpty(Gender.id) ? int.Parse(Gender.id) : 0,
                            ResidentialStatus = ResidencyType.Title,
                            UaeResident = ResidencyType.Title == "Resident",
                            FirstNameEN = FirstName,
                            LastNameEN = LastName,
                            SecondNameEN = SecondName,
                            NationalityId = NationalityID ?? Nationality?.id,
                            FullName = $"{FirstName} {SecondName} {LastName}"
                        };
                        // A null result counts as failure and is only written to the console, with
                        // no alert.
                        var t4 = await UsersController.UpdateUserProfile(profile);
                        if (t4 != null)
                        {
                            CallApi.Hide();
                            // Broadcasts the message "LoadData" with the string "update" as
                            // sender.
                            MessagingCenter.Send<string>("update", "LoadData");

                            // UAE Pass users are marked logged in, in secure storage and in
                            // Settings. Their user name is stored when present, the email is kept
                            // in Settings, the stored password is set to empty and
                            // DataManager<bool> is cleared. The absolute URI then replaces the
                            // navigation stack with the dashboard.
                            if (Settings.ISLogedInByUAEPass)
                            {
                                DataManager<bool>.Instance.DeleteAll();
                                CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                Settings.ISLogedIn = true;
                                CrossSecureStorage.Current.SetValue(Settings.loggedinKey, "true");
                                if (!string.IsNullOrEmpty(profile.UserName))
                                {
                                    CrossSecureStorage.Current.SetValue(Settings.UserNameKey, profile.UserName);
                                }
                                Settings.email = profile.Email;
                                CrossSecureStorage.Current.SetValue(Settings.PasswordKey, string.Empty);
                                await _navigationService.NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                            }
                            else
                            {
                                // Other users are marked logged in and the modal page on top of
                                // the stack is closed.
                                Settings.ISLogedIn = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                            }
                        }
                        else
                        {
                            Console.WriteLine("Not Update the data");
                        }
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, String.Format("{0} ", message), Resources.ApplicationResource.OK);
                    }
                    CallApi.Hide();
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CheckClickable();
                CallApi.Hide();
            }
        }

        #region UserProfile Json

        /// <summary>
        /// The Title values here are the strings every residency comparison in this class uses, so
        /// they must stay in step with those checks.
        /// </summary>
        private void loadResidency()
        {
            if(Settings.IsNewUser == true)
            {
                // New users are offered only Visitor, DocumentHolderOnly and PassportHolderOnly.
                // Resident and Local are missing, so those statuses cannot be matched later during
                // this load.
                ResidencyTypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(
                   new List<LookupsJsonModel>()
                   {
                     new LookupsJsonModel {id="2",arabicName= "زائر",englishName="Visitor",Title="Visitor"},
                     new LookupsJsonModel {id="3",arabicName= " حامل وثائق فقط",englishName="Document Holder Only",Title="DocumentHolderOnly"},
                     new LookupsJsonModel {id="4",arabicName= "حامل جواز السفر فقط",englishName="Passport Holder Only",Title="PassportHolderOnly"},
                   }));
                ShowValidationResidency = true;
            }
            else
            {
                // Existing users get all five types, with ids 1 to 5. Assigning the property
                // reruns the visibility rules for the current ResidencyType.
                ResidencyTypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(
                   new List<LookupsJsonModel>()
                   {
                     new LookupsJsonModel {id="1",arabicName= "مقيم",englishName="Resident",Title="Resident"},
                     new LookupsJsonModel {id="2",arabicName= "زائر",englishName="Visitor",Title="Visitor"},
                     new LookupsJsonModel {id="3",arabicName= " حامل وثائق فقط",englishName="Document Holder Only",Title="DocumentHolderOnly"},
                     new LookupsJsonModel {id="4",arabicName= "حامل جواز السفر فقط",englishName="Passport Holder Only",Title="PassportHolderOnly"},
                     new LookupsJsonModel {id="5",arabicName= "مواطن",englishName="Local",Title="Local"},
                   }));
                ShowValidationResidency = false;
            }
            

            // Writes the number of residency options to the console: 3 for new users and 5
            // otherwise.
            Console.WriteLine(ResidencyTypeList.Count());
        }
        /// <summary>
        /// Fills the form from Settings.UserProfile. When IsRegistration is set and the login came
        /// through UAE Pass, it first rebuilds that profile from Settings.UAEPassUserInfo. An
        /// exception is reported and can leave the fields partly filled.
        /// </summary>
        public async Task GetUserProfile()
        {
            try
            {
                var t1 = await UsersController.GetUserProfile();

                // The flag is cleared before anything else, so a failure further down does not
                // repeat this path.
                if (IsRegistration == true)
                {
                    IsRegistration = false;
                    string PhoneNumberData = "";
                    string mobile = "";
                    string areaCode = "";

                    // The branch tests use the raw Mobile value, not the stripped copy. So a value
                    // with a leading "+" or with dashes matches no branch and keeps the stripped
                    // digits with an empty areaCode.
                    if (!string.IsNullOrEmpty(Settings.UAEPassUserInfo.Mobile))
                    {
                        mobile = Settings.UAEPassUserInfo.Mobile.Replace("-", "").Replace("+", "").Trim();
                        if ((Settings.UAEPassUserInfo.Mobile.Length == 10) && (Settings.UAEPassUserInfo.Mobile.StartsWith("05")))
                        {
                            // For "0501234567" (10 characters starting "05"), areaCode becomes
                            // "050" and mobile becomes "1234567".
                            areaCode = Settings.UAEPassUserInfo.Mobile.Substring(0, 3);
                            var t = PhonePrefix.Where(x => x.Name == areaCode).FirstOrDefault();
                            if (t == null)
                            {
                                // A prefix not in the list is appended with id "8" and selected,
                                // so save can prepend it again.
                                var s = new LookupsUiModel { id = "8", Name = areaCode };
                                PhonePrefix.Add(s);
                                SelectedPhonePrefix = s;
                            }
                            else
                            {
                                SelectedPhonePrefix = t;
                            }
                            mobile = Settings.UAEPassUserInfo.Mobile.Substring(3);
                        }
                        else if (Settings.UAEPassUserInfo.Mobile.StartsWith("00971"))
                        {
                            // For "00971501234567", areaCode is "0" plus "50", giving "050", and
                            // the remainder from index 7 is "1234567". Unlike the first branch, an
                            // unknown prefix leaves the selection unchanged but still goes into
                            // the stored number.
                            areaCode = "0" + Settings.UAEPassUserInfo.Mobile.Substring(5, 2);
                            var t = PhonePrefix.Where(x => x.Name == areaCode).FirstOrDefault();
                            if (t != null)
                            {
                                SelectedPhonePrefix = t;
                            }
                            mobile = Settings.UAEPassUserInfo.Mobile.Substring(7);
                        }
                        else if (Settings.UAEPassUserInfo.Mobile.StartsWith("971"))
                        {
                            // For "971501234567", areaCode is "0" plus "50", giving "050", and the
                            // remainder from index 5 is "1234567".
                            areaCode = "0" + Settings.UAEPassUserInfo.Mobile.Substring(3, 2);
                            var t = PhonePrefix.Where(x => x.Name == areaCode).FirstOrDefault();
                            if (t != null)
                            {
                                SelectedPhonePrefix = t;
                            }
                            mobile = Settings.UAEPassUserInfo.Mobile.Substring(5);
                        }
                    }
                    else
                    {
                        // With no mobile, the empty or null value is kept as the telephone number
                        // instead.
                        PhoneNumberData = Settings.UAEPassUserInfo.Mobile;
                    }

                    if (Settings.ISLogedInByUAEPass)
                    {
                        string cofl = "";
                        // The English nationality must be present, but the match uses
                        // NationalityAR against the country code held in Title. cofl stays empty
                        // when nothing matches.
                        if (!string.IsNullOrEmpty(Settings.UAEPassUserInfo.NationalityEn))
                        {
                            var nationality = Countries.Where(x => x.Title == Settings.UAEPassUserInfo.NationalityAR).FirstOrDefault();
                            if (nationality != null)
                            {
                                Nationality = nationality;
                                cofl = nationality.id.ToString();
                            }
                        }

                        // Replaces the stored profile with one built from UAE Pass data. Gender is
                        // 1 only for "male" in any letter case and 2 otherwise, including when it
                        // is missing. Both resident flags are true only when NationalityAR is ARE.
                        // ResidentialStatus takes whatever ResidencyType holds at this point.
                        Settings.UserProfile = new UserProfile
                        {
                            LastNameEN = Settings.UAEPassUserInfo.LastNameEN,
                            FirstNameEN = Settings.UAEPassUserInfo.FirstNameEN,
                            Email = Settings.UAEPassUserInfo.Email,
                            Uuid = Settings.UAEPassUserInfo.Uuid,
                            MobileNumber = areaCode + mobile,
                            Gender = (Settings.UAEPassUserInfo.Gender ?? "").ToLower() == "male" ? 1 : 2,
                            TelephoneNumber = PhoneNumberData,
                            FullName = Settings.UAEPassUserInfo.FullNameEN,
                            NationalityAr = Settings.UAEPassUserInfo.NationalityAR,
                            UAEPassuserType = Settings.UAEPassUserInfo.UserType,
                            ResidentialStatus = ResidencyType.Title,
                            EmiratesIdNumber = Settings.UAEPassUserInfo.Idn,
                            IsResidence = Settings.UAEPassUserInfo.NationalityAR == "ARE",
                            UaeResident = Settings.UAEPassUserInfo.NationalityAR == "ARE",
                            NationalityId = cofl,
                            Channel = "UAEPASSMOBILE"
                        };
                    }

                }

                UserProfile = Settings.UserProfile;
                // With no stored profile, or a blank email, the email is hidden.
                ShowEmail = !string.IsNullOrWhiteSpace(UserProfile?.Email) ? true : false;
                if (UserProfile != null)
                {
                    // Reset here, but LoadData overwrites it right after this method returns.
                    IsUAEPass = false;
                    // Emirate becomes null when no emirate id matches, and ValidData then reports
                    // the emirate as missing.
                    if (!string.IsNullOrEmpty(UserProfile.Emirate))
                        Emirate = EmirateList?.FirstOrDefault(item => item.id == UserProfile?.Emirate);

                    FirstName = UserProfile?.FirstName;
                    SecondName = UserProfile?.SecondName;
                    LastName = UserProfile?.LastName;
                    Email = UserProfile?.Email;
                    PhoneNumber = UserProfile?.TelephoneNumber;
                    // Same splitting as the registration path, but applied to the stripped value.
                    // For example, "+971-50-1234567" becomes "971501234567" and splits into prefix
                    // "050" and "1234567". An unknown prefix leaves the selection unchanged, and a
                    // number matching no pattern leaves Mobilenumber as it was.
                    if (!string.IsNullOrEmpty(UserProfile.MobileNumber))
                    {
                        UserProfile.MobileNumber = UserProfile?.MobileNumber.Replace("-", "").Replace("+", "").Trim();
                        if ((UserProfile.MobileNumber.Length == 10) && (UserProfile.MobileNumber.StartsWith("05")))
                        {
                            string areaCode = UserProfile.MobileNumber.Substring(0, 3);
                            var t = PhonePrefix.Where(x => x.Name == areaCode).FirstOrDefault();
                            if (t != null)
                            {
                                SelectedPhonePrefix = t;
                            }
                            Mobilenumber = UserProfile.MobileNumber.Substring(3);
                        }
                        else if (UserProfile.MobileNumber.StartsWith("00971"))
                        {
                            string areaCode = "0" + UserProfile.MobileNumber.Substring(5, 2);
                            var t = PhonePrefix.Where(x => x.Name == areaCode).FirstOrDefault();
                            if (t != null)
                            {
                                SelectedPhonePrefix = t;
                            }
                            Mobilenumber = UserProfile.MobileNumber.Substring(7);
                        }
                        else if (UserProfile.MobileNumber.StartsWith("971"))
                        {
                            string areaCode = "0" + UserProfile.MobileNumber.Substring(3, 2);
                            var t = PhonePrefix.Where(x => x.Name == areaCode).FirstOrDefault();
                            if (t != null)
                            {
                                SelectedPhonePrefix = t;
                            }
                            Mobilenumber = UserProfile.MobileNumber.Substring(5);
                        }
                    }
                    else
                    {
                        // Reached only when MobileNumber is null or empty, so Mobilenumber takes
                        // that value.
                        Mobilenumber = UserProfile.MobileNumber;
                    }
                    Address = UserProfile?.AddressFlatDetails;
                    if (!string.IsNullOrEmpty(UserProfile.ResidentialStatus))
                    {
                        // Takes the first entry, in list order, whose Title contains the stored
                        // status. No match leaves ResidencyType null. The single stored
                        // PassportNumber feeds DocumentNumber or PassportNumber depending on the
                        // result.
                        ResidencyType = ResidencyTypeList.FirstOrDefault(item => item.Title.Contains(UserProfile?.ResidentialStatus));
                        if (ResidencyType?.Title == "DocumentHolderOnly")
                        {
                            DocumentNumber = UserProfile?.PassportNumber;
                        }
                        if (ResidencyType?.Title == "PassportHolderOnly" || ResidencyType?.Title == "Visitor")
                        {
                            PassportNumber = UserProfile?.PassportNumber;
                        }
                    }

                    EmirateID = UserProfile?.EmiratesIdNumber;
                    // NationalityAr, when present, is matched against the country code in Title
                    // and takes precedence over the id. Either lookup yields null when nothing
                    // matches.
                    if (!string.IsNullOrEmpty(UserProfile.NationalityId))
                    {
                        if (UserProfile?.NationalityAr != null)
                        {
                            Nationality = Countries.Where(item => item.Title == UserProfile?.NationalityAr).FirstOrDefault();
                        }
                        else
                        {
                            Nationality = Countries.Where(item => item.id == UserProfile?.NationalityId).FirstOrDefault();
                        }
                    }
                    // A Gender of 0 keeps the current selection. A value absent from GenderList
                    // sets it to null.
                    if (UserProfile.Gender != 0)
                        Gender = GenderList.FirstOrDefault(item => item.id == UserProfile.Gender.ToString());

                    // Fallback when no residency matched but an Emirates ID and a nationality id
                    // exist: code ARE gives Local and any other nationality gives Resident. With
                    // the new-user list neither entry exists, so ResidencyType stays null.
                    if (ResidencyType == null && !string.IsNullOrEmpty(UserProfile.EmiratesIdNumber) && !string.IsNullOrEmpty(UserProfile.NationalityId))
                    {
                        var nationality = Countries?.Where(item => item.Title == Nationality?.Title).FirstOrDefault();
                        if (nationality?.Title == "ARE")
                        {
                            ResidencyType = ResidencyTypeList.FirstOrDefault(Item => Item.Title == "Local");
                        }
                        else
                        {
                            ResidencyType = ResidencyTypeList.FirstOrDefault(Item => Item.Title == "Resident");
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                CommonUtils.ReportException(Ex);
            }
        }

        /// <summary>
        /// Checks fields in a fixed order and returns false with the message for the first failure:
        /// names, gender, emirate, mobile, optional home phone, residency, then the identity fields
        /// that residency requires. An exception is reported and becomes the generic SomethingWrong
        /// message.
        /// </summary>
        bool ValidData(out string Message)
        {
            try
            {
                bool IsValid = true;
                Message = "";
                if (string.IsNullOrEmpty(FirstName))
                {
                    Message = Resources.ApplicationResource.Validation_FirstName;
                    IsValid = false;
                    return IsValid;
                }
                if (string.IsNullOrEmpty(LastName))
                {
                    Message = Resources.ApplicationResource.Validation_LastName;
                    IsValid = false;
                    return IsValid;
                }
                if (Gender == null)
                {
                    Message = Resources.ApplicationResource.Validation_Gender;
                    IsValid = false;
                    return IsValid;
                }
                // An id of "0" counts as no selection, here and for emirate, residency and
                // nationality below.
                if (string.IsNullOrEmpty(Gender.id) || Gender.id == "0")
                {
                    Message = Resources.ApplicationResource.Validation_Gender;
                    IsValid = false;
                    return IsValid;
                }
                if (Emirate == null)
                {
                    Message = Resources.ApplicationResource.Validation_Emirate;
                    IsValid = false;
                    return IsValid;
                }
                if (string.IsNullOrEmpty(Emirate.id) || Emirate.id == "0")
                {
                    Message = Resources.ApplicationResource.Validation_Emirate;
                    IsValid = false;
                    return IsValid;
                }

                // The prefix and the local part are validated as one string, such as "050" +
                // "1234567". The same message is used whether Mobilenumber is empty or malformed.
                if (!ValidationUtils.isValidMobile(SelectedPhonePrefix.Name + Mobilenumber))
                {
                    if (string.IsNullOrEmpty(Mobilenumber))
                    {
                        Message = Resources.ApplicationResource.Validation_mobileNumber;
                    }
                    else
                    {
                        Message = Resources.ApplicationResource.Validation_mobileNumber;
                    }
                    IsValid = false;
                    return IsValid;
                }
                // The home phone is optional and is checked only when something was entered.
                if (!string.IsNullOrEmpty(PhoneNumber) && !ValidationUtils.isValidPhone(PhoneNumber))
                {
                    Message = Resources.ApplicationResource.Validation_ValidPhoneNumber;
                    IsValid = false;
                    return IsValid;
                }
                if (ResidencyType == null)
                {
                    Message = Resources.ApplicationResource.Enter_ResidencyType;
                    IsValid = false;
                    return IsValid;
                }
                if (ResidencyType != null)
                {
                    if (string.IsNullOrEmpty(ResidencyType.id) || ResidencyType.id == "0")
                    {
                        Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.ResidencyType;
                        IsValid = false;
                        return IsValid;
                    }



                    if (ResidencyType?.Title == "Resident")
                    {

                        // Resident and Local both need an Emirates ID.
                        if (string.IsNullOrEmpty(EmirateID))
                        {
                            Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.EmirateID;
                            IsValid = false;
                            return IsValid;
                        }
                        // Passes when at least 15 characters remain after removing dashes and the
                        // raw value starts with "784". "784-1234-1234567-1" leaves 15 characters
                        // and passes, while a value with a leading dash fails the start check.
                        if ((EmirateID.Replace("-", "").Length < 15) || !EmirateID.StartsWith("784"))
                        {
                            Message = Resources.ApplicationResource.Valid_emirateid;
                            IsValid = false;
                            return IsValid;
                        }

                        // Resident also needs a nationality with a real id.
                        if (Nationality == null)
                        {
                            Message = Resources.ApplicationResource.Validation_Nationality;
                            IsValid = false;
                            return IsValid;
                        }
                        if (string.IsNullOrEmpty(Nationality.id) || Nationality.id == "0")
                        {
                            Message = Resources.ApplicationResource.Validation_Nationality;
                            IsValid = false;
                            return IsValid;
                        }

                    }
                    else if (ResidencyType?.Title == "Local")
                    {
                        // Local needs only the Emirates ID, because save supplies the nationality
                        // from the country with code ARE.
                        if (string.IsNullOrEmpty(EmirateID))
                        {
                            Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.EmirateID;
                            IsValid = false;
                            return IsValid;
                        }
                        if ((EmirateID.Replace("-", "").Length < 15) || !EmirateID.StartsWith("784"))
                        {
                            Message = Resources.ApplicationResource.Valid_emirateid;
                            IsValid = false;
                            return IsValid;
                        }
                    }
                    else if (ResidencyType?.Title == "Visitor")
                    {
                        // Visitor needs a passport number and a nationality with a real id.
                        if (string.IsNullOrEmpty(PassportNumber))
                        {
                            Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.Passport;
                            IsValid = false;
                            return IsValid;
                        }
                        if (Nationality == null)
                        {
                            Message = Resources.ApplicationResource.Validation_Nationality;
                            IsValid = false;
                            return IsValid;
                        }
                        if (Nationality.id == "0" || string.IsNullOrEmpty(Nationality.id))
                        {
                            Message = Resources.ApplicationResource.Validation_Nationality;
                            IsValid = false;
                            return IsValid;
                        }
                    }
                    else if (ResidencyType?.Title == "PassportHolderOnly")
                    {
                        // PassportHolderOnly needs only the passport number.
                        if (string.IsNullOrEmpty(PassportNumber))
                        {
                            Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.Passport;
                            IsValid = false;
                            return IsValid;
                        }
                    }
                    else if (ResidencyType?.Title == "DocumentHolderOnly")
                    {
                        // DocumentHolderOnly needs only the document number.
                        if (string.IsNullOrEmpty(DocumentNumber))
                        {
                            Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.DocumentNumber;
                            IsValid = false;
                            return IsValid;
                        }
                    }
                    else
                    {
                        // A Title outside the five known values fails here.
                        Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.ResidencyType;
                        IsValid = false;
                        return IsValid;
                    }
                }
                else
                {
                    Message = Resources.ApplicationResource.GmMessage + ' ' + Resources.ApplicationResource.ResidencyType;
                    IsValid = false;
                    return IsValid;
                }
                return IsValid;
            }
            catch (Exception ext)
            {
                CommonUtils.ReportException(ext);

                Message = Resources.ApplicationResource.SomethingWrong;
                return false;
            }
        }

        /// <summary>
        /// Returns the first item whose ID equals the given value, or null when none does.
        /// </summary>
        public SystemCodes GetSelectedItemFromCollection(List<SystemCodes> collection, int? ID)
        {
            return collection.FirstOrDefault(x => x.ID.Equals(ID));
        }
        #endregion UserProfile Json ends

        #region Multi-Lingual Implementation 
        /// <summary>
        /// Read once from Settings.SavedLanguage when the class is first used, so later changes to
        /// the saved language are not reflected here.
        /// </summary>
        public static string Language = Settings.SavedLanguage;
        #endregion Multi-Lingual Implementation
    }
}
