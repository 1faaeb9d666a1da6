/*
 * Runs the first step of a higher-education attestation form. The constructor starts three lookup
 * loads from LookupsBL (institutes, study levels and majors); each load fills a bound list with
 * Arabic or English names, depending on SavedLanguage. On Save, ValidateControls checks the
 * selections and inputs in a fixed order and stops at the first failure, which is shown in an
 * alert. FillModel then copies the values into _Model, which is passed to "HigherEducationStep2"
 * under the key "Step1". Back only returns to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Navigation;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Resources;
using Prism.Services;
using Xamarin.Forms;
using Prism.Commands;

namespace JaldeZo.ViewModels
{
    class HigherEducationStep1ViewModel : ViewModelBase
    {
        public PageNavigationService _navigationService;
        IPageDialogService _pageDialogService;
        /// <summary>
        /// At constructor time this flag still holds its initializer value of false, so the three
        /// loads always run. btn_Continue_click sets it after starting navigation.
        /// </summary>
        bool IsIntialized=false;
        private LookupsBL Lookups_BL = new LookupsBL();

        #region Binding Props
        /// <summary>
        /// FillModel reads SelectedInstitute.ID, not this property. The same applies to
        /// studyLevelId and majorId.
        /// </summary>
        private int _instituteId;
        public int instituteId { get => _instituteId; set => SetProperty(ref _instituteId, value); }
        /// <summary>
        /// The lists start as empty, non-null collections. The load methods add to these same
        /// instances, so bound pickers update as each item arrives.
        /// </summary>
        private ObservableCollection<SystemCodes> _InstituteList = new ObservableCollection<SystemCodes>();
        public ObservableCollection<SystemCodes> InstituteList
        {
            get { return _InstituteList; }
            set
            {
                // The explicit RaisePropertyChanged sends a second notification for the same name,
                // and it does so even when SetProperty saw no change.
                SetProperty(ref _InstituteList, value);
                RaisePropertyChanged("InstituteList");
            }
        }

        private SystemCodes _SelectedInstitute;
        public SystemCodes SelectedInstitute
        {
            get { return _SelectedInstitute; }
            set { SetProperty(ref _SelectedInstitute, value); }
        }
        
        private int _studyLevelId;
        public int studyLevelId { get => _studyLevelId; set => SetProperty(ref _studyLevelId, value); }
        private string _numberOfDocuments;
        public string numberOfDocuments { get => _numberOfDocuments; set => SetProperty(ref _numberOfDocuments, value); }
        private ObservableCollection<SystemCodes> _StudyLevelList = new ObservableCollection<SystemCodes>();
        public ObservableCollection<SystemCodes> StudyLevelList
        {
            get { return _StudyLevelList; }
            set
            {
                SetProperty(ref _StudyLevelList, value);
                RaisePropertyChanged("StudyLevelList");
            }
        }

        private SystemCodes _SelectedStudyLevel;
        public SystemCodes SelectedStudyLevel
        {
            get { return _SelectedStudyLevel; }
            set { SetProperty(ref _SelectedStudyLevel, value); }
        }
        
        private int _majorId;
        public int majorId { get => _majorId; set => SetProperty(ref _majorId, value); }
        private ObservableCollection<SystemCodes> _MajorList = new ObservableCollection<SystemCodes>();
        public ObservableCollection<SystemCodes> MajorList
        {
            get { return _MajorList; }
            set
            {
                SetProperty(ref _MajorList, value);
                RaisePropertyChanged("MajorList");
            }
        }

        private SystemCodes _SelectedMajor;
        public SystemCodes SelectedMajor
        {
            get { return _SelectedMajor; }
            set
            {
                SetProperty(ref _SelectedMajor, value);
                RaisePropertyChanged("SelectedMajor");
            }
        }
        private string _graduatedYear;
        public string graduatedYear { get => _graduatedYear; set => SetProperty(ref _graduatedYear, value); }
        private string _studentId;
        public string studentId { get => _studentId; set => SetProperty(ref _studentId, value); }
        private int _purposeOfAttestation;
        public int purposeOfAttestation { get => _purposeOfAttestation; set => SetProperty(ref _purposeOfAttestation, value); }
      
        #endregion Binding Props
        #region Commands
        private DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand =>
          _SaveCommand ?? (_SaveCommand = new DelegateCommand(() =>
          {
              btn_Continue_click();
          }));

        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand =>
          _BackCommand ?? (_BackCommand = new DelegateCommand(() =>
          {
              btn_back_click();
          }));

        #endregion Commands
       
        /// <summary>
        /// Passes null to the base constructor and keeps the injected navigation service in its own
        /// field. The load methods are async void, so construction finishes before any list is
        /// filled.
        /// </summary>
        public HigherEducationStep1ViewModel(IPageDialogService pageDialogService, PageNavigationService navigationService) :base (null)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            Title=Settings.HigherEducationTitel;
            
            if (!IsIntialized)
            {
                LoadInstitutes();
                LoadStudyLevel();
                LoadMajor();
            }
            

        }
        #region Button's Event

        /// <summary>
        /// The error alert is not awaited, so the method returns while the alert is still showing.
        /// FillModel must run after validation, because it reads the IDs of the three selections
        /// without checking for null.
        /// </summary>
        private void btn_Continue_click()
        {
           
            string ErrorMsg;
            if (!ValidateControls(out ErrorMsg))
            {
                _pageDialogService.DisplayAlertAsync(Title, ErrorMsg, "OK");
                return;
            }
            // NavigateAsync is started without awaiting, and IsIntialized is set right after the
            // call returns.
            NavigationParameters parameters = new NavigationParameters();
            FillModel();
            parameters.Add("Step1", _Model);
            _navigationService.NavigateAsync("HigherEducationStep2", parameters);
            IsIntialized = true;
        }
        private void btn_back_click()
        {
            _navigationService.GoBackAsync();
        }
        #endregion Button's Event

        /// <summary>
        /// Creates _Model only on first use and overwrites its fields on later calls, so returning
        /// and saving again updates the same object. Call it only after ValidateControls succeeds;
        /// otherwise a null selection throws here.
        /// </summary>
        public void FillModel()
        {
            if (_Model==null)
            {
                _Model = new AttestationsModel();
            }
            _Model.instituteId = SelectedInstitute.ID;
            _Model.studyLevelId = SelectedStudyLevel.ID;
            _Model.majorId = SelectedMajor.ID;
            _Model.graduatedYear = graduatedYear;
            _Model.studentId = studentId;
            _Model.purposeOfAttestation = purposeOfAttestation;
            _Model.numberOfDocuments = numberOfDocuments;
        }

        /// <summary>
        /// Returns on the first failing rule, so only one message is shown at a time. A selection
        /// with ID 0 counts as no selection. For example, graduatedYear "202" passes the empty
        /// check but fails the length check, and "0" fails the first check. The length check counts
        /// characters only, so "abcd" passes. numberOfDocuments is checked only for empty, so "0"
        /// passes, while studentId rejects both an empty value and "0".
        /// </summary>
        public bool ValidateControls(out string ErrorMsg)
        {
            bool blnResult = true;
            ErrorMsg = "";
            if(_SelectedInstitute==null || _SelectedInstitute.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_EducationalEstablishment;
                blnResult = false;
                return blnResult;
            }
            if (_SelectedStudyLevel == null || _SelectedStudyLevel.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_StudyLevel;
                blnResult = false;
                return blnResult;
            }
            if (_SelectedMajor == null || _SelectedMajor.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_major;
                blnResult = false;
                return blnResult;
            }
            if (String.IsNullOrEmpty(_graduatedYear) || _graduatedYear == "0")
            {
                ErrorMsg = ApplicationResource.Validation_GraduatedYear;
                blnResult = false;
                return blnResult;
            }
            if (_graduatedYear.Length < 4)
            {
                ErrorMsg = ApplicationResource.Validation_YearLength;
                blnResult = false;
                return blnResult;
            }
            if (String.IsNullOrEmpty(_numberOfDocuments))
            {
                ErrorMsg = ApplicationResource.Validation_numberOfDocuments;
                blnResult = false;
                return blnResult;
            }
            if (String.IsNullOrEmpty(_studentId) || _studentId == "0")
            {
                ErrorMsg = ApplicationResource.Validation_studentId;
                blnResult = false;
                return blnResult;
            }
            
            return blnResult;
        }

        #region Load Methods
        /// <summary>
        /// A null or empty response leaves the list unchanged. Each item's ID comes from the lookup
        /// id, and its Name is arabicName when SavedLanguage is "ar" and englishName otherwise.
        /// </summary>
        async void LoadInstitutes()
        {
            List<lookup> objLstLog = await Lookups_BL.Attestations_GetLookup("institutes");
            if (objLstLog != null)
            {
                if (objLstLog.Count > 0)
                {
                    foreach (lookup objSector in objLstLog)
                    {
                        _InstituteList.Add(new SystemCodes()
                        {
                            ID = objSector.id
                            ,
                            Name = Settings.SavedLanguage == "ar" ? objSector.arabicName : objSector.englishName
                        });
                    }
                }
            }
        }
        /// <summary>
        /// The list is cleared before the request, so it stays empty while the lookup runs. The
        /// default requests "study-levels/0", and a null argument concatenates as empty, giving
        /// "study-levels/".
        /// </summary>
        public async void LoadStudyLevel(int? InstituteID = 0)
        {
            StudyLevelList.Clear();
           
            List<lookup> objLstLog = await Lookups_BL.Attestations_GetLookup("study-levels/" + InstituteID);
            if (objLstLog != null)
            {
                if (objLstLog.Count > 0)
                {
                    foreach (lookup objSector in objLstLog)
                    {
                        StudyLevelList.Add(new SystemCodes()
                        {
                            ID = objSector.id
                            ,
                            Name = Settings.SavedLanguage == "ar" ? objSector.arabicName : objSector.englishName
                        });
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the path from both arguments: the defaults give "majors/0/0", and institute 3
        /// with study level 2 gives "majors/3/2". The list is cleared before the request, as in
        /// LoadStudyLevel.
        /// </summary>
        public async void LoadMajor(int? insitute_ID = 0, int? StudyLevel_ID = 0)
        {
            MajorList.Clear();
            List<lookup> objLstLog = await Lookups_BL.Attestations_GetLookup("majors/" + insitute_ID + "/" + StudyLevel_ID);
            if (objLstLog != null)
            {
                if (objLstLog.Count > 0)
                {
                    foreach (lookup objSector in objLstLog)
                    {
                        MajorList.Add(new SystemCodes()
                        {
                            ID = objSector.id
                            ,
                            Name = Settings.SavedLanguage == "ar" ? objSector.arabicName : objSector.englishName
                        });
                    }
                }
            }
        }
        #endregion Load Methods
    }
}
