/*
 * Drives the second step of a higher-education form. It loads study-level and country lookups,
 * restores earlier answers from the shared AppClient.CashedHigherEducationModel, and checks the
 * required fields. On continue it copies the answers into _Model and the cache, then navigates to
 * HigherEducationStep3 with _Model under the key "Step2". The cache is what lets the form come
 * back filled in when the page is built again, so FillModel has to run before leaving the step for
 * the answers to survive. Closing asks the user to confirm and then resets navigation to the
 * dashboard.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using JaldeZo.Model;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Bindable state for the step: each property pairs a backing field with SetProperty and an
    /// extra RaisePropertyChanged under the same name, and both lookup lists start as empty
    /// collections so bindings have something to show before any load finishes.
    /// </summary>
    class HigherEducationStep2ViewModel : ViewModelBase
    {
        
        public PageNavigationService _navigationService;
        private IPageDialogService _pageDialogService;

        #region Service

        #endregion

        #region Declaration

        int _previousStudyLevelId;
        ObservableCollection<Helpers.SystemCodes> _StudyLevelList = new ObservableCollection<Helpers.SystemCodes>();
        Helpers.SystemCodes _SelectedStudyLevel;
        string _previousInstituteName;
        string _previousMajorName;
        int? _isPreviousCertificateAttested;
        string _transferInstituteName;
        int _transferCountryId;
        ObservableCollection<Helpers.SystemCodes> _transferCountryList = new ObservableCollection<Helpers.SystemCodes>();
        Helpers.SystemCodes _SelectedtransferCountry;
        string _transferHours;


        #endregion

        #region Properties Declaration

        public int previousStudyLevelId
        {
            get => _previousStudyLevelId;
            set
            {
                SetProperty(ref _previousStudyLevelId, value);
                RaisePropertyChanged("previousStudyLevelId");
            }
        }
        public ObservableCollection<Helpers.SystemCodes> StudyLevelList
        {
            get => _StudyLevelList;
            set
            {
                SetProperty(ref _StudyLevelList, value);
                RaisePropertyChanged("StudyLevelList");
            }
        }
        public Helpers.SystemCodes SelectedStudyLevel
        {
            get => _SelectedStudyLevel;
            set
            {
                SetProperty(ref _SelectedStudyLevel, value);
                RaisePropertyChanged("SelectedStudyLevel");
            }
        }
        public string previousInstituteName
        {
            get => _previousInstituteName;
            set
            {
                SetProperty(ref _previousInstituteName, value);
                RaisePropertyChanged("previousInstituteName");
            }
        }
        public string previousMajorName
        {
            get => _previousMajorName;
            set
            {
                SetProperty(ref _previousMajorName, value);
                RaisePropertyChanged("previousMajorName");
            }
        }
        public int? isPreviousCertificateAttested
        {
            get => _isPreviousCertificateAttested;
            set
            {
                SetProperty(ref _isPreviousCertificateAttested, value);
                RaisePropertyChanged("isPreviousCertificateAttested");
            }
        }
        public string transferInstituteName
        {
            get => _transferInstituteName;
            set
            {
                SetProperty(ref _transferInstituteName, value);
                RaisePropertyChanged("transferInstituteName");
            }
        }
        public int transferCountryId
        {
            get => _transferCountryId;
            set
            {
                SetProperty(ref _transferCountryId, value);
                RaisePropertyChanged("transferCountryId");
            }
        }
        public ObservableCollection<Helpers.SystemCodes> transferCountryList
        {
            get => _transferCountryList;
            set
            {
                SetProperty(ref _transferCountryList, value);
                RaisePropertyChanged("transferCountryList");
            }
        }
        public Helpers.SystemCodes SelectedtransferCountry
        {
            get => _SelectedtransferCountry;
            set
            {
                SetProperty(ref _SelectedtransferCountry, value);
                RaisePropertyChanged("SelectedtransferCountry");
            }
        }
        public string transferHours
        {
            get => _transferHours;
            set
            {
                SetProperty(ref _transferHours, value);
                RaisePropertyChanged("transferHours");
            }
        }
        public Command CloseService { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Lookup source for both loaders; each call passes a key string ("study-levels" or
        /// "countries") that selects which list comes back.
        /// </summary>
        LookupsBL Lookups_BL = new LookupsBL();

        /// <summary>
        /// Starts both lookup loads without awaiting them and then restores the cached answers, so
        /// the restore may run before the lists have been filled.
        /// </summary>
        public HigherEducationStep2ViewModel(IPageDialogService pageDialogService, PageNavigationService navigationService) : base(null)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            Title = Helpers.Settings.HigherEducationTitel;
            LoadPreviousStudyLevel();
            CloseService = new Command(CloseServiceMethod);

            LoadCountrylist();
            // A null cache means no earlier visit saved answers, so every field keeps its default.
            if (AppClient.CashedHigherEducationModel != null)
            {
                // The selection is looked up in StudyLevelList by ID so it becomes one of the
                // list's own items; FirstOrDefault yields null when no item carries the cached ID,
                // which leaves nothing selected instead of throwing.
                SelectedStudyLevel = AppClient.CashedHigherEducationModel.SelectedStudyLevel != null ? StudyLevelList.Where(x => x.ID == AppClient.CashedHigherEducationModel.SelectedStudyLevel.ID).FirstOrDefault() : null;
                previousInstituteName = AppClient.CashedHigherEducationModel.previousInstituteName;
                previousMajorName = AppClient.CashedHigherEducationModel.previousMajorName;
                isPreviousCertificateAttested = AppClient.CashedHigherEducationModel?.isPreviousCertificateAttested;
                transferInstituteName = AppClient.CashedHigherEducationModel.transferInstituteName;
                // Same ID lookup as for the study level, this time against transferCountryList.
                SelectedtransferCountry = AppClient.CashedHigherEducationModel.SelectedtransferCountry != null ? transferCountryList.Where(x => x.ID == AppClient.CashedHigherEducationModel.SelectedtransferCountry.ID).FirstOrDefault() : null;
                transferHours = AppClient.CashedHigherEducationModel.transferHours;
            }
            
        }

        /// <summary>
        /// Bound through CloseService; the alert is raised on the main thread because it shows UI,
        /// and the lambda is async so the yes/no answer can be awaited before acting.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () => {
                var close = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

                if (close)
                {
                    // An absolute URI makes Prism reset the navigation stack, so the dashboard
                    // becomes the only page and the form cannot be reached with back navigation.
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }

            });
        }
        #endregion
        /// <summary>
        /// Moves on only when ValidateControls passes; otherwise it shows the message of the first
        /// failing check and stays on this page.
        /// </summary>
        private async void btn_Continue_click()
        {
            var _validation = "";
            if (ValidateControls(out _validation))
            {
                NavigationParameters Parameters = new NavigationParameters();
                // FillModel has to run before the parameter is added so that _Model and the cache
                // both carry the current answers into step 3.
                this.FillModel();
                Parameters.Add("Step2", this._Model);
                await _navigationService.NavigateAsync("HigherEducationStep3", Parameters);
            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, _validation, ApplicationResource.OK);
            }

        }
        /// <summary>
        /// GoBackAsync is not awaited, and FillModel is not called, so values entered since the
        /// last FillModel are not cached when going back.
        /// </summary>
        private void btn_back_click()
        {
            _navigationService.GoBackAsync();
        }
        /// <summary>
        /// fills model for  navigation
        /// </summary>
        public void FillModel()
        {
           
            // IDs are taken from the selected items rather than from the int ID properties; the
            // null-conditional gives a null ID when nothing is selected, e.g. no country chosen
            // gives transferCountryId null.
            _Model.previousStudyLevelId = this.SelectedStudyLevel?.ID;
            _Model.SelectedStudyLevel = this.SelectedStudyLevel;
            _Model.previousInstituteName = previousInstituteName;
            _Model.previousMajorName = previousMajorName;
            _Model.isPreviousCertificateAttested = isPreviousCertificateAttested;
            _Model.transferInstituteName = transferInstituteName;
            _Model.transferCountryId = this.SelectedtransferCountry?.ID;
            _Model.SelectedtransferCountry = this.SelectedtransferCountry;
            _Model.transferHours = this.transferHours;

            // Creates the shared cache on first use so revisits and later steps have one object to
            // read and write.
            if (AppClient.CashedHigherEducationModel == null)
            {
                AppClient.CashedHigherEducationModel = new AttestationsModel();
            }
            // Mirrors what went into _Model, including the selected objects, which the constructor
            // matches back to list items by ID.
            AppClient.CashedHigherEducationModel.previousStudyLevelId = this.SelectedStudyLevel?.ID;
            AppClient.CashedHigherEducationModel.SelectedStudyLevel = this.SelectedStudyLevel;
            AppClient.CashedHigherEducationModel.previousInstituteName = previousInstituteName;
            AppClient.CashedHigherEducationModel.previousMajorName = previousMajorName;
            AppClient.CashedHigherEducationModel.isPreviousCertificateAttested = isPreviousCertificateAttested;
            AppClient.CashedHigherEducationModel.transferInstituteName = transferInstituteName;
            AppClient.CashedHigherEducationModel.transferCountryId = this.SelectedtransferCountry?.ID;
            AppClient.CashedHigherEducationModel.SelectedtransferCountry = this.SelectedtransferCountry;
            AppClient.CashedHigherEducationModel.transferHours = this.transferHours;
        }
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so ErrorMsg holds exactly one
        /// message; attestation, transfer institute and transfer hours are not checked and may stay
        /// empty.
        /// </summary>
        public bool ValidateControls(out string ErrorMsg)
        {
            var RValue = true;
            ErrorMsg = "";
            // IsNullOrEmpty lets a whitespace-only name pass; it reads the backing field, which
            // the property getter returns unchanged.
            if (string.IsNullOrEmpty(this._previousInstituteName))
            {
                ErrorMsg = ApplicationResource.Validation_PreviousInstitute;
                RValue = false;
                return RValue;
            }

            // An ID of 0 counts as no choice, the same as a null selection.
            if (this.SelectedStudyLevel == null || this.SelectedStudyLevel.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_StudyLevel;
                RValue = false;
                return RValue;
            }

            if (string.IsNullOrEmpty(this._previousMajorName))
            {
                ErrorMsg = ApplicationResource.Validation_major;
                RValue = false;
                return RValue;
            }


            // The transfer country is required even though the other transfer fields are not.
            if (this.SelectedtransferCountry == null || this.SelectedtransferCountry.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_Country;
                RValue = false;
                return RValue;
            }

            return RValue;
        }
        #region load lookups
        /// <summary>
        /// async void, so the constructor cannot await it and any exception from the lookup call is
        /// not returned to a caller.
        /// </summary>
        private async void LoadPreviousStudyLevel()
        {
            var _list = await Lookups_BL.Attestations_GetLookup("study-levels");
            // A null or empty result leaves the current list untouched, so the picker keeps its
            // earlier items or stays empty.
            if (_list != null && _list.Count > 0)
            {
                // Each lookup becomes a SystemCodes whose Name is the Arabic name when the saved
                // language is "ar" and the English name for any other value; the whole collection
                // is replaced through the setter so bindings are notified.
                StudyLevelList = new ObservableCollection<Helpers.SystemCodes>(_list.Select(x => new Helpers.SystemCodes { ID = x.id, Name = Settings.SavedLanguage == "ar" ? x.arabicName : x.englishName }));
            }
        }
        /// <summary>
        /// Returns a Task, but the constructor discards it, so this load also runs without being
        /// awaited.
        /// </summary>
        private async Task LoadCountrylist()
        {
            var _list = await Lookups_BL.Attestations_GetLookup("countries");
            if (_list != null && _list.Count > 0)
            {
                transferCountryList = new ObservableCollection<Helpers.SystemCodes>(_list.Select(x => new Helpers.SystemCodes { ID = x.id, Name = Settings.SavedLanguage == "ar" ? x.arabicName : x.englishName }));
            }
        }
        #endregion

    }

}
