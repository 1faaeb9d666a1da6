/*
 * Drives the applicant-details step of the higher-education form. It loads nationality, emirate
 * and mobile-code lookups, restores earlier answers from AppClient.CashedHigherEducationModel, and
 * exposes SaveCommand and BackCommand for the page. On save it first copies the answers into
 * _Model and the shared cache, then validates them and shows the first failing message. Each
 * loader checks connectivity before calling the lookup service. Selections are restored by
 * matching cached IDs against the loaded lists, so the restore depends on what those lists hold
 * when the constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Plugin.Connectivity;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Flurl.Http;
using JaldeZo.Model;
using Prism.Commands;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Bindable state for the step; like step 2 it reads and writes the same cached
    /// AttestationsModel, so answers entered here outlive the page instance.
    /// </summary>
    class HigherEducationStep3ViewModel : ViewModelBase
    {
        
        public PageNavigationService _navigationService;
        public IPageDialogService _pageDialogService;
        #region Service
        /// <summary>
        /// Backing fields for the bound properties; nationalityId and emirateId sit beside the
        /// selections, but FillModel takes its IDs from SelectedNationality and SelectedEmirate.
        /// </summary>
        string _applicantName;
        int? _genderId;
        int _nationalityId;
        string _idNumber;
        string _phoneCode;
        string _phoneNumber;
        string _mobileCode;
        Helpers.SystemCodes _SelectedMobileCode;
        string _mobileNumber;
        string _poBox;
        int _emirateId;
        Helpers.SystemCodes _SelectedEmirate;
        Helpers.SystemCodes _SelectedNationality;
        #endregion

        #region Properties Declaration
        public Command CloseService { get; set; }

        #endregion

        #region Properties

        public string applicantName
        {
            get => _applicantName;
            set
            {
                SetProperty(ref _applicantName, value);
                RaisePropertyChanged("applicantName");
            }
        }
        public int? genderId
        {
            get => _genderId;
            set
            {
                SetProperty(ref _genderId, value);
                RaisePropertyChanged("genderId");
            }
        }
        public int nationalityId
        {
            get => _nationalityId;
            set
            {
                SetProperty(ref _nationalityId, value);
                RaisePropertyChanged("nationalityId");
            }
        }
        public string idNumber
        {
            get => _idNumber;
            set
            {
                SetProperty(ref _idNumber, value);
                RaisePropertyChanged("idNumber");
            }
        }
        public string phoneCode
        {
            get => _phoneCode;
            set
            {
                SetProperty(ref _phoneCode, value);
                RaisePropertyChanged("phoneCode");
            }
        }
        public string phoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value);
                RaisePropertyChanged("phoneNumber");
            }
        }
        public string mobileCode
        {
            get => _mobileCode;
            set
            {
                SetProperty(ref _mobileCode, value);
                RaisePropertyChanged("mobileCode");
            }
        }
        /// <summary>
        /// Starts empty so the picker has a collection before LoadMobileCodeList replaces it.
        /// </summary>
        ObservableCollection<Helpers.SystemCodes> _mobileCodeList = new ObservableCollection<Helpers.SystemCodes>();
        public ObservableCollection<Helpers.SystemCodes> mobileCodeList
        {
            get => _mobileCodeList;
            set
            {
                SetProperty(ref _mobileCodeList, value);
                RaisePropertyChanged("mobileCodeList");
                RaisePropertyChanged("mobileCodeList");
            }
        }
        public Helpers.SystemCodes SelectedMobileCode
        {
            get => _SelectedMobileCode;
            set
            {
                SetProperty(ref _SelectedMobileCode, value);
                RaisePropertyChanged("SelectedMobileCode");
            }
        }
        public string mobileNumber
        {
            get => _mobileNumber;
            set
            {
                SetProperty(ref _mobileNumber, value);
                RaisePropertyChanged("mobileNumber");
            }
        }
        public string poBox
        {
            get => _poBox;
            set
            {
                SetProperty(ref _poBox, value);
                RaisePropertyChanged("poBox");
            }
        }
        public int emirateId
        {
            get => _emirateId;
            set
            {
                SetProperty(ref _emirateId, value);
                RaisePropertyChanged("emirateId");
            }
        }
        ObservableCollection<Helpers.SystemCodes> _EmirateList = new ObservableCollection<Helpers.SystemCodes>();
        public ObservableCollection<Helpers.SystemCodes> EmirateList
        {
            get => _EmirateList;
            set
            {
                SetProperty(ref _EmirateList, value);
                RaisePropertyChanged("EmirateList");
            }
        }
        public Helpers.SystemCodes SelectedEmirate
        {
            get => _SelectedEmirate;
            set
            {
                SetProperty(ref _SelectedEmirate, value);
                RaisePropertyChanged("SelectedEmirate");
            }
        }
        ObservableCollection<Helpers.SystemCodes> _NationalityList = new ObservableCollection<Helpers.SystemCodes>();
        public ObservableCollection<Helpers.SystemCodes> NationalityList
        {
            get => _NationalityList;
            set
            {
                SetProperty(ref _NationalityList, value);
                RaisePropertyChanged("NationalityList");
            }
        }
        public Helpers.SystemCodes SelectedNationality
        {
            get => _SelectedNationality;
            set
            {
                SetProperty(ref _SelectedNationality, value);
                RaisePropertyChanged("SelectedNationality");
            }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Lookups_BL serves all three loaders, each passing its own key string.
        /// </summary>
        ServiceInquiryBL ServiceInquiryBL_BL = new ServiceInquiryBL();
        LookupsBL Lookups_BL = new LookupsBL();
        DelegateCommand _SaveCommand;
        /// <summary>
        /// Created on first read and reused afterwards, so the page always binds to the same
        /// command instance.
        /// </summary>
        public DelegateCommand SaveCommand =>
_SaveCommand ??
(_SaveCommand = new DelegateCommand(() =>
{
    btn_Submit_click();
}));


        /// <summary>
        /// Same lazy creation as SaveCommand; runs btn_back_click.
        /// </summary>
        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand =>
_BackCommand ??
(_BackCommand = new DelegateCommand(() =>
{
    btn_back_click();
}));
        /// <summary>
        /// Starts the three loaders without awaiting them and then restores the cached answers;
        /// mobileCode itself is not restored as text, only SelectedMobileCode by ID, and FillModel
        /// rebuilds the code string from that selection.
        /// </summary>
        public HigherEducationStep3ViewModel(IPageDialogService pageDialogService, PageNavigationService navigationService) : base(null)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            CloseService = new Command(CloseServiceMethod);
            Title = Helpers.Settings.HigherEducationTitel;
            LoadNationalityList();
            LoadEmirateList();
            LoadMobileCodeList();
            if (AppClient.CashedHigherEducationModel != null)
            {
                applicantName = AppClient.CashedHigherEducationModel.applicantName;
                genderId = AppClient.CashedHigherEducationModel.genderId;
                // Matching by ID makes the selection one of NationalityList's own items; with no
                // match, including an empty list, the selection becomes null.
                SelectedNationality = AppClient.CashedHigherEducationModel.SelectedNationality != null ? NationalityList.Where(item => item.ID == AppClient.CashedHigherEducationModel.SelectedNationality.ID).FirstOrDefault() : null;
                idNumber = AppClient.CashedHigherEducationModel.idNumber;
                phoneCode = AppClient.CashedHigherEducationModel.phoneCode;
                phoneNumber = AppClient.CashedHigherEducationModel.phoneNumber;
                mobileNumber = AppClient.CashedHigherEducationModel.mobileNumber;
                poBox = AppClient.CashedHigherEducationModel.poBox;
                // Same ID matching for the emirate, against EmirateList.
                SelectedEmirate = AppClient.CashedHigherEducationModel.SelectedEmirate != null ? EmirateList.Where(item => item.ID == AppClient.CashedHigherEducationModel.SelectedEmirate.ID).FirstOrDefault() : null;
                // Same ID matching for the mobile code, against mobileCodeList.
                SelectedMobileCode = AppClient.CashedHigherEducationModel.SelectedMobileCode != null ? mobileCodeList.Where(item => item.ID == AppClient.CashedHigherEducationModel.SelectedMobileCode.ID).FirstOrDefault() : null;
            }

        }

        /// <summary>
        /// A yes answer resets the stack to the dashboard through an absolute URI, so back
        /// navigation cannot return into the form.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () => {
                var close = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

                if (close)
                {
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }

            });
        }

        #endregion
        /// <summary>
        /// FillModel runs before validation, so the cache keeps what was typed even when a check
        /// fails and the page is later left or rebuilt.
        /// </summary>
        private async void btn_Submit_click()
        {
            var _validation = "";
            FillModel();
            if (ValidateControls(out _validation))
            {
              
            }
            else
            {
                // The error title comes first, then the message set by ValidateControls.
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, _validation, ApplicationResource.OK);
            }

        }
        /// <summary>
        /// Goes back without calling FillModel, so changes made since the last save attempt are not
        /// cached.
        /// </summary>
        private void btn_back_click()
        {
            _navigationService.GoBackAsync();
        }
        /// <summary>
        /// Stops at the first failing check, in this order: applicant name, nationality, ID number,
        /// mobile code, mobile number, combined mobile validity, emirate. Phone code, phone number,
        /// PO box and gender are not checked.
        /// </summary>
        public bool ValidateControls(out string ErrorMsg)
        {
            var RValue = true;
            ErrorMsg = "";
            if (string.IsNullOrEmpty(this._applicantName))
            {
                ErrorMsg = ApplicationResource.Validation_ApplicantName;
                RValue = false;
                return RValue;
            }
            if (SelectedNationality == null || SelectedNationality.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_Nationality;
                RValue = false;
                return RValue;
            }
            // The literal "0" is rejected like an empty value; any other text passes, since no
            // format is checked here.
            if (string.IsNullOrEmpty(this.idNumber) || this.idNumber == "0")
            {
                ErrorMsg = ApplicationResource.Validation_IDnumber;
                RValue = false;
                return RValue;
            }
            if (_SelectedMobileCode == null || _SelectedMobileCode.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_mobileCode;
                RValue = false;
                return RValue;
            }
            // Same rule as the ID number: empty or exactly "0" fails, and the format is checked by
            // the next step.
            if (string.IsNullOrEmpty(this._mobileNumber) || _mobileNumber == "0")
            {
                ErrorMsg = ApplicationResource.Validation_mobileNumber;
                RValue = false;
                return RValue;
            }
            // Validates code and number together. The code's Name is "0" plus its ID, so a code
            // with ID 50 and number "1234567" is checked as "0501234567". A null selection cannot
            // reach this point because the mobile-code check above already returned.
            if (!ValidationUtils.isValidMobile(this.SelectedMobileCode?.Name + _mobileNumber))
            {
                ErrorMsg = ErrorMsg = ApplicationResource.Validation_ValidmobileNumber;
                RValue = false;
                return RValue;
            }

            // Reads the backing field; an ID of 0 counts as no emirate, like a null selection.
            if (_SelectedEmirate == null || _SelectedEmirate.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_Emirate;
                RValue = false;
                return RValue;
            }

            return RValue;
        }
       
        /// <summary>
        /// fills model for  navigation
        /// </summary>
        public void FillModel()
        {

            // _Model and the cache receive the same values; a missing nationality or emirate gives
            // an ID of 0 here, not null.
            _Model.applicantName = applicantName;
            _Model.genderId = genderId;
            _Model.nationalityId = this.SelectedNationality != null ? this.SelectedNationality?.ID : 0;
            _Model.idNumber = idNumber;
            _Model.phoneCode = phoneCode;
            _Model.phoneNumber = phoneNumber;
            // The code string is rebuilt from the ID with a leading "0", e.g. ID 55 gives "055",
            // matching the Name built in LoadMobileCodeList; no selection gives an empty string.
            _Model.mobileCode = SelectedMobileCode!=null?"0"+ _SelectedMobileCode?.ID.ToString():"";
            _Model.mobileNumber = mobileNumber;
            _Model.SelectedEmirate = SelectedEmirate;
            _Model.SelectedNationality = SelectedNationality;
            _Model.poBox = poBox;
            _Model.emirateId = this.SelectedEmirate != null ? this.SelectedEmirate?.ID : 0;

            // Creates the shared cache if no earlier step has done so.
            if (AppClient.CashedHigherEducationModel == null)
            {
                AppClient.CashedHigherEducationModel = new AttestationsModel();
            }
            AppClient.CashedHigherEducationModel.applicantName = applicantName;
            AppClient.CashedHigherEducationModel.genderId = genderId;
            AppClient.CashedHigherEducationModel.nationalityId = this.SelectedNationality != null ? this.SelectedNationality.ID : 0;
            AppClient.CashedHigherEducationModel.idNumber = idNumber;
            AppClient.CashedHigherEducationModel.phoneCode = phoneCode;
            AppClient.CashedHigherEducationModel.phoneNumber = phoneNumber;
            AppClient.CashedHigherEducationModel.mobileCode = SelectedMobileCode != null ? "0" + _SelectedMobileCode?.ID.ToString() : "";
            AppClient.CashedHigherEducationModel.mobileNumber = mobileNumber;
            AppClient.CashedHigherEducationModel.SelectedEmirate = SelectedEmirate;
            AppClient.CashedHigherEducationModel.SelectedNationality = SelectedNationality;
            AppClient.CashedHigherEducationModel.poBox = poBox;
            AppClient.CashedHigherEducationModel.emirateId = this.SelectedEmirate != null ? this.SelectedEmirate.ID : 0;
            // The cache also keeps the selected mobile-code object, which the constructor uses to
            // restore SelectedMobileCode by ID.
            AppClient.CashedHigherEducationModel.SelectedMobileCode = SelectedMobileCode;

        }

        #region Lookups
        /// <summary>
        /// When offline it shows an alert and returns with the list untouched; each loader checks
        /// on its own, so an offline start raises one alert per loader.
        /// </summary>
        private async Task LoadNationalityList()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }

            var _list = await Lookups_BL.Attestations_GetLookup("nationalities");

            // A null or empty result leaves NationalityList as it was.
            if (_list != null && _list.Count > 0)
            {
                var _data = new List<Helpers.SystemCodes>();

                foreach (lookup lookup in _list)
                {
                    // Name follows the saved language: the Arabic name for "ar", the English name
                    // for anything else.
                    _data.Add(new Helpers.SystemCodes
                    {
                        ID = lookup.id,
                        Name = Settings.SavedLanguage == "ar" ? lookup.arabicName : lookup.englishName,
                    });
                }

                // Replaced as a whole through the setter so bindings see the new list.
                NationalityList = new ObservableCollection<Helpers.SystemCodes>(_data);
            }
        }

        private async Task LoadEmirateList()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }

            // Same pattern as the nationality loader, using the "emirates" key.
            var _list = await Lookups_BL.Attestations_GetLookup("emirates");

            if (_list != null && _list.Count > 0)
            {
                var _data = new List<Helpers.SystemCodes>();

                foreach (lookup lookup in _list)
                {
                    _data.Add(new Helpers.SystemCodes
                    {
                        ID = lookup.id,
                        Name = Settings.SavedLanguage == "ar" ? lookup.arabicName : lookup.englishName,
                    });
                }

                EmirateList = new ObservableCollection<Helpers.SystemCodes>(_data);
            }
        }
        private async Task LoadMobileCodeList()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }

            // Same connectivity check and replace-on-success pattern, using the "mobileCodes" key.
            var _list = await Lookups_BL.Attestations_GetLookup("mobileCodes");
            if (_list != null && _list.Count > 0)
            {
                var _data = new List<Helpers.SystemCodes>();

                foreach (lookup lookup in _list)
                {
                    // Name ignores the language and is "0" plus the ID, e.g. 52 gives "052";
                    // ValidateControls joins this prefix to the typed number.
                    _data.Add(new Helpers.SystemCodes
                    {
                        ID = lookup.id,
                        Name ="0"+ lookup.id.ToString(),
                    });
                }

                mobileCodeList = new ObservableCollection<Helpers.SystemCodes>(_data);
            }
        }

        /// <summary>
        /// A static field initializer reads Settings.SavedLanguage once, when the type is
        /// initialized, so a later language change is not reflected in this value.
        /// </summary>
        public static string Language = Settings.SavedLanguage;


        #endregion
    }
}
