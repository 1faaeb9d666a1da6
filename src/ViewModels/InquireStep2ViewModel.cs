/*
 * Backs the second step of an educational-institution inquiry. Here the user picks a study level,
 * type, programme and country, and types the institution name, major, credit hours, years and
 * semesters. Four lookup lists are fetched by key from LookupsBL and turned into SystemCodes
 * entries in the saved language. On continue, ValidateControls checks the fields in a fixed order,
 * and FillModel copies them into the model handed over from step 1 and into the app-wide
 * AppClient.CashedInquireModel before that model goes to InquireStep3. The constructor reads the
 * cached model back, so returning to this step shows the earlier entries.
 */
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Resources;
using Prism.Commands;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using PageNavigationService = Prism.Navigation.PageNavigationService;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// View model for the step-two form; its properties go through SetProperty so bound pickers and
    /// entries see every change.
    /// </summary>
    internal class InquireStep2ViewModel : ViewModelBase
    {
        /// <summary>
        /// Set to true once navigation to step 3 has been awaited after a successful continue.
        /// </summary>
        bool IsIntialized;
        #region Services
        /// <summary>
        /// Used for the forward and back steps of the inquiry; closing the service resolves its own
        /// navigation service from the container instead.
        /// </summary>
        public PageNavigationService _navigationService;
        private IPageDialogService _pageDialogService;
        public Command CloseService { get; set; }
        private LookupsBL Lookups_BL = new LookupsBL();
        /// <summary>
        /// Model carried between steps: received from step 1 in OnNavigatingTo, filled by
        /// FillModel, then sent to step 3 under the key Step2Model2.
        /// </summary>
        public InquireEducationalInstitutesModel _Model;
        #endregion

        #region ---------- Properties ----------
        /// <summary>
        /// Backing fields start as new, empty objects rather than null, so the getters return a
        /// non-null value until a setter assigns null.
        /// </summary>
        public ObservableCollection<SystemCodes> _CountryList = new ObservableCollection<SystemCodes>();
        public SystemCodes _Country = new SystemCodes();
        public ObservableCollection<SystemCodes> _StudyTypeList = new ObservableCollection<SystemCodes>();
        public SystemCodes _StudyType = new SystemCodes();
        public ObservableCollection<SystemCodes> _StudyLevelList = new ObservableCollection<SystemCodes>();
        public SystemCodes _StudyLevel = new SystemCodes();
        public ObservableCollection<SystemCodes> _ProgrammeList = new ObservableCollection<SystemCodes>();
        public SystemCodes _Programme = new SystemCodes();
        private string _studyEducationalInstitutionName;
        private string _studyNumberOfCreditHours;
        private string _studyNumberOfSemesters;
        private string _studyNumberOfYears;
        private string _studyMajor;
        #endregion

        #region  -------------- Commands ----------------
        private DelegateCommand _SaveCommand;
        private DelegateCommand _BackCommand;
        #endregion

        public InquireStep2ViewModel(IPageDialogService pageDialogService, PageNavigationService navigationService) : base(null)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            this.Title = Settings.InquireServiceTitel;
            CloseService = new Command(CloseServiceMethod);
            // The four loads are started without awaiting; the restore below looks up the
            // selections in the lists as they stand at that moment.
            Loadprogrammes();
            LoadCountries();
            LoadStudyLevels();
            LoadStudyTypes();
            // A cached model exists only after FillModel has run on an earlier pass through this
            // step, so a first visit leaves the form empty.
            if (AppClient.CashedInquireModel != null)
            {
                studyEducationalInstitutionName = AppClient.CashedInquireModel.studyEducationalInstitutionName;
                studyNumberOfCreditHours = AppClient.CashedInquireModel.studyNumberOfCreditHours;
                // Selections are restored by matching the cached entry's ID against the loaded
                // list, so the picker gets an instance from its own list; a level with no match,
                // or with no cached level, becomes null.
                StudyLevel = (AppClient.CashedInquireModel.StudyLevel != null) ? StudyLevelList.Where(x => x.ID == AppClient.CashedInquireModel.StudyLevel.ID).FirstOrDefault() : null;
                StudyType = StudyTypeList.Where(x => x.ID == AppClient.CashedInquireModel.StudyType.ID).FirstOrDefault();
                Programme = (AppClient.CashedInquireModel.StudyProgramme != null) ? ProgrammeList.Where(x => x.ID == AppClient.CashedInquireModel.StudyProgramme.ID).FirstOrDefault() : null;
                studyMajor = AppClient.CashedInquireModel.studyMajor;
                studyNumberOfYears = AppClient.CashedInquireModel.studyNumberOfYears;
                studyNumberOfSemesters = AppClient.CashedInquireModel.studyNumberOfSemesters;
                // Country is cached only as the number studyCountryId, so it is matched by that
                // value rather than by a stored object.
                Country = CountryList.Where(x => x.ID == AppClient.CashedInquireModel.studyCountryId).FirstOrDefault();

            }
        }
        /// <summary>
        /// Asks for confirmation on the UI thread. On yes, it navigates to the absolute URI
        /// /DashboardPage, which in Prism replaces the whole navigation stack; on no, nothing
        /// changes.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (answer)
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", System.UriKind.Absolute));
                return;
            });
        }


        #region ---------- Properties ----------
        public ObservableCollection<SystemCodes> CountryList
        {
            get
            {
                return this._CountryList;
            }
            set
            {
                // SetProperty already raises CountryList when the reference changes; the extra
                // call raises it again even when the same collection is assigned.
                SetProperty(ref this._CountryList, value, "CountryList");
                RaisePropertyChanged(("CountryList"));

            }
        }
        public SystemCodes Country
        {
            get
            {
                return this._Country;
            }
            set
            {
                SetProperty(ref this._Country, value, "Country");
            }
        }
        public ObservableCollection<SystemCodes> StudyTypeList
        {
            get
            {
                return _StudyTypeList;
            }
            set
            {
                SetProperty(ref this._StudyTypeList, value, "StudyTypeList");
                RaisePropertyChanged(("StudyTypeList"));
            }
        }
        public SystemCodes StudyType
        {
            get
            {
                return this._StudyType;
            }
            set
            {
                SetProperty(ref this._StudyType, value, "StudyType");
                // Raises StudyType a second time, including when SetProperty found the value
                // unchanged.
                RaisePropertyChanged(("StudyType"));
            }
        }
        public ObservableCollection<SystemCodes> StudyLevelList
        {
            get
            {
                return this._StudyLevelList;
            }
            set
            {
                SetProperty(ref this._StudyLevelList, value, "StudyLevelList");
                RaisePropertyChanged(("StudyLevelList"));
            }
        }
        public SystemCodes StudyLevel
        {
            get
            {
                return this._StudyLevel;
            }
            set
            {
                SetProperty(ref this._StudyLevel, value, "StudyLevel");
            }
        }
        public ObservableCollection<SystemCodes> ProgrammeList
        {
            get
            {
                return _ProgrammeList;
            }
            set
            {
                SetProperty(ref this._ProgrammeList, value, "ProgrammeList");
                RaisePropertyChanged(("ProgrammeList"));
            }
        }
        public SystemCodes Programme
        {
            get
            {
                return this._Programme;
            }
            set
            {
                SetProperty(ref this._Programme, value, "Programme");
            }
        }
        public string studyEducationalInstitutionName
        {
            get
            {
                return this._studyEducationalInstitutionName;
            }
            set
            {
                SetProperty(ref this._studyEducationalInstitutionName, value, "studyEducationalInstitutionName");
            }
        }
        public string studyNumberOfCreditHours
        {
            get
            {
                return this._studyNumberOfCreditHours;
            }
            set
            {
                SetProperty(ref this._studyNumberOfCreditHours, value, "studyNumberOfCreditHours");
            }
        }
        public string studyNumberOfSemesters
        {
            get
            {
                return this._studyNumberOfSemesters;
            }
            set
            {
                SetProperty(ref this._studyNumberOfSemesters, value, "studyNumberOfSemesters");
            }
        }
        public string studyNumberOfYears
        {
            get
            {
                return this._studyNumberOfYears;
            }
            set
            {
                SetProperty(ref this._studyNumberOfYears, value, "studyNumberOfYears");
            }
        }
        public string studyMajor
        {
            get
            {
                return this._studyMajor;
            }
            set
            {
                SetProperty(ref this._studyMajor, value, "studyMajor");
            }
        }
        #endregion

        #region ---------- Commands ----------
        /// <summary>
        /// Created on first access and kept in the field, so each later read returns the same
        /// command instance to the binding.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_SaveCommand == null)
                {
                    _SaveCommand = new DelegateCommand(() =>
                    {
                        btn_Continue_click();
                    });
                }
                return _SaveCommand;
            }
        }

        /// <summary>
        /// Built the same lazy way as SaveCommand; it only runs btn_back_click.
        /// </summary>
        public DelegateCommand BackCommand
        {
            get
            {
                if (_BackCommand == null)
                {
                    _BackCommand = new DelegateCommand(() =>
                    {
                        btn_back_click();
                    });
                }
                return _BackCommand;
            }
        }

        /// <summary>
        /// Shows the busy indicator, validates, and on success fills the model and navigates to
        /// step 3. The indicator is hidden only after the navigation or the error alert has been
        /// awaited, so it stays up for the whole attempt.
        /// </summary>
        async void btn_Continue_click()
        {
            // The indicator is UI, so showing and hiding it are posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CallApi.Show();
            });

            string ErrorMsg = "";
            // ValidateControls stops at the first failing field, so each attempt shows at most one
            // message.
            if (ValidateControls(out ErrorMsg))
            {

                NavigationParameters parameter = new NavigationParameters();                
                // FillModel must run before the parameter is added because it creates _Model when
                // step 1 passed none; adding first would send null.
                FillModel();
                parameter.Add("Step2Model2", _Model);
                await _navigationService.NavigateAsync("InquireStep3", parameter);
                IsIntialized = true;
            }
            else
            {
                // The alert has only an OK button, and the user stays on this step.
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMsg, ApplicationResource.OK, null);
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                CallApi.Hide();
            });
        }

        void btn_back_click()
        {
            // Goes back one page; the returned task is not awaited.
            _navigationService.GoBackAsync();
        }
        #endregion

        #region ---------- General Methods ----------

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Takes the model sent by step 1 under Step1Model1. If the lookup yields null or an
            // object of another type, the as-cast gives null and the existing _Model is kept.
            _Model = parameters["Step1Model1"] as InquireEducationalInstitutesModel ?? _Model;
        }

        /// <summary>
        /// Copies the form into _Model as plain IDs, with 0 for no selection. It also copies it
        /// into AppClient.CashedInquireModel, which keeps the selected level, type and programme
        /// objects so the constructor can match them by ID later.
        /// </summary>
        public void FillModel()
        {
            if (_Model == null)
            {
                _Model = new InquireEducationalInstitutesModel();
            }
            _Model.studyEducationalInstitutionName = _studyEducationalInstitutionName;
            // Example: with Country null, studyCountryId becomes 0 instead of throwing.
            _Model.studyCountryId = Country != null ? Country.ID : 0;
            _Model.studyNumberOfCreditHours = _studyNumberOfCreditHours;
            _Model.studyLevelId = StudyLevel != null ? StudyLevel.ID : 0;
            _Model.studyTypeId = StudyType != null ? StudyType.ID : 0;
            _Model.studyProgramId = Programme != null ? Programme.ID : 0;
            _Model.studyMajor = _studyMajor;
            _Model.studyNumberOfYears = _studyNumberOfYears;
            _Model.studyNumberOfSemesters = _studyNumberOfSemesters;



            // The cache is shared app-wide, so creating it here lets a later visit to this step
            // restore the entries.
            if (AppClient.CashedInquireModel == null)
            {
                AppClient.CashedInquireModel = new InquireEducationalInstitutesModel();
            }
            AppClient.CashedInquireModel.studyEducationalInstitutionName = _studyEducationalInstitutionName;
            AppClient.CashedInquireModel.studyCountryId = Country != null ? Country.ID : 0;
            AppClient.CashedInquireModel.studyNumberOfCreditHours = _studyNumberOfCreditHours;
            AppClient.CashedInquireModel.studyLevelId = StudyLevel != null ? StudyLevel.ID : 0;
            AppClient.CashedInquireModel.StudyLevel = StudyLevel;
            AppClient.CashedInquireModel.StudyType = StudyType;
            AppClient.CashedInquireModel.StudyProgramme = Programme;
            AppClient.CashedInquireModel.studyMajor = _studyMajor;
            AppClient.CashedInquireModel.studyNumberOfYears = _studyNumberOfYears;
            AppClient.CashedInquireModel.studyNumberOfSemesters = _studyNumberOfSemesters;


        }

        /// <summary>
        /// Checks fields in this order: level, type, institution, country, credit hours, major,
        /// years, semesters, programme. It returns false with the first failing field's resource
        /// message; true means every check passed and ErrorMsg stays empty.
        /// </summary>
        public bool ValidateControls(out string ErrorMsg)
        {
            bool valid = true;

            ErrorMsg = "";

            // A selection counts as missing when it is null or its ID is 0, the value FillModel
            // also uses for no selection.
            if (StudyLevel == null || StudyLevel.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_StudyLevel;
                valid = false;
                return valid;
            }
            if (StudyType == null || StudyType.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_StudyType;
                valid = false;
                return valid;
            }

            if (string.IsNullOrEmpty(_studyEducationalInstitutionName))
            {
                ErrorMsg = ApplicationResource.Validation_EducationalInstitute;
                valid = false;
                return valid;
            }
            if (_Country == null || Country.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_Country;
                valid = false;
                return valid;
            }
            // Apart from empty, only the literal text "0" is rejected; the value is not parsed
            // here.
            if (string.IsNullOrEmpty(_studyNumberOfCreditHours) || _studyNumberOfCreditHours == "0")
            {
                ErrorMsg = ApplicationResource.Validation_numberOfCreditHours;
                valid = false;
                return valid;
            }
            if (string.IsNullOrEmpty(_studyMajor))
            {
                ErrorMsg = ApplicationResource.Validation_major;
                valid = false;
                return valid;
            }

            try
            {
                // Years must parse as an int from 1 to 9. For example, "0" fails because it is
                // below 1, "10" fails because it is above 9, and "4" passes.
                if (string.IsNullOrEmpty(studyNumberOfYears) || !int.TryParse(studyNumberOfYears, out int years) || years < 1 || years > 9)
                {
                    ErrorMsg = ApplicationResource.invalid_numberOfCreditHours;
                    valid = false;
                    return valid;
                }
            }
            catch (Exception)
            {

            }


            // Empty or "0" semesters get the missing-value message; anything else moves on to the
            // range check below.
            if (string.IsNullOrEmpty(studyNumberOfSemesters) || studyNumberOfSemesters == "0")
            {
                ErrorMsg = ApplicationResource.Validation_numberOfSemster;
                valid = false;
                return valid;
            }
            try
            {
                // Any int up to 4 passes: "4" is accepted, while "5" and "abc" fail with the
                // invalid-semesters message.
                if (!int.TryParse(studyNumberOfSemesters, out int semesters) || semesters > 4)
                {
                    ErrorMsg = ApplicationResource.InValidation_numberOfSemster;
                    valid = false;
                    return valid;
                }
            }
            catch (Exception)
            {

            }

            // Programme is checked last, so its message only appears once every other field is
            // valid.
            if (Programme == null || Programme.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_programme;
                valid = false;
                return valid;
            }

            return valid;
        }
        #endregion

        #region ---------------------- Fill Lookups ----------------------

        /// <summary>
        /// Fetches the countries lookup and builds entries named in Arabic when the saved language
        /// is "ar", and in English otherwise. Entries with id 0 are left out, and a null or empty
        /// result leaves CountryList unchanged.
        /// </summary>
        private async Task LoadCountries()
        {
            var dataList = await Lookups_BL.EduIns_GetLookup("countries");
            if (dataList != null && dataList.Count > 0)
            {
                List<SystemCodes> _CollectionList = new List<SystemCodes>();
                foreach (var item in dataList)
                {
                    if (item.id != 0)
                    {
                        _CollectionList.Add(new SystemCodes() { ID = item.id, Name = (Settings.SavedLanguage == "ar" ? item.arabicName : item.englishName) });
                        // The property is reassigned with a new collection after each added item,
                        // so after the last item it holds all of them, and each assignment
                        // notifies the bindings.
                        CountryList = new ObservableCollection<SystemCodes>(_CollectionList);
                    }
                }
            }
        }


        /// <summary>
        /// Same mapping as LoadCountries for the study-types lookup, except that entries with id 0
        /// are kept.
        /// </summary>
        private async Task LoadStudyTypes()
        {
            var dataList = await Lookups_BL.EduIns_GetLookup("study-types");
            if (dataList != null && dataList.Count > 0)
            {
                List<SystemCodes> _CollectionList = new List<SystemCodes>();
                foreach (var item in dataList)
                {
                    _CollectionList.Add(new SystemCodes() { ID = item.id, Name = (Settings.SavedLanguage == "ar" ? item.arabicName : item.englishName) });
                    StudyTypeList = new ObservableCollection<SystemCodes>(_CollectionList);
                }
            }
        }


        /// <summary>
        /// Same mapping for the study-levels lookup; a null or empty result leaves StudyLevelList
        /// as it was.
        /// </summary>
        private async Task LoadStudyLevels()
        {
            var dataList = await Lookups_BL.EduIns_GetLookup("study-levels");
            if (dataList != null && dataList.Count > 0)
            {
                List<SystemCodes> _CollectionList = new List<SystemCodes>();
                foreach (var item in dataList)
                {
                    _CollectionList.Add(new SystemCodes() { ID = item.id, Name = (Settings.SavedLanguage == "ar" ? item.arabicName : item.englishName) });
                    StudyLevelList = new ObservableCollection<SystemCodes>(_CollectionList);
                }
            }
        }

        /// <summary>
        /// Same mapping for the programs lookup, filling ProgrammeList one item at a time like the
        /// other loaders.
        /// </summary>
        private async Task Loadprogrammes()
        {
            var dataList = await Lookups_BL.EduIns_GetLookup("programs");
            if (dataList != null && dataList.Count > 0)
            {
                List<SystemCodes> _CollectionList = new List<SystemCodes>();
                foreach (var item in dataList)
                {
                    _CollectionList.Add(new SystemCodes() { ID = item.id, Name = (Settings.SavedLanguage == "ar" ? item.arabicName : item.englishName) });
                    ProgrammeList = new ObservableCollection<SystemCodes>(_CollectionList);
                }
            }
        }


        #endregion
    }
}
