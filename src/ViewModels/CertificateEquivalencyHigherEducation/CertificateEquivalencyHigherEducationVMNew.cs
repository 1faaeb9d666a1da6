/*
 * Runs a multi-step wizard for a higher-education certificate equivalency application. One view
 * model instance is handed to every step page and collects the categorizing choices, certificate
 * details, previous studies, travel records and personal data into an
 * EquivalencyHESubmitJsonModel. Init loads lookups, countries, the profile and any saved draft.
 * ContinueCommand validates the page being left, silently saves a draft and pushes the next page.
 * The institute, study area and start year together fetch a university category, which decides the
 * optional sections shown and checked. Saving, closing, submitting and resubmitting all rebuild
 * the request through PrepareSubmitDataModel.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Views.Services.CertificateEquivalencyHigherEducation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using JaldeZo.Model.EquivalencyHE;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Essentials;
using JaldeZo.Resources;
using System.Windows.Input;
using System.Collections.ObjectModel;
using JaldeZo.Model.JsonModels;
using Application = Xamarin.Forms.Application;
using UserProfile = JaldeZo.API.Model.UserProfile;
using Xamarin.Forms.Internals;
using JaldeZo.Views.Services.ConfirmationPage;
using JaldeZo.Views;
using Flurl.Http;
using JaldeZo.Models;

namespace JaldeZo.ViewModels.CertificateEquivalencyHigherEducation
{
    public class CertificateEquivalencyHigherEducationVMNew : newBaseViewModel
    {
        #region Variables

        /// <summary>
        /// Filled only by LoadDraft from the fetched draft. ProceedToPay and PaymentCallBack read
        /// its CRM id, so ProceedToPay does nothing until a draft has been loaded into this field.
        /// </summary>
        private ServiceDraftResponse _serviceDraftResponse;
        /// <summary>
        /// Name of the attachment configuration chosen by GetAttachmentConfig.
        /// PrepareSubmitDataModel and SubmitToReview copy it into documentsConfig, so it stays
        /// empty until the attachment step's configuration has been loaded.
        /// </summary>
        private string _configNameEn = string.Empty;
        /// <summary>
        /// Step count handed to the payment, confirmation and happiness meter pages. LoadDraft
        /// lowers it to 4 when the fetched draft reports the application as already paid.
        /// </summary>
        private int _totalSteps = 5;
        /// <summary>
        /// Id given to the extra "Other" entry that GetInstitutes adds to every institute list.
        /// Choosing that entry shows the free-text university name entry, and Validate(1) then
        /// requires a typed name.
        /// </summary>
        private int _instituteIdOtherOption = -99;
        /// <summary>
        /// Service id used to fetch service details, to create drafts and to load the attachment
        /// configuration.
        /// </summary>
        private string _serviceId;
        /// <summary>
        /// Backend request id passed in by the caller. Resubmission and both payment-saving
        /// callbacks send it along with the CRM id.
        /// </summary>
        private string _backendRequestId;

        /// <summary>
        /// Travel dates are typed as day-month-year digits, such as 05-03-2021, and converted by
        /// ReadTravelDetails with the invariant culture into the submit format, giving 05-Mar-2021.
        /// </summary>
        public string _travelUIDateFormat = "dd-MM-yyyy";
        public string _travelSubmitDateFormat = "dd-MMM-yyyy";
        public string _graduationFormat = "MM/yyyy";

        /// <summary>
        /// Bound by the page to start loading. It wraps Initialize, whose body runs only on the
        /// first call because of _isLoaded.
        /// </summary>
        public Prism.Commands.DelegateCommand Init;

        /// <summary>
        /// Used in view mode to move forward without validating or saving. The parameter is a step
        /// key such as "step1" naming the page being left.
        /// </summary>
        public DelegateCommand<object> ViewNextCommand { get; set; }

        #endregion Variables
        /// <summary>
        /// Adds a blank previous-certificate row, but only after the existing rows pass
        /// ValidatePreviousDetails(1).
        /// </summary>
        public ICommand AddMoreFieldsCommand { get; set; }
        /// <summary>
        /// Adds a blank travel row, but only after the existing rows pass
        /// ValidatePreviousDetails(2).
        /// </summary>
        public ICommand AddMoreTravelDetailFieldsCommand { get; set; }

        /// <summary>
        /// Each read of this expression-bodied property builds a new handler. The parameter is a
        /// step key such as "GoToStepTwo" handled by NavigateToSteps, and the delegate that
        /// receives an exception only hides the CallApi indicator.
        /// </summary>
        public DelegateCommand<object> ContinueCommand =>
                new BaseCommandHandler<object>(
                    (obj) =>
                    {
                        NavigateToSteps(obj);
                    },
                    () =>
                    {
                        return CommonUtils.IsNavigating;
                    },
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );

        /// <summary>
        /// Bound to GoToPreviousPage. A "FirstStep" parameter makes edit mode ask for confirmation
        /// before leaving.
        /// </summary>
        public ICommand BackButton { get; set; }
        /// <summary>
        /// Bound to CloseServiceMethod, which warns about unsaved changes by comparing the current
        /// model with the last saved draft JSON.
        /// </summary>
        public ICommand CloseService { get; set; }
        /// <summary>
        /// Opens the service card page in the browser, from the category sentence built by
        /// DisplayUniversityCategotyText.
        /// </summary>
        public ICommand ApplicationCategoryClickHereCommand { get; set; }
        public ICommand SubmitCommand { get; private set; }

        /// <summary>
        /// Payment path for a draft loaded by LoadDraft. It calls ProceedToPay, which uses
        /// _serviceDraftResponse and PaymentCallBack. ProceedToPayCommand instead uses
        /// _serviceDraft and SavePaymentDetail.
        /// </summary>
        public ICommand ProceedToPayCommandByEvnolor
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) =>
                    {
                        ProceedToPay(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        /// <summary>
        /// Category sentence built by DisplayUniversityCategotyText in the saved language. The two
        /// label flags below decide which label shows it.
        /// </summary>
        string _applicationCategoryText = null;
        public string ApplicationCategoryText
        {
            get { return _applicationCategoryText; }
            set
            {
                _applicationCategoryText = value;
                NotifyPropertyChanged(nameof(ApplicationCategoryText));
            }
        }

        /// <summary>
        /// Once a category has been shown, exactly one of the English and Arabic flags is true.
        /// GetInstituteCategory sets both to false whenever any of its three inputs is missing.
        /// </summary>
        bool _labelApplicationCategoryTextEnglishVisible;
        public bool LabelApplicationCategoryTextEnglishVisible
        {
            get { return _labelApplicationCategoryTextEnglishVisible; }
            set
            {
                _labelApplicationCategoryTextEnglishVisible = value;
                NotifyPropertyChanged(nameof(LabelApplicationCategoryTextEnglishVisible));
            }
        }

        bool _labelApplicationCategoryTextArabicVisible;
        public bool LabelApplicationCategoryTextArabicVisible
        {
            get { return _labelApplicationCategoryTextArabicVisible; }
            set
            {
                _labelApplicationCategoryTextArabicVisible = value;
                NotifyPropertyChanged(nameof(LabelApplicationCategoryTextArabicVisible));
            }
        }

        public int TotalSteps
        {
            get
            {
                return _totalSteps;
            }
            set
            {
                _totalSteps = value;
                NotifyPropertyChanged(nameof(TotalSteps));
            }
        }

        #region Step1

        /// <summary>
        /// Serialized SubmitJsonModel as it stood after the last successful save or draft load.
        /// CloseServiceMethod compares the current model with it to decide whether to ask before
        /// leaving. Null means nothing has been saved or loaded yet.
        /// </summary>
        string _lastSavedDraftJson;
        private ObservableCollection<LookupsUiModel> _years;
        public ObservableCollection<LookupsUiModel> Years
        {
            get
            {
                return _years;
            }
            set
            {
                // Null is ignored here and in most selection and text setters below. A lookup that
                // finds nothing, such as a FirstOrDefault miss while a draft is restored,
                // therefore keeps the previous value instead of clearing it.
                if (value == null)
                {
                    return;
                }

                _years = value;
                NotifyPropertyChanged(nameof(Years));
            }
        }

        /// <summary>
        /// Month lists hold ids and names "1" to "12" without zero padding, so draft restoring
        /// matches a saved month through its plain ToString, for example 3 matches "3".
        /// </summary>
        private ObservableCollection<LookupsUiModel> _studyStartMonthList;
        public ObservableCollection<LookupsUiModel> StudyStartMonthList
        {
            get
            {
                return _studyStartMonthList;
            }
            set
            {
                _studyStartMonthList = value;
                NotifyPropertyChanged(nameof(StudyStartMonthList));
            }
        }

        private LookupsUiModel _selectedStudyStartMonth;
        public LookupsUiModel SelectedStudyStartMonth
        {
            get
            {
                return _selectedStudyStartMonth;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedStudyStartMonth = value;
                NotifyPropertyChanged(nameof(SelectedStudyStartMonth));
            }
        }

        private ObservableCollection<LookupsUiModel> _studyStartYearList;
        public ObservableCollection<LookupsUiModel> StudyStartYearList
        {
            get
            {
                return _studyStartYearList;
            }
            set
            {
                _studyStartYearList = value;
                NotifyPropertyChanged(nameof(StudyStartYearList));
            }
        }

        private LookupsUiModel _selectedStudyStartYear;
        public LookupsUiModel SelectedStudyStartYear
        {
            get
            {
                return _selectedStudyStartYear;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedStudyStartYear = value;
                NotifyPropertyChanged(nameof(SelectedStudyStartYear));
                // The start year is one of the three inputs to the category lookup, so every
                // accepted change tries to fetch the category again.
                GetInstituteCategory();
            }
        }

        /// <summary>
        /// Fetches the category again when institute, study area and start year all have ids, then
        /// applies the visibility rules for it. If any input is missing, it only hides both
        /// category labels. The work is queued on the main thread and not awaited, so calling
        /// setters return before the lookup ends. Each id is parsed as an integer, and any
        /// exception is reported and shown as a server error.
        /// </summary>
        private void GetInstituteCategory()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (SelectedInstitute_CategorizingApplication != null && !string.IsNullOrWhiteSpace(SelectedInstitute_CategorizingApplication.id) &&
                                SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(SelectedStudyAreaCode.id) &&
                                SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(SelectedStudyStartYear.id))
                    {
                        // Arguments follow the overload's order of institute id, study area code
                        // and start year. For example, institute "120", area "7" and year "2015"
                        // become 120, 7 and 2015.
                        var response = await GetInstituteCategory(int.Parse(SelectedInstitute_CategorizingApplication.id), int.Parse(SelectedStudyAreaCode.id), int.Parse(SelectedStudyStartYear.id));

                        if (response != null)
                        {
                            SelectedUniversityCategory = response.categoryId;
                            ShowHideControlBasedOnUniversityCategory(SelectedUniversityCategory);
                        }
                        else
                        {
                            // On a null response the earlier category and section visibility stay
                            // as they were, and the user sees a server error.
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                        }
                    }
                    else
                    {
                        LabelApplicationCategoryTextEnglishVisible = false;
                        LabelApplicationCategoryTextArabicVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    CallApi.Hide();
                    CommonUtils.ReportException(ex);
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                }
            });
        }

        private ObservableCollection<LookupsUiModel> _studyEndMonthList;
        public ObservableCollection<LookupsUiModel> StudyEndMonthList
        {
            get
            {
                return _studyEndMonthList;
            }
            set
            {
                _studyEndMonthList = value;
                NotifyPropertyChanged(nameof(StudyEndMonthList));
            }
        }

        private LookupsUiModel _selectedStudyEndMonth;
        public LookupsUiModel SelectedStudyEndMonth
        {
            get
            {
                return _selectedStudyEndMonth;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedStudyEndMonth = value;
                NotifyPropertyChanged(nameof(SelectedStudyEndMonth));
            }
        }

        private ObservableCollection<LookupsUiModel> _studyEndYearList;
        public ObservableCollection<LookupsUiModel> StudyEndYearList
        {
            get
            {
                return _studyEndYearList;
            }
            set
            {
                _studyEndYearList = value;
                NotifyPropertyChanged(nameof(StudyEndYearList));
            }
        }

        private LookupsUiModel _selectedStudyEndYear;
        public LookupsUiModel SelectedStudyEndYear
        {
            get
            {
                return _selectedStudyEndYear;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedStudyEndYear = value;
                NotifyPropertyChanged(nameof(SelectedStudyEndYear));
            }
        }

        /// <summary>
        /// Fetched once by Initialize. Its ServiceSubCodes are searched for the fee name from
        /// GetServiceCode to find the payment sub code.
        /// </summary>
        private ServiceDetailsModel ServiceDetails { get; set; }

        /// <summary>
        /// Submits a new application once the attachments and the acknowledgement pass
        /// ValidateAttachments. See SubmitToReview.
        /// </summary>
        public DelegateCommand<object> SubmitToReviewCommand =>
                new BaseCommandHandler<object>(
                    (obj) =>
                    {
                        SubmitToReview(obj);
                    },
                    () =>
                    {
                        return CommonUtils.IsNavigating;
                    },
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );

        /// <summary>
        /// Used for a returned application. It checks attachments and re-uploaded documents, then
        /// sends an update tied to the backend request instead of a new submission.
        /// </summary>
        public DelegateCommand<object> ResubmitCommand =>
                new BaseCommandHandler<object>(
                    async (obj) =>
                    {
                        await ResubmitCommandExecute(obj);
                    },
                    () =>
                    {
                        return CommonUtils.IsNavigating;
                    },
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );

        /// <summary>
        /// Pays with the CRM id held in _serviceDraft. The payment result comes back through
        /// SavePaymentDetail.
        /// </summary>
        public DelegateCommand<object> ProceedToPayCommand =>
                new BaseCommandHandler<object>(
                    async (obj) =>
                    {
                        await ProceedToPayExecute(obj);
                    },
                    () =>
                    {
                        return CommonUtils.IsNavigating;
                    },
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );


        public ICommand SelectedStudyLevelChangedCommand
        {
            get
            {
                // Clears the IsSelected flag on the item passed in. A null item is ignored.
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        if (obj == null)
                        {
                            return;
                        }

                        obj.IsSelected = false;
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }
        public ICommand SelectedNationalityChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedNationalityChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        private void SelectedNationalityChanged(LookupsUiModel selected)
        {

        }

        public ICommand SelectedExamHeldCountryChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedExamHeldCountryChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        private void SelectedExamHeldCountryChanged(LookupsUiModel selected)
        {

        }

        public ICommand SelectedCountryOfStudyChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedCountryOfStudyChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }
        public ICommand SelectedStudyStartMonthListChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedStudyStartMonthListChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        public ICommand SelectedStudyStartYearChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedStudyStartYearChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }
        public ICommand SelectedStudyEndMonthChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedStudyEndMonthChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        public ICommand SelectedStudyEndYearChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedStudyEndYearChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        private void SelectedCountryOfStudyChanged(LookupsUiModel selected)
        {

        }

        private void SelectedStudyStartMonthListChanged(LookupsUiModel selected)
        {

        }

        private void SelectedStudyStartYearChanged(LookupsUiModel selected)
        {

        }

        private void SelectedStudyEndMonthChanged(LookupsUiModel selected)
        {

        }

        private void SelectedStudyEndYearChanged(LookupsUiModel selected)
        {

        }

        public ICommand SelectedUniversityChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedUniversityChanged(obj);
                    },
                    null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );
            }
        }

        private void SelectedUniversityChanged(LookupsUiModel selected)
        {

        }

        /// <summary>
        /// Set only by ShowHideControlBasedOnUniversityCategory, and true for category 4 and above.
        /// PrepareSubmitDataModel sends the exam country, and LoadDraftDataForPage2 restores it,
        /// only while this flag is true.
        /// </summary>
        bool _countryWhereWasExamWasHeldVisibility;
        public bool CountryWhereWasExamWasHeldVisibility
        {
            get
            {
                return _countryWhereWasExamWasHeldVisibility;
            }
            set
            {
                _countryWhereWasExamWasHeldVisibility = value;
                NotifyPropertyChanged(nameof(CountryWhereWasExamWasHeldVisibility));
            }
        }

        /// <summary>
        /// True for categories 3 and above. While it is true, Validate(2) requires an institute
        /// type and PrepareSubmitDataModel sends instituteTypeId.
        /// </summary>
        bool _typeOfInstituteVisibility;
        public bool TypeOfInstituteVisibility
        {
            get
            {
                return _typeOfInstituteVisibility;
            }
            set
            {
                _typeOfInstituteVisibility = value;
                NotifyPropertyChanged(nameof(TypeOfInstituteVisibility));
            }
        }

        /// <summary>
        /// True for categories 3 and above. While it is true, Validate(2) requires a study mode and
        /// PrepareSubmitDataModel sends studyTypeId.
        /// </summary>
        bool _studyTypeCertificateDetailVisibility;
        public bool StudyTypeCertificateDetailVisibility
        {
            get
            {
                return _studyTypeCertificateDetailVisibility;
            }
            set
            {
                _studyTypeCertificateDetailVisibility = value;
                NotifyPropertyChanged(nameof(StudyTypeCertificateDetailVisibility));
            }
        }

        /// <summary>
        /// True for categories 3 and above. The total credit hours text is parsed and sent as
        /// noofHours only while this flag is true.
        /// </summary>
        bool _certificateTotalCreditHoursVisibility;
        public bool CertificateTotalCreditHoursVisibility
        {
            get
            {
                return _certificateTotalCreditHoursVisibility;
            }
            set
            {
                _certificateTotalCreditHoursVisibility = value;
                NotifyPropertyChanged(nameof(CertificateTotalCreditHoursVisibility));
            }
        }

        /// <summary>
        /// True for categories 3 and above. Transfer hours are parsed and sent as
        /// totalTransferHours only while this flag is true.
        /// </summary>
        bool _transferHoursFromOtherUniversitiesVisibility;
        public bool TransferHoursFromOtherUniversitiesVisibility
        {
            get
            {
                return _transferHoursFromOtherUniversitiesVisibility;
            }
            set
            {
                _transferHoursFromOtherUniversitiesVisibility = value;
                NotifyPropertyChanged(nameof(TransferHoursFromOtherUniversitiesVisibility));
            }
        }

        /// <summary>
        /// Shows the free-text university name entry while the "Other" institute is selected. The
        /// institute setter and LoadDraft set it.
        /// </summary>
        bool _universityNameEntryVisibility;
        public bool UniversityNameEntryVisibility
        {
            get
            {
                return _universityNameEntryVisibility;
            }
            set
            {
                _universityNameEntryVisibility = value;
                NotifyPropertyChanged(nameof(UniversityNameEntryVisibility));
            }
        }

        /// <summary>
        /// First condition checked by Validate(1). It is saved as applySelf "1" or "0" and restored
        /// from the same values.
        /// </summary>
        private bool iAmApplynungForTheServiceForSelf;
        public bool IAmApplynungForTheServiceForSelf
        {
            get
            {
                return iAmApplynungForTheServiceForSelf;
            }
            set
            {
                iAmApplynungForTheServiceForSelf = value;
                NotifyPropertyChanged(nameof(IAmApplynungForTheServiceForSelf));
            }
        }

        /// <summary>
        /// Second condition checked by Validate(1). It is saved as certificateDetails.embassyLetter
        /// "1" or "0".
        /// </summary>
        private bool iHaveAuthenticityLetter;
        public bool IHaveAuthenticityLetter
        {
            get
            {
                return iHaveAuthenticityLetter;
            }
            set
            {
                iHaveAuthenticityLetter = value;
                NotifyPropertyChanged(nameof(IHaveAuthenticityLetter));
            }
        }

        /// <summary>
        /// Acknowledgement checkbox on the attachment step. ValidateAttachments refuses both
        /// submission and resubmission until it is ticked.
        /// </summary>
        bool _iHearbyAcknowledgeChecked;
        public bool IHearbyAcknowledgeChecked
        {
            get
            {
                return _iHearbyAcknowledgeChecked;
            }
            set
            {
                _iHearbyAcknowledgeChecked = value;
                NotifyPropertyChanged(nameof(IHearbyAcknowledgeChecked));
            }
        }

        private LookupsUiModel selectStudyCountry_CategorizingApplication = new LookupsUiModel();
        public LookupsUiModel SelectStudyCountry_CategorizingApplication
        {
            get
            {
                return selectStudyCountry_CategorizingApplication;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectStudyCountry_CategorizingApplication = value;
                NotifyPropertyChanged(nameof(SelectStudyCountry_CategorizingApplication));
                // A new country invalidates the institute list, which is emptied or created. The
                // selected institute is replaced by an empty model, which also triggers a category
                // refresh that hides the category labels because its id is null. The new country's
                // institutes are then fetched on the main thread without being awaited.
                if (InstituteList == null)
                {
                    InstituteList = new ObservableCollection<LookupsUiModel>();
                }
                else
                {
                    InstituteList.Clear();
                }

                SelectedInstitute_CategorizingApplication = new LookupsUiModel();
                if (SelectStudyCountry_CategorizingApplication != null && SelectStudyCountry_CategorizingApplication.id != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await GetInstitutes(SelectStudyCountry_CategorizingApplication.id.ToString());
                    });
                }
            }
        }

        private LookupsUiModel selectedInstitute_CategorizingApplication = new LookupsUiModel();
        public LookupsUiModel SelectedInstitute_CategorizingApplication
        {
            get
            {
                return selectedInstitute_CategorizingApplication;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectedInstitute_CategorizingApplication = value;
                NotifyPropertyChanged(nameof(SelectedInstitute_CategorizingApplication));
                if (SelectedInstitute_CategorizingApplication != null)
                {
                    // String comparison against the "Other" id. Any other id, including a null one
                    // from an empty model, hides the free-text name entry.
                    if (SelectedInstitute_CategorizingApplication.id == _instituteIdOtherOption.ToString())
                    {
                        UniversityNameEntryVisibility = true;
                    }
                    else
                    {
                        UniversityNameEntryVisibility = false;
                    }
                }
                // The institute is one of the three category inputs, so every accepted selection
                // fetches the category again.
                GetInstituteCategory();
            }
        }

        private LookupsUiModel selectedStudyAreaCode = new LookupsUiModel();
        public LookupsUiModel SelectedStudyAreaCode
        {
            get
            {
                return selectedStudyAreaCode;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectedStudyAreaCode = value;
                NotifyPropertyChanged(nameof(SelectedStudyAreaCode));
                // The study area is one of the three category inputs, so every accepted selection
                // fetches the category again.
                GetInstituteCategory();
            }
        }

        /// <summary>
        /// Filled by GetInstitutes for the chosen country and sorted by name, with the "Other"
        /// entry included.
        /// </summary>
        private ObservableCollection<LookupsUiModel> instituteList;
        public ObservableCollection<LookupsUiModel> InstituteList
        {
            get { return instituteList; }
            set
            {
                SetProperty(ref instituteList, value);
            }
        }


        /// <summary>
        /// Holds the study level chosen on the certificate step. Its id becomes
        /// certificateDetails.studyLevelId, which GetServiceCode turns into the payment fee name
        /// and GetAttachmentConfig also reads.
        /// </summary>
        LookupsUiModel _SelectedCertificateDetailsStudyCountry = new LookupsUiModel();
        public LookupsUiModel SelectedStudyLevel_CertificateDetails
        {
            get
            {
                return _SelectedCertificateDetailsStudyCountry;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectedCertificateDetailsStudyCountry = value;
                NotifyPropertyChanged(nameof(SelectedStudyLevel_CertificateDetails));
            }
        }

        string _CertificateTitle;
        public string Title_CertificateDetail
        {
            get
            {
                return _CertificateTitle;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _CertificateTitle = value;
                NotifyPropertyChanged(nameof(Title_CertificateDetail));
            }
        }

        /// <summary>
        /// When the chosen institute is not "Other", Validate(1) fills this with the institute's
        /// name. With "Other" the user types it. In both cases it is sent as instituteName.
        /// </summary>
        string _CertificateUniversityName;
        public string UniversityName_CertificateDetail
        {
            get
            {
                return _CertificateUniversityName;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _CertificateUniversityName = value;
                NotifyPropertyChanged(nameof(UniversityName_CertificateDetail));
            }
        }

        /// <summary>
        /// Copied from the categorizing country by Validate(1). Its id is sent as both
        /// studyCountryId and certificateCountryId.
        /// </summary>
        private LookupsUiModel selectedCountryOfStudy_CertificateDetail = new LookupsUiModel();
        public LookupsUiModel SelectedCountryOfStudy_CertificateDetail
        {
            get
            {
                return selectedCountryOfStudy_CertificateDetail;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectedCountryOfStudy_CertificateDetail = value;
                NotifyPropertyChanged(nameof(SelectedCountryOfStudy_CertificateDetail));
            }
        }

        string _specialization_CertificateDetails;
        public string Specialization_CertificateDetails
        {
            get
            {
                return _specialization_CertificateDetails;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _specialization_CertificateDetails = value;
                NotifyPropertyChanged(nameof(Specialization_CertificateDetails));
            }
        }

        string major_CertificateDetails;
        public string Major_CertificateDetails
        {
            get
            {
                return major_CertificateDetails;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                major_CertificateDetails = value;
                NotifyPropertyChanged(nameof(Major_CertificateDetails));
            }
        }
        bool _isGareduatedUnderLast10Year;

        /// <summary>
        /// Filled by CreateCertificateLanguageList with two entries. Choosing the second one is
        /// saved as checkCertificateLanguage "Y", and any other choice is saved as "N".
        /// </summary>
        private ObservableCollection<LookupsUiModel> _CertificateLanguage = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> CertificateLanguage
        {
            get { return _CertificateLanguage; }
            set
            {
                SetProperty(ref _CertificateLanguage, value);
            }
        }

        LookupsUiModel _SelectedCertificateLanguage = new LookupsUiModel();
        public LookupsUiModel SelectedCertificateLanguage
        {
            get
            {
                return _SelectedCertificateLanguage;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectedCertificateLanguage = value;
                NotifyPropertyChanged(nameof(SelectedCertificateLanguage));
            }
        }

        /// <summary>
        /// Fixed institute types with ids "1" and "2". While the field is visible, the chosen id is
        /// parsed and sent as instituteTypeId.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _CertificateTypeOfInstitute = new ObservableCollection<LookupsUiModel>(new List<LookupsUiModel>
        {
            new LookupsUiModel() { id = "1", Name = ApplicationResource.Private },
            new LookupsUiModel() { id = "2", Name = ApplicationResource.Public }
        });
        public ObservableCollection<LookupsUiModel> TypeOfInstitute_CertificateDetail
        {
            get { return _CertificateTypeOfInstitute; }
            set
            {
                SetProperty(ref _CertificateTypeOfInstitute, value);
            }
        }

        LookupsUiModel _SelectedCertificateTypeOfInstitute = new LookupsUiModel();
        public LookupsUiModel SelectedTypeOfInstitute_CertificateDetail
        {
            get
            {
                return _SelectedCertificateTypeOfInstitute;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectedCertificateTypeOfInstitute = value;
                NotifyPropertyChanged(nameof(SelectedTypeOfInstitute_CertificateDetail));
            }
        }

        /// <summary>
        /// Typed as text and parsed with int.Parse by PrepareSubmitDataModel while its field is
        /// visible. Draft restoring writes the saved number back as text, so a value never set
        /// comes back as "0".
        /// </summary>
        string _CertificateTotalCreditHours;
        public string CertificateTotalCreditHours
        {
            get
            {
                return _CertificateTotalCreditHours;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _CertificateTotalCreditHours = value;
                NotifyPropertyChanged(nameof(CertificateTotalCreditHours));
            }
        }

        /// <summary>
        /// Same handling as the total credit hours: parsed while visible, sent as
        /// totalTransferHours, and restored as text.
        /// </summary>
        string _CertificateTransferHoursFromOtherUniversities;
        public string CertificateTransferHoursFromOtherUniversities
        {
            get
            {
                return _CertificateTransferHoursFromOtherUniversities;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _CertificateTransferHoursFromOtherUniversities = value;
                NotifyPropertyChanged(nameof(CertificateTransferHoursFromOtherUniversities));
            }
        }

        string _CertificateAcceptableTransferHours;
        public string CertificateAcceptableTransferHours
        {
            get
            {
                return _CertificateAcceptableTransferHours;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _CertificateAcceptableTransferHours = value;
                NotifyPropertyChanged(nameof(CertificateAcceptableTransferHours));
            }
        }

        /// <summary>
        /// Organizations lookup, with a leading "Not Applicable" entry added by LoadLookupsData.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _sponsoringAuthorityInUAE;
        public ObservableCollection<LookupsUiModel> SponsoringAuthorityInUAE
        {
            get { return _sponsoringAuthorityInUAE; }
            set
            {
                SetProperty(ref _sponsoringAuthorityInUAE, value);
            }
        }

        private LookupsUiModel _selectedCertificateSponsoringAuthorityInUAE = new LookupsUiModel();
        public LookupsUiModel SelectedCertificateSponsoringAuthorityInUAE
        {
            get
            {
                return _selectedCertificateSponsoringAuthorityInUAE;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedCertificateSponsoringAuthorityInUAE = value;
                NotifyPropertyChanged(nameof(SelectedCertificateSponsoringAuthorityInUAE));
                // Id "9999" shows the free-text sponsor field and hides the student id field. Id
                // "33" does the reverse, and any other id hides both. PrepareSubmitDataModel reads
                // these two flags to choose which sponsor values to send, and Validate(2) makes
                // the visible one mandatory.
                if (SelectedCertificateSponsoringAuthorityInUAE != null && SelectedCertificateSponsoringAuthorityInUAE.id == "9999")
                {
                    SponsoringAuthorityInUAEOtherVisibility = true;
                    ScholarshipStudentId_CertificateDetailVisibility = false;
                    ScholarshipStudentId_CertificateDetail = null;
                }
                else if (SelectedCertificateSponsoringAuthorityInUAE != null && SelectedCertificateSponsoringAuthorityInUAE.id == "33")
                {
                    SponsoringAuthorityInUAEOtherVisibility = false;
                    ScholarshipStudentId_CertificateDetailVisibility = true;
                    SponsoringAuthorityInUAEOther = null;
                }
                else
                {
                    ScholarshipStudentId_CertificateDetailVisibility = false;
                    SponsoringAuthorityInUAEOtherVisibility = false;
                    SponsoringAuthorityInUAEOther = null;
                    ScholarshipStudentId_CertificateDetail = null;
                }
            }
        }

        bool _sponsoringAuthorityInUAEOtherVisibility;
        public bool SponsoringAuthorityInUAEOtherVisibility
        {
            get
            {
                return _sponsoringAuthorityInUAEOtherVisibility;
            }
            set
            {
                _sponsoringAuthorityInUAEOtherVisibility = value;
                NotifyPropertyChanged(nameof(SponsoringAuthorityInUAEOtherVisibility));
            }
        }

        bool _scholarshipStudentId_CertificateDetailVisibility;
        public bool ScholarshipStudentId_CertificateDetailVisibility
        {
            get
            {
                return _scholarshipStudentId_CertificateDetailVisibility;
            }
            set
            {
                _scholarshipStudentId_CertificateDetailVisibility = value;
                NotifyPropertyChanged(nameof(ScholarshipStudentId_CertificateDetailVisibility));
            }
        }

        string _SponsoringAuthorityInUAEOther;
        public string SponsoringAuthorityInUAEOther
        {
            get
            {
                return _SponsoringAuthorityInUAEOther;
            }
            set
            {
                if (value == null)
                {

                    return;
                }
                _SponsoringAuthorityInUAEOther = value;
                NotifyPropertyChanged(nameof(SponsoringAuthorityInUAEOther));
            }
        }

        string scholarshipStudentId_CertificateDetail;
        public string ScholarshipStudentId_CertificateDetail
        {
            get
            {
                return scholarshipStudentId_CertificateDetail;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                scholarshipStudentId_CertificateDetail = value;
                NotifyPropertyChanged(nameof(ScholarshipStudentId_CertificateDetail));
            }
        }

        private ObservableCollection<LookupsUiModel> _StudyTypesList;
        public ObservableCollection<LookupsUiModel> StudyTypesList
        {
            get { return _StudyTypesList; }
            set
            {
                SetProperty(ref _StudyTypesList, value);
            }
        }

        private LookupsUiModel selectedStudyType = new LookupsUiModel();
        public LookupsUiModel SelectedStudyType_CertificateDetail
        {
            get
            {
                return selectedStudyType;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectedStudyType = value;
                NotifyPropertyChanged(nameof(SelectedStudyType_CertificateDetail));
            }
        }

        LookupsUiModel _SelectedProgramLevel = new LookupsUiModel();
        public LookupsUiModel SelectedProgramLevel
        {
            get
            {
                return _SelectedProgramLevel;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectedProgramLevel = value;
                NotifyPropertyChanged(nameof(SelectedProgramLevel));
            }
        }
        #endregion

        #region Step2

        /// <summary>
        /// Becomes true once SavePaymentDetail has stored a successful payment, so later callbacks
        /// from the same payment page do not save it again.
        /// </summary>
        bool _isPaymentDetailsSaved;
        string certificateHolderName_DemographicField;
        public string CertificateHolderName_DemographicField
        {
            get
            {
                return certificateHolderName_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                certificateHolderName_DemographicField = value;
                NotifyPropertyChanged(nameof(CertificateHolderName_DemographicField));
            }
        }

        string emiratesID_DemographicField;
        public string EmiratesID_DemographicField
        {
            get
            {
                return emiratesID_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                emiratesID_DemographicField = value;
                NotifyPropertyChanged(nameof(EmiratesID_DemographicField));
            }
        }

        string passportNumber_DemographicField;
        public string PassportNumber_DemographicField
        {
            get
            {
                return passportNumber_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                passportNumber_DemographicField = value;
                NotifyPropertyChanged(nameof(PassportNumber_DemographicField));
            }
        }

        /// <summary>
        /// True unless the chosen residency status has id 5. Validate(3) requires a unified number
        /// only while it is true.
        /// </summary>
        bool _unifiedNumberMandatory;
        public bool UnifiedNumberMandatory
        {
            get
            {
                return _unifiedNumberMandatory;
            }
            set
            {
                _unifiedNumberMandatory = value;
                NotifyPropertyChanged(nameof(UnifiedNumberMandatory));
            }
        }

        LookupsUiModel _selectResidencyStatus = new LookupsUiModel();
        public LookupsUiModel SelectResidencyStatus
        {
            get
            {
                return _selectResidencyStatus;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectResidencyStatus = value;
                NotifyPropertyChanged(nameof(SelectResidencyStatus));
                if (_selectResidencyStatus != null && !string.IsNullOrWhiteSpace(_selectResidencyStatus.id))
                {
                    // For example, a status with id "5" makes the unified number optional, id "1"
                    // makes it required, and a blank id leaves the flag as it was.
                    UnifiedNumberMandatory = (int.Parse(_selectResidencyStatus.id) == 5) ? false : true;
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _ResidencyStatus;
        public ObservableCollection<LookupsUiModel> ResidencyStatus
        {
            get { return _ResidencyStatus; }
            set
            {
                SetProperty(ref _ResidencyStatus, value);
            }
        }

        private LookupsUiModel selectedNationality_DemographicField = new LookupsUiModel();
        public LookupsUiModel SelectedNationality_DemographicField
        {
            get
            {
                return selectedNationality_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectedNationality_DemographicField = value;
                NotifyPropertyChanged(nameof(SelectedNationality_DemographicField));
            }
        }

        /// <summary>
        /// PrepareSubmitDataModel sends a blank unified number as "0", and LoadDraftDataForPage3
        /// treats a saved "0" as blank.
        /// </summary>
        string unifiedNumberr_DemographicField;
        public string UnifiedNumberr_DemographicField
        {
            get
            {
                return unifiedNumberr_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                unifiedNumberr_DemographicField = value;
                NotifyPropertyChanged(nameof(UnifiedNumberr_DemographicField));
            }
        }

        string email_DemographicField;
        public string Email_DemographicField
        {
            get
            {
                return email_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                email_DemographicField = value;
                NotifyPropertyChanged(nameof(Email_DemographicField));
            }
        }

        string mobileNumber_DemographicField;
        public string MobileNumber_DemographicField
        {
            get
            {
                return mobileNumber_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                mobileNumber_DemographicField = value;
                NotifyPropertyChanged(nameof(MobileNumber_DemographicField));
            }
        }

        string alternatePhoneNumber_DemographicField;
        public string AlternatePhoneNumber_DemographicField
        {
            get
            {
                return alternatePhoneNumber_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                alternatePhoneNumber_DemographicField = value;
                NotifyPropertyChanged(nameof(AlternatePhoneNumber_DemographicField));
            }
        }

        string _alternatePhoneCode_DemographicField;
        public string AlternatePhoneCode_DemographicField
        {
            get
            {
                return _alternatePhoneCode_DemographicField;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _alternatePhoneCode_DemographicField = value;
                NotifyPropertyChanged(nameof(AlternatePhoneCode_DemographicField));
            }
        }

        /// <summary>
        /// Holds the CRM id of the current application. The constructor sets it from applicationId,
        /// and the first successful SaveDraft replaces it with the returned draft. An empty CRM id
        /// makes SaveDataAsDraft create a draft instead of updating one, and makes
        /// ProceedToPayExecute show an error.
        /// </summary>
        ServiceDraftResponse _serviceDraft;
        private int _selectedUniversityCategory;

        /// <summary>
        /// Category number from the institute category lookup, 0 until a lookup succeeds.
        /// ShowHideControlBasedOnUniversityCategory, Validate(2) and GetAttachmentConfig all read
        /// it.
        /// </summary>
        public int SelectedUniversityCategory
        {
            get
            {
                return _selectedUniversityCategory;

            }
            set
            {
                _selectedUniversityCategory = value;
                NotifyPropertyChanged(nameof(SelectedUniversityCategory));
            }
        }

        private string _universityCategory;

        /// <summary>
        /// Display text for categories 1 to 4, inserted into ApplicationCategoryText.
        /// </summary>
        public string UniversityCategory
        {
            get
            {
                return _universityCategory;

            }
            set
            {
                _universityCategory = value;
                NotifyPropertyChanged(nameof(UniversityCategory));
            }
        }

        LookupsUiModel _selectedExamHeldCountry = new LookupsUiModel();
        public LookupsUiModel SelectedExamHeldCountry
        {
            get
            {
                return _selectedExamHeldCountry;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedExamHeldCountry = value;
                NotifyPropertyChanged(nameof(SelectedExamHeldCountry));
            }
        }

        /// <summary>
        /// Application id passed in by the caller. When it is present, Initialize loads that draft
        /// and then the attachment configuration if no attachments were supplied.
        /// </summary>
        private string _applicationDraftId;
        /// <summary>
        /// Status passed in. It decides view mode in the constructor and the jump to the later
        /// pages in Initialize, and it is handed to the attachment configuration lookup.
        /// </summary>
        public ServiceStatusEnum _serviceStatus;

        private ObservableCollection<LookupsUiModel> _examHelpCountryList;
        private ObservableCollection<LookupsUiModel> _CountriesList;
        private ObservableCollection<LookupsUiModel> _StudyLevelsList;
        /// <summary>
        /// The same study levels as StudyLevelsList, minus the entry with id "30", which
        /// LoadLookupsData removes.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _StudyLevelsWithOutHighLevlList;
        private ObservableCollection<LookupsUiModel> _StudyAreaCodesList;
        private ObservableCollection<DocumentUIModel> attachments;

        public ObservableCollection<LookupsUiModel> ExamHelpCountryList
        {
            get { return _examHelpCountryList; }
            set
            {
                SetProperty(ref _examHelpCountryList, value);
            }
        }

        public ObservableCollection<LookupsUiModel> CountriesList
        {
            get { return _CountriesList; }
            set
            {
                SetProperty(ref _CountriesList, value);
            }
        }

        public ObservableCollection<LookupsUiModel> StudyLevelsList
        {
            get { return _StudyLevelsList; }
            set
            {
                SetProperty(ref _StudyLevelsList, value);
            }
        }

        public ObservableCollection<LookupsUiModel> StudyLevelsWithOutHighLevlList
        {
            get { return _StudyLevelsWithOutHighLevlList; }
            set
            {
                SetProperty(ref _StudyLevelsWithOutHighLevlList, value);
            }
        }

        public ObservableCollection<LookupsUiModel> StudyAreaCodesList
        {
            get { return _StudyAreaCodesList; }
            set
            {
                SetProperty(ref _StudyAreaCodesList, value);
            }
        }

        /// <summary>
        /// Documents for the last step. For returned or pending-payment applications it comes from
        /// the caller, otherwise from GetAttachmentConfig. ValidateAttachments and
        /// ValidateReturnedDocument both scan it.
        /// </summary>
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get
            {
                return attachments;
            }
            set
            {
                SetProperty(ref attachments, value);
            }
        }

        /// <summary>
        /// The one request model shared by draft saving, submission and resubmission.
        /// PrepareSubmitDataModel overwrites it from the UI before each use, and LoadDraft replaces
        /// it with the deserialized draft.
        /// </summary>
        EquivalencyHESubmitJsonModel _submitJsonModel;
        public EquivalencyHESubmitJsonModel SubmitJsonModel
        {
            get
            {
                return _submitJsonModel;
            }
            set
            {
                _submitJsonModel = value;
                NotifyPropertyChanged(nameof(SubmitJsonModel));
            }
        }

        #endregion

        #region Step3
        /// <summary>
        /// True for categories 2 and above. While it is false, ValidatePreviousDetails(1) skips
        /// previous certificates and ClearPreviousDetails empties their rows.
        /// </summary>
        bool _previousCertificateDetailsVisibiity;
        public bool PreviousCertificateDetailsVisibiity
        {
            get
            {
                return _previousCertificateDetailsVisibiity;
            }
            set
            {
                _previousCertificateDetailsVisibiity = value;
                NotifyPropertyChanged(nameof(PreviousCertificateDetailsVisibiity));
            }
        }

        /// <summary>
        /// True for categories 3 and above. It gates travel validation, and ClearPreviousDetails
        /// empties the travel rows while it is false.
        /// </summary>
        bool _previousTravelDetailsVisibiity;
        public bool PreviousTravelDetailsVisibiity
        {
            get
            {
                return _previousTravelDetailsVisibiity;
            }
            set
            {
                _previousTravelDetailsVisibiity = value;
                NotifyPropertyChanged(nameof(PreviousTravelDetailsVisibiity));
            }
        }

        #region Previous Certificate Details

        /// <summary>
        /// UI rows for previous certificates. PrepareSubmitDataModel drops incomplete rows, and
        /// ReadPreviousCertificateDetails converts the rest into PreviousCertificatesList.
        /// </summary>
        private ObservableCollection<PreviousCertificatesUIModel> _previousCertificateDetails;
        public ObservableCollection<PreviousCertificatesUIModel> PreviousCertificateDetails
        {
            get
            {
                return _previousCertificateDetails;
            }
            set
            {
                _previousCertificateDetails = value;
                NotifyPropertyChanged(nameof(PreviousCertificateDetails));
            }
        }

        /// <summary>
        /// Rebuilt from the UI rows on every PrepareSubmitDataModel call. It is sent only when it
        /// has at least one entry.
        /// </summary>
        public List<PreviousCertificate> PreviousCertificatesList { get; private set; }

        #endregion

        #region Travel Details
        /// <summary>
        /// UI rows for travel records, with dates kept as dd-MM-yyyy text.
        /// </summary>
        private ObservableCollection<TravelDetailUIModel> _travelDetails;
        public ObservableCollection<TravelDetailUIModel> TravelDetails
        {
            get
            {
                return _travelDetails;
            }
            set
            {
                _travelDetails = value;
                NotifyPropertyChanged(nameof(TravelDetails));
            }
        }

        /// <summary>
        /// Rebuilt by ReadTravelDetails on every PrepareSubmitDataModel call, with dates in
        /// dd-MMM-yyyy.
        /// </summary>
        public List<TravelDetail> TravelDetailList { get; private set; }

        #endregion
        #endregion

        #region View State

        /// <summary>
        /// Read-only mode. Draft saving is skipped, closing never asks for confirmation, and the
        /// first-step back button pops without asking.
        /// </summary>
        private bool _IsViewMode;
        public bool IsViewMode
        {
            get
            {
                return _IsViewMode;
            }
            set
            {
                _IsViewMode = value;
                NotifyPropertyChanged(nameof(IsViewMode));
            }
        }

        /// <summary>
        /// Guards Initialize so that running Init again does not reload the data or repeat the
        /// modal page pushes.
        /// </summary>
        public bool _isLoaded { get; set; }
        #endregion

        #region Lookups
        /// <summary>
        /// Profile from Settings. It prefills the demographic fields and supplies userName and
        /// dateOfBirth for the request.
        /// </summary>
        private UserProfile _ProfileData;
        public UserProfile ProfileData
        {
            get
            {
                return _ProfileData;
            }
            set
            {
                SetProperty(ref _ProfileData, value);
            }
        }
        /// <summary>
        /// Raw lookups from the API. LoadLookupsData converts each list to UI models and inserts
        /// the Not Applicable entry into this object's own organizations list.
        /// </summary>
        private EquivalencyHELookups _LookupsList;
        public EquivalencyHELookups LookupsList
        {
            get
            {
                return _LookupsList;
            }
            set
            {
                SetProperty(ref _LookupsList, value);
            }
        }

        private LookupsUiModel _SelectStudyLevel = new LookupsUiModel();
        public LookupsUiModel SelectStudyLevel
        {
            get
            {
                return _SelectStudyLevel;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectStudyLevel = value;
                NotifyPropertyChanged(nameof(SelectStudyLevel));
            }
        }

        private LookupsUiModel _SelectStudyType = new LookupsUiModel();
        public LookupsUiModel SelectStudyType
        {
            get
            {
                return _SelectStudyType;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectStudyType = value;
                NotifyPropertyChanged(nameof(SelectStudyType));
            }
        }

        private LookupsUiModel _SelectObjectionTypes = new LookupsUiModel();
        public LookupsUiModel SelectObjectionTypes
        {
            get
            {
                return _SelectObjectionTypes;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectObjectionTypes = value;
                NotifyPropertyChanged(nameof(SelectObjectionTypes));
            }
        }

        private ObservableCollection<LookupsUiModel> _ObjectionTypesList;
        public ObservableCollection<LookupsUiModel> ObjectionTypesList
        {
            get { return _ObjectionTypesList; }
            set { SetProperty(ref _ObjectionTypesList, value); }
        }

        private ObservableCollection<LookupsUiModel> _OrganizationsList;
        public ObservableCollection<LookupsUiModel> OrganizationsList
        {
            get { return _OrganizationsList; }
            set { SetProperty(ref _OrganizationsList, value); }
        }

        private ObservableCollection<LookupsUiModel> _EmiratesList;
        public ObservableCollection<LookupsUiModel> EmiratesList
        {
            get { return _EmiratesList; }
            set { SetProperty(ref _EmiratesList, value); }
        }

        /// <summary>
        /// Deserialized saved draft. The page-2 and page-3 loaders read it after LoadDraft has
        /// restored the step-1 selections.
        /// </summary>
        public EquivalencyHESubmitJsonModel draftedModel;

        LookupsUiModel _SelectPhoneCode = new LookupsUiModel();

        public LookupsUiModel SelectPhoneCode
        {
            get
            {
                return _SelectPhoneCode;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _SelectPhoneCode = value;
            }
        }

        /// <summary>
        /// Mobile code chosen from MobileCodesList. Its Name, not its id, is sent as mobileCode,
        /// and Name is also what profile and draft loading match on.
        /// </summary>
        private LookupsUiModel _selectedMobileCode = new LookupsUiModel();
        public LookupsUiModel SelectedMobileCode
        {
            get
            {
                return _selectedMobileCode;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedMobileCode = value;
                NotifyPropertyChanged(nameof(SelectedMobileCode));
            }
        }

        private ObservableCollection<LookupsUiModel> _MobileCodesList;
        public ObservableCollection<LookupsUiModel> MobileCodesList
        {
            get { return _MobileCodesList; }
            set { SetProperty(ref _MobileCodesList, value); }
        }

        #endregion

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="serviceId"></param>
        public CertificateEquivalencyHigherEducationVMNew(string serviceId = "", string applicationId = "", bool isEdit = true, ServiceStatusEnum serviceStatus = ServiceStatusEnum.New, string backendRequestId = null, ServiceDraftResponse serviceDraftResponse = null, ObservableCollection<DocumentUIModel> attachments = null, string title = null)
        {
            // The category labels stay hidden until a category has been fetched.
            LabelApplicationCategoryTextEnglishVisible = false;
            LabelApplicationCategoryTextArabicVisible = false;
            Title = title;
            _backendRequestId = backendRequestId;
            _serviceId = serviceId;
            _applicationDraftId = applicationId;
            _serviceStatus = serviceStatus;

            // A form opened with isEdit false, or in any status listed here, is read-only. Other
            // statuses stay editable when isEdit is true.
            if (!isEdit || serviceStatus.Equals(ServiceStatusEnum.Submitted) ||
                    serviceStatus.Equals(ServiceStatusEnum.Returned) ||
                    serviceStatus.Equals(ServiceStatusEnum.PendingPayment) ||
                    serviceStatus.Equals(ServiceStatusEnum.InitialVerification) ||
                    serviceStatus.Equals(ServiceStatusEnum.Approved) ||
                    serviceStatus.Equals(ServiceStatusEnum.Rejected))
            {
                IsViewMode = true;
            }

            // Seeding the CRM id from applicationId makes the first save update the existing draft
            // instead of creating another one.
            _serviceDraft = new ServiceDraftResponse();
            if (!string.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }

            UniversityNameEntryVisibility = false;
            ProfileData = Settings.UserProfile;
            // Empty collections let bindings and later lookups work before Initialize fills them
            // from the API.
            LookupsList = new EquivalencyHELookups();
            CountriesList = new ObservableCollection<LookupsUiModel>();
            StudyAreaCodesList = new ObservableCollection<LookupsUiModel>();
            MobileCodesList = new ObservableCollection<LookupsUiModel>();
            ObjectionTypesList = new ObservableCollection<LookupsUiModel>();
            ResidencyStatus = new ObservableCollection<LookupsUiModel>();
            EmiratesList = new ObservableCollection<LookupsUiModel>();
            OrganizationsList = new ObservableCollection<LookupsUiModel>();
            StudyLevelsList = new ObservableCollection<LookupsUiModel>();
            StudyLevelsWithOutHighLevlList = new ObservableCollection<LookupsUiModel>();
            StudyTypesList = new ObservableCollection<LookupsUiModel>();
            PreviousCertificateDetails = new ObservableCollection<PreviousCertificatesUIModel>();
            TravelDetails = new ObservableCollection<TravelDetailUIModel>();

            // The nested lists and certificateDetails are created up front because
            // PrepareSubmitDataModel and NavigateToSteps write into and read from
            // certificateDetails directly.
            SubmitJsonModel = new EquivalencyHESubmitJsonModel()
            {
                travelDetails = new List<TravelDetail>(),
                previousCertificates = new List<PreviousCertificate>(),
                certificateDetails = new CertificateDetails(),
            };

            // Category 0 at this point hides every category-dependent section and empties the
            // newly created previous-certificate and travel collections, without building any
            // category text.
            ShowHideControlBasedOnUniversityCategory(SelectedUniversityCategory);

            // Loading is deferred to the Init command so it can await network calls. The caller's
            // attachments are captured here for it.
            Init = new BaseCommandHandler(
                () =>
                {
                    return Initialize(attachments);
                },
                null,
                (ex) =>
                {
                    CallApi.Hide();
                }
            );

            ApplicationCategoryClickHereCommand = new Command(ApplicationCategoryClickHereTapped);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            AddMoreFieldsCommand = new Command(AddMorePreviousStudyDetailsFields);
            AddMoreTravelDetailFieldsCommand = new Command(AddMoreTravelDetailFields);

            // Unlike the expression-bodied command properties, this handler is created once and
            // has no exception delegate.
            ViewNextCommand = new BaseCommandHandler<object>(
                async (obj) =>
                {
                    await ViewNextCommandExecute(obj);
                },
                () =>
                {
                    return CommonUtils.IsNavigating;
                }
            );
        }

        /// <summary>
        /// Opens the service card page in the system browser, with the saved language code placed
        /// in the path. A failure is reported and shown as an error with a try-again button.
        /// </summary>
        private async void ApplicationCategoryClickHereTapped(object obj)
        {
            try
            {
                await Xamarin.Essentials.Browser.OpenAsync(new Uri("https://www.ministry.example/" + Settings.SavedLanguage + "/EServices/servicecard/pages/universiycertificateequilization.aspx"));
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        private async Task Initialize(ObservableCollection<DocumentUIModel> attachments)
        {
            try
            {
                // _isLoaded is set before the first await, so a second call made while loading is
                // still running also returns at once.
                if (!_isLoaded)
                {
                    _isLoaded = true;
                    // Returned and pending-payment applications go straight to the attachment
                    // step. The three later pages are pushed without animation over the first one,
                    // with the caller's attachments already in place.
                    if (_serviceStatus.Equals(ServiceStatusEnum.Returned) || _serviceStatus.Equals(ServiceStatusEnum.PendingPayment))
                    {
                        if (attachments != null && attachments.Any())
                        {
                            AttachmentList = attachments;
                        }

                        await Application.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep2(this), false);
                        await Application.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep3(this), false);
                        await Application.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep4(this), false);
                    }

                    // The order matters. The year and language lists must exist before a draft
                    // selects from them. Lookups and countries must be loaded before
                    // LoadProfileData and LoadDraft match ids and names against them.
                    PageIsBusy = true;
                    CallApi.Show();
                    CreateCertificateLanguageList();
                    CreateYearList();
                    // When the service cannot be fetched, GetServiceDetails shows its own error
                    // and returns without throwing, so loading continues with ServiceDetails left
                    // null.
                    await GetServiceDetails(_serviceId);
                    await LoadLookupsData();
                    await LoadCountriesData();
                    LoadProfileData();
                    if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                    {
                        await LoadDraft(_applicationDraftId);
                        // The configuration is fetched only when the caller supplied no
                        // attachments, so attachments passed in are not replaced.
                        if (AttachmentList == null || !AttachmentList.Any())
                        {
                            await GetAttachmentConfig();
                        }
                    }
                }
            }
            catch (ConnectionErrorException x)
            {
                // A connection error gets a no-internet message, and any other error is reported
                // and shown as a server error. The finally block clears the busy state and hides
                // the indicator in every case.
                PageIsBusy = false;
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                PageIsBusy = false;
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                PageIsBusy = false;
                CallApi.Hide();
            }
        }

        private async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                // Both checks show their own message, so a false result just stops the
                // resubmission here.
                if (!await ValidateAttachments())
                {
                    return;
                }

                if (!await ValidateReturnedDocument())
                {
                    return;
                }

                CallApi.Show();
                PrepareSubmitDataModel();
                // The update is tied to the existing backend request instead of creating a new
                // submission.
                SubmitJsonModel.backendRequestId = _backendRequestId;
                var response = await EquivalencyHEController.UpdateEquivalencyHE(SubmitJsonModel);
                // Success requires a response with a non-empty applicationId. Anything else shows
                // a server error and stays on the page.
                if (response == null || string.IsNullOrEmpty(response?.applicationId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }

                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.YourApplicationResumbitedSuccessfully, ApplicationResource.OK);
                // After the success alert is dismissed, App.PopToLastModel runs on the main
                // thread, and any error it throws is only reported.
                Device.BeginInvokeOnMainThread(async () =>
               {
                   try
                   {
                   App.PopToLastModel();
                   }
                   catch(Exception ex)
                   {
                       CommonUtils.ReportException(ex);
                   }
               });

            }
            catch (ConnectionErrorException x)
            {
                // A connection error gets a no-internet message, and other errors are reported
                // with a try-again alert.
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        async Task ProceedToPayExecute(object obj)
        {
            try
            {
                // Payment needs the CRM id of a saved application. Without one, a server error is
                // shown and no page opens.
                if (_serviceDraft != null && !string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                {
                    CallApi.Show();
                    // The fee name from GetServiceCode is matched case-insensitively against the
                    // service sub code names. For example, studyLevelId 2 yields the masters fee
                    // name, and the sub code of the entry with that name goes to the payment page.
                    var serviceCode = GetServiceCode();
                    var SubCode = ServiceDetails.ServiceSubCodes.FirstOrDefault(x => x.Name.ToLower().Equals(serviceCode.ToLower()))?.Subcode;
                    // The last argument is 5 here, while ProceedToPay passes TotalSteps.
                    var paymentPage = new PaymentPage(_serviceDraft.CRM_Id, SavePaymentDetail, SubCode, 5);
                    await Navigation.PushModalAsync(paymentPage);
                    CallApi.Hide();
                    return;
                }

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        async Task ViewNextCommandExecute(object obj)
        {
            // Ignored while the page is busy loading or when no step key is given.
            if (PageIsBusy)
            {
                return;
            }

            if (obj == null)
            {
                return;
            }


            // The parameter must be a string. Each key names the page being left, and an unknown
            // key does nothing.
            switch ((string)obj)
            {
                case "step1":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep2(this));
                    break;
                case "step2":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep3(this));
                    break;
                case "step3":
                    // The attachment configuration is loaded first so the attachment page opens
                    // with the current document list.
                    await GetAttachmentConfig();
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep4(this));
                    break;
            }
        }

        private async void AddMorePreviousStudyDetailsFields(object obj)
        {
            // With no rows yet, the first row is added without checks. Otherwise every existing
            // row must pass ValidatePreviousDetails(1), which checks only while the section is
            // visible.
            if (PreviousCertificateDetails != null && PreviousCertificateDetails.Count > 0)
            {
                var validationStatus = ValidatePreviousDetails(1);
                if (!string.IsNullOrWhiteSpace(validationStatus))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, validationStatus, ApplicationResource.OK);
                    return;
                }
            }

            // ToList copies the list but not its items. Resetting IsSelected here therefore also
            // resets the shared items in StudyLevelsList before the new row gets its own list
            // instance.
            var studyLevels = StudyLevelsList.ToList();
            foreach (var studyLevel in studyLevels)
            {
                studyLevel.IsSelected = false;
            }

            // A new GUID gives each row its own identity even when its values match another row's.
            PreviousCertificateDetails.Add(new PreviousCertificatesUIModel()
            {
                Id = Guid.NewGuid().ToString(),
                CountriesList = CountriesList.ToList(),
                StudyLevelsList = studyLevels,
                Years = Years.ToList()
            });
        }

        private async void AddMoreTravelDetailFields(object obj)
        {
            // Every existing travel row must pass ValidatePreviousDetails(2) before another blank
            // row is added.
            if (TravelDetails != null && TravelDetails.Count > 0)
            {
                var validationStatus = ValidatePreviousDetails(2);
                if (!string.IsNullOrWhiteSpace(validationStatus))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, validationStatus, ApplicationResource.OK);
                    return;
                }
            }

            TravelDetails.Add(new TravelDetailUIModel()
            {
                Id = Guid.NewGuid().ToString(),
            });
        }

        /// <summary>
        /// Returns the first error message for one section, or null when it is valid or hidden.
        /// Step 1 checks previous certificates and step 2 checks travel rows. Any other step value
        /// returns null.
        /// </summary>
        private string ValidatePreviousDetails(int step)
        {
            switch (step)
            {
                case 1:
                    {
                        // Hidden sections are never validated, so categories that hide previous
                        // certificates skip all of these checks.
                        if (PreviousCertificateDetailsVisibiity)
                        {
                            // While the section is shown, at least one previous certificate is
                            // required.
                            if (PreviousCertificateDetails == null || PreviousCertificateDetails.Count == 0)
                            {
                                return ApplicationResource.EnterPreviousStudyDetails;
                            }

                            if (PreviousCertificateDetails != null && PreviousCertificateDetails.Count > 0)
                            {
                                foreach (var detail in PreviousCertificateDetails)
                                {
                                    // A country whose id matches Guid.Empty.ToString() counts as
                                    // not selected.
                                    if (detail.SelectedCountry == null || detail.SelectedCountry.id == null || detail.SelectedCountry.id == Guid.Empty.ToString())
                                    {
                                        return ApplicationResource.SelectCountryOfStudy;
                                    }

                                    if (string.IsNullOrWhiteSpace(detail.InstituteName))
                                    {
                                        return ApplicationResource.EnterUniversityName;
                                    }

                                    if (string.IsNullOrWhiteSpace(detail.Title))
                                    {
                                        return ApplicationResource.EnterStudyMajor;
                                    }

                                    if (detail.StudyLevelId == null || string.IsNullOrWhiteSpace(detail.StudyLevelId.id))
                                    {
                                        return ApplicationResource.SelectStudyLevel;
                                    }

                                    if (string.IsNullOrWhiteSpace(detail.StudyStartYear))
                                    {
                                        return ApplicationResource.SelectStudyStartYear;
                                    }
                                    // Years must parse exactly against the "yyyy" pattern with the
                                    // invariant culture. For example, "2010" passes and "20x0"
                                    // fails.
                                    string startDateformat = "yyyy";
                                    if (!DateTime.TryParseExact(detail.StudyStartYear, startDateformat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startDateVAlue))
                                    {
                                        return ApplicationResource.EnterStudyStartDateInYYYYFormat;
                                    }

                                    if (string.IsNullOrWhiteSpace(detail.GraduationYear))
                                    {
                                        return ApplicationResource.SelectGraduationYear;
                                    }

                                    string graduationDateFormat = "yyyy";
                                    if (!DateTime.TryParseExact(detail.GraduationYear, graduationDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime graduationDateVAlue))
                                    {
                                        return ApplicationResource.EnterGraduationYearInYYYYFormat;
                                    }

                                    // Equal years pass. For example, start 2012 with graduation
                                    // 2010 is rejected, while start 2010 with graduation 2010
                                    // passes.
                                    if (!string.IsNullOrWhiteSpace(detail.StudyStartYear) && !string.IsNullOrWhiteSpace(detail.GraduationYear))
                                    {
                                        var studyYear = int.Parse(detail.StudyStartYear);
                                        var graduationYear = int.Parse(detail.GraduationYear);
                                        if (studyYear > graduationYear)
                                        {
                                            return ApplicationResource.YearOfStudyStartCanNotBeGraterThanGraduationYear;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        // Travel rows may leave either date empty. Only dates that are filled in
                        // are format-checked, and the order check needs both.
                        if (PreviousTravelDetailsVisibiity)
                        {
                            if (TravelDetails != null && TravelDetails.Count > 0)
                            {
                                foreach (var detail in TravelDetails)
                                {
                                    if (!string.IsNullOrWhiteSpace(detail.ExitDate))
                                    {
                                        // Dates must match dd-MM-yyyy exactly. For example,
                                        // 05-03-2021 passes and 5/3/2021 fails.
                                        if (!DateTime.TryParseExact(detail.ExitDate, _travelUIDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exitDateValue))
                                        {
                                            return ApplicationResource.EnterValidExitDataInFormat;
                                        }
                                    }

                                    if (!string.IsNullOrWhiteSpace(detail.EntryDate))
                                    {
                                        if (!DateTime.TryParseExact(detail.EntryDate, _travelUIDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime EntryDateValue))
                                        {
                                            return ApplicationResource.EnterValidEntryDateInFormat;
                                        }
                                    }

                                    // Exit must not come after entry. For example, exit 10-01-2020
                                    // with entry 05-01-2020 is rejected, and the same day for both
                                    // passes.
                                    if (!string.IsNullOrWhiteSpace(detail.ExitDate) && !string.IsNullOrWhiteSpace(detail.EntryDate))
                                    {
                                        var exitDate = DateTime.ParseExact(detail.ExitDate, _travelUIDateFormat, CultureInfo.InvariantCulture);
                                        var company_exitDate = exitDate.ToString(_travelSubmitDateFormat);

                                        var entryDate = DateTime.ParseExact(detail.EntryDate, _travelUIDateFormat, CultureInfo.InvariantCulture);
                                        var company_entryDate = entryDate.ToString(_travelSubmitDateFormat);

                                        if (exitDate > entryDate)
                                        {
                                            return ApplicationResource.ExitDateCanNotBeGreatedThanEntryDate;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            return null;
        }

        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // In edit mode the user is asked before leaving unless the current data matches
                // the last saved draft. In view mode the form closes at once.
                if (!IsViewMode)
                {
                    // With nothing saved or loaded yet there is no baseline to compare, so the
                    // prompt always appears.
                    if (string.IsNullOrWhiteSpace(_lastSavedDraftJson))
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            App.PopToLastModel();
                        }
                    }
                    else
                    {
                        // The model is rebuilt first so the comparison sees the current fields.
                        // This also removes incomplete previous-certificate and travel rows from
                        // the on-screen lists before any prompt appears.
                        PrepareSubmitDataModel();
                        if (CommonUtils.CompareJson(JsonConvert.SerializeObject(SubmitJsonModel), _lastSavedDraftJson))
                        {
                            App.PopToLastModel();
                        }
                        else
                        {
                            if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                            {
                                App.PopToLastModel();
                            }
                        }
                    }
                }
                else
                {
                    App.PopToLastModel();
                }
            });
        }

        private async void GoToPreviousPage(object step)
        {
            try
            {
                // Only the first step in edit mode asks before leaving. Other steps, and view
                // mode, pop the current modal directly. Errors are reported without an alert.
                if (step != null && step.Equals("FirstStep") && !IsViewMode)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception x)
            {
                CommonUtils.ReportException(x);
            }
        }

        /// <summary>
        /// Removes previous-certificate rows that lack a required value or have non-numeric years,
        /// and travel rows that lack a date or have one not in dd-MM-yyyy. Rows are gathered first
        /// and removed afterwards, because an ObservableCollection cannot be changed while it is
        /// being enumerated.
        /// </summary>
        void DeleteUnfilledFormData()
        {
            if (PreviousCertificateDetails != null && PreviousCertificateDetails.Any())
            {
                var filledData = new List<PreviousCertificatesUIModel>();
                foreach (var detail in PreviousCertificateDetails)
                {
                    // A row missing any one field is dropped even if the rest is filled. For
                    // example, a row with country, university, title, level and start year but no
                    // graduation year is removed.
                    if (detail.SelectedCountry == null || string.IsNullOrWhiteSpace(detail.SelectedCountry.id) ||
                        string.IsNullOrWhiteSpace(detail.InstituteName) ||
                        detail.StudyLevelId == null || string.IsNullOrWhiteSpace(detail.StudyLevelId.id) ||
                        string.IsNullOrWhiteSpace(detail.Title) ||
                        string.IsNullOrWhiteSpace(detail.StudyStartYear) ||
                        string.IsNullOrWhiteSpace(detail.GraduationYear)
                        )
                    {
                        filledData.Add(detail);
                    }

                    if (!string.IsNullOrWhiteSpace(detail.StudyStartYear) && !string.IsNullOrWhiteSpace(detail.GraduationYear))
                    {
                        // For example, start "2010" with graduation "2012x" removes the row
                        // because the second value does not parse as an integer.
                        if (!int.TryParse(detail.StudyStartYear, out var studyYear)
                        || !int.TryParse(detail.GraduationYear, out var graduationYear))
                        {
                            filledData.Add(detail);
                        }
                    }
                }

                if (filledData != null && filledData.Any())
                {
                    foreach (var item in filledData)
                    {
                        PreviousCertificateDetails.Remove(item);
                    }
                }
            }

            if (TravelDetails != null && TravelDetails.Any())
            {
                var filledTravelDetails = new List<TravelDetailUIModel>();
                foreach (var detail in TravelDetails)
                {
                    // For example, a travel row with an exit date but an empty entry date is
                    // removed, and so is one with entry "2021-03-05", which is not in dd-MM-yyyy.
                    if (string.IsNullOrWhiteSpace(detail.ExitDate) ||
                       string.IsNullOrWhiteSpace(detail.EntryDate))
                    {
                        filledTravelDetails.Add(detail);
                    }

                    if (!string.IsNullOrWhiteSpace(detail.ExitDate) && !string.IsNullOrWhiteSpace(detail.EntryDate))
                    {
                        if (!DateTime.TryParseExact(detail.ExitDate, _travelUIDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exitDateValue) ||
                        !DateTime.TryParseExact(detail.EntryDate, _travelUIDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime EntryDateValue))
                        {
                            filledTravelDetails.Add(detail);
                        }
                    }
                }

                if (filledTravelDetails != null && filledTravelDetails.Any())
                {
                    foreach (var item in filledTravelDetails)
                    {
                        TravelDetails.Remove(item);
                    }
                }
            }
        }

        private async void NavigateToSteps(object step)
        {
            try
            {         
            if (PageIsBusy)
            {
                return;
            }

            // Each forward step validates only the page being left, saves a silent draft, then
            // pushes the next page. Validation messages stop the move.
            if (step.Equals("GoToStepTwo"))
            {
                string validateMessage = Validate(1);
                if (!string.IsNullOrWhiteSpace(validateMessage))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, validateMessage, ApplicationResource.OK);
                    return;
                }

                // In edit mode this save runs PrepareSubmitDataModel, which writes the
                // instituteId, studyAreaCodeId and studyStartDate read on the next line.
                await SaveDataAsDraft(null, silent: true);

                // The category is fetched again from the values just written into the model, and
                // it must come back for step two to open.
                var category = await GetInstituteCategory(SubmitJsonModel.certificateDetails.instituteId, SubmitJsonModel.certificateDetails.studyAreaCodeId, int.Parse(SubmitJsonModel.certificateDetails.studyStartDate));
                if (category != null)
                {
                    SelectedUniversityCategory = category.categoryId;
                    ShowHideControlBasedOnUniversityCategory(SelectedUniversityCategory);
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep2(this));
                }
                else
                {
                    // A null category keeps the user on step one with a server error dialog.
                    newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
                }
            }
            else if (step.Equals("GoToStepThree"))
            {
                string validateMessage = Validate(2);
                if (!string.IsNullOrWhiteSpace(validateMessage))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, validateMessage, ApplicationResource.OK);
                    return;
                }

                await SaveDataAsDraft(null, silent: true);
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep3(this));
            }
            else if (step.Equals("GoToStepFour"))
            {
                string validateMessage = Validate(3);
                if (!string.IsNullOrWhiteSpace(validateMessage))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, validateMessage, ApplicationResource.OK);
                    return;
                }

                // The configuration reads the category and residency status, plus the graduation
                // year and study level that the step-three save wrote into SubmitJsonModel.
                await GetAttachmentConfig();
                await SaveDataAsDraft(null, silent: true);
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep4(this));
            }
            }
            catch (ConnectionErrorException x)
            {
                // A connection error shows a no-internet message, and other errors are reported.
                // The finally block hides the indicator whichever way the step ends.
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Maps certificateDetails.studyLevelId to the fee name searched for in
        /// ServiceDetails.ServiceSubCodes. Ids 1 and 2 each have their own name, ids 3 to 6, 31 and
        /// 32 share one, and any other id returns null. For example, studyLevelId 4 returns the
        /// bachelors-or-lower fee name.
        /// </summary>
        private string GetServiceCode()
        {
            if (SubmitJsonModel.certificateDetails.studyLevelId == 1)
            {
                return "Fees for certificate of equivalence of PhD issued broad";
            }
            else if (SubmitJsonModel.certificateDetails.studyLevelId == 2)
            {
                return "Fees for certificate of equivalence of Masters Degree issued abroad";
            }
            else if (SubmitJsonModel.certificateDetails.studyLevelId == 3 ||
                SubmitJsonModel.certificateDetails.studyLevelId == 4 ||
                SubmitJsonModel.certificateDetails.studyLevelId == 5 ||
                SubmitJsonModel.certificateDetails.studyLevelId == 6 ||
                SubmitJsonModel.certificateDetails.studyLevelId == 31 ||
                SubmitJsonModel.certificateDetails.studyLevelId == 32)
            {
                return "Fees for certificate of equivalence of Bachelors degree or lower degree issued abroad";
            }

            return null;
        }

        /// <summary>
        /// Converts the remaining UI rows into PreviousCertificate entries, parsing the level id
        /// and both years as integers. It runs after DeleteUnfilledFormData has removed incomplete
        /// rows.
        /// </summary>
        void ReadPreviousCertificateDetails()
        {
            PreviousCertificatesList = new List<PreviousCertificate>();
            if (PreviousCertificateDetails != null && PreviousCertificateDetails.Any())
            {
                foreach (var detail in PreviousCertificateDetails)
                {
                    // A row that fails to convert is reported and skipped, and the other rows are
                    // still added.
                    try
                    {
                        var pCertificate = new PreviousCertificate
                        {
                            countryId = detail.SelectedCountry.id,
                            educationalInstitute = detail.InstituteName,
                            title = detail.Title,
                            studyLevelId = int.Parse(detail.StudyLevelId.id),
                        };

                        pCertificate.studyStartYear = int.Parse(detail.StudyStartYear);
                        pCertificate.graduationYear = int.Parse(detail.GraduationYear);

                        PreviousCertificatesList.Add(pCertificate);
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Converts each row that has both dates into dd-MMM-yyyy text. For example, exit
        /// 05-03-2021 becomes 05-Mar-2021. One try block wraps the whole loop, so a row that fails
        /// to parse ends the conversion, keeping only the rows before it.
        /// </summary>
        void ReadTravelDetails()
        {
            TravelDetailList = new List<TravelDetail>();
            if (TravelDetails != null && TravelDetails.Any())
            {
                try
                {
                    TravelDetailList = new List<TravelDetail>();
                    foreach (var detail in TravelDetails)
                    {
                        if (detail.EntryDate != null && detail.ExitDate != null)
                        {
                            var exitDate = DateTime.ParseExact(detail.ExitDate, _travelUIDateFormat, CultureInfo.InvariantCulture);
                            var company_exitDate = exitDate.ToString(_travelSubmitDateFormat, CultureInfo.InvariantCulture);

                            var entryDate = DateTime.ParseExact(detail.EntryDate, _travelUIDateFormat, CultureInfo.InvariantCulture);
                            var company_entryDate = entryDate.ToString(_travelSubmitDateFormat, CultureInfo.InvariantCulture);

                            var travelDetail = new TravelDetail
                            {
                                exitDate = company_exitDate,
                                entryDate = company_entryDate
                            };

                            TravelDetailList.Add(travelDetail);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                }
            }
        }

        /// <summary>
        /// Shows the CallApi indicator around the category API call and returns the response
        /// unchanged. Exceptions are not caught here, so each caller handles them.
        /// </summary>
        private async Task<InstituteCategoryResponse> GetInstituteCategory(int instituteId, int studyAreaCode, int studyStartYear)
        {
            CallApi.Show();
            var response = await EquivalencyHEController.GetInstituteCategory(instituteId, studyAreaCode, studyStartYear);
            CallApi.Hide();
            return response;
        }

        void SubmitToReview(object obj)
        {
            // Runs on the main thread. It checks attachments and the acknowledgement, rebuilds the
            // model with the configuration name, and submits it.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (!await ValidateAttachments())
                    {
                        return;
                    }

                    CallApi.Show();
                    PrepareSubmitDataModel();
                    SubmitJsonModel.documentsConfig = _configNameEn;
                    var response = await EquivalencyHEController.SubmitEquivalencyHE(SubmitJsonModel);
                    // Only a response with status 200 counts as success. It opens the happiness
                    // meter with the new application id, the CRM id and TotalSteps, and any other
                    // outcome shows a server error.
                    if (response != null && response.status == 200)
                    {
                        string navigationParam = 5035.ToString();
                        await Navigation.PushModalAsync(new HappinessMeterView(navigationParam, response.applicationId, false,false, _serviceDraft.CRM_Id, TotalSteps));
                        return;
                    }

                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);

                }
                catch (Exception ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CallApi.Hide();
                }
            });
        }

        public async Task NavigateToHappinessMeter(string applicationId)
        {
            // Opens the happiness meter for the given application id with no CRM id and a fixed
            // step count of 4.
            string navigationParam = 5035.ToString();
            await Navigation.PushModalAsync(new HappinessMeterView(navigationParam, applicationId,false, false, null, 4));
        }

        void SavePaymentDetail(bool paymentStatus)
        {
            // Callback from the payment page opened by ProceedToPayExecute, marshalled to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // A failed payment shows an error. A successful one is saved once against the
                    // CRM id and backend request id, and after that the flag makes further
                    // callbacks do nothing.
                    if (!_isPaymentDetailsSaved)
                    {
                        if (!paymentStatus)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                            return;
                        }

                        CallApi.Show();
                        var isSaved = await EquivalencyHEController.SavePaymentDetail(_serviceDraft.CRM_Id, _backendRequestId);
                        CallApi.Hide();
                        if (!isSaved)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                            return;
                        }

                        _isPaymentDetailsSaved = true;
                    }
                }
                catch (ConnectionErrorException ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                    return;
                }
                catch (Exception ex)
                {
                    CallApi.Hide();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CallApi.Hide();
                }
            });
        }

        static void RemovePaymentPageFromNavigationStack()
        {
            try
            {
                if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.GetType() == typeof(PaymentPage)))
                {
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        private void CreateCertificateLanguageList()
        {
            // The order matters: LoadDraftDataForPage2 selects index 1 for a saved "Y" and index 0
            // otherwise, and PrepareSubmitDataModel sends "Y" only for the second entry's id.
            CertificateLanguage = new ObservableCollection<LookupsUiModel>(new List<LookupsUiModel>
            {
                new LookupsUiModel() {id="116020000", Name="English / Arabic" },
                new LookupsUiModel() {id="116020002", Name=ApplicationResource.Other }
            });
        }

        private void CreateYearList()
        {
            // Builds years from 1920 through the current year for three separate collections,
            // newest first. Sorting by the Name string works because every year in this range has
            // four digits.
            var years = new List<LookupsUiModel>();
            for (int i = 1920; i <= DateTime.Now.Year; i++)
            {
                years.Add(new LookupsUiModel() { id = $"{i}", Name = $"{i}" });
            }

            Years = new ObservableCollection<LookupsUiModel>(years.OrderByDescending(x=>x.Name).ToList());
            StudyStartYearList = new ObservableCollection<LookupsUiModel>(years.OrderByDescending(x => x.Name).ToList());
            StudyEndYearList = new ObservableCollection<LookupsUiModel>(years.OrderByDescending(x => x.Name).ToList());
            var months = new List<LookupsUiModel>();
            for (int i = 1; i <= 12; i++)
            {
                months.Add(new LookupsUiModel() { id = $"{i}", Name = $"{i}" });
            }

            // The start and end month collections are separate, but they share the same twelve
            // item objects.
            StudyStartMonthList = new ObservableCollection<LookupsUiModel>(months);
            StudyEndMonthList = new ObservableCollection<LookupsUiModel>(months);
        }

        private async Task LoadLookupsData()
        {
            // Converts each lookup list to UI models, with an empty collection for any list the
            // API omits. Nothing changes when the lookups call returns null.
            var lookups = await EquivalencyHEController.GetLookups();
            if (lookups != null)
            {
                LookupsList = lookups;
                if (LookupsList != null)
                {
                    ExamHelpCountryList = LookupsList.countries != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.countries)) : new ObservableCollection<LookupsUiModel>();
                    StudyAreaCodesList = LookupsList.studyAreaCodes != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.studyAreaCodes)) : new ObservableCollection<LookupsUiModel>();
                    MobileCodesList = LookupsList.mobileCodes != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.mobileCodes)) : new ObservableCollection<LookupsUiModel>();
                    ObjectionTypesList = LookupsList.objectionTypes != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.objectionTypes)) : new ObservableCollection<LookupsUiModel>();
                    EmiratesList = LookupsList.emirates != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.emirates)) : new ObservableCollection<LookupsUiModel>();
                    StudyLevelsWithOutHighLevlList = LookupsList.studyLevels != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.studyLevels)) : new ObservableCollection<LookupsUiModel>();
                    StudyLevelsList = LookupsList.studyLevels != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.studyLevels)) : new ObservableCollection<LookupsUiModel>();
                    StudyTypesList = LookupsList.studyTypes != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.studyTypes)) : new ObservableCollection<LookupsUiModel>();
                    ResidencyStatus = LookupsList.residencyStatus != null ? new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.residencyStatus)) : new ObservableCollection<LookupsUiModel>();
                    
                    // Removes the entry with id "30" only from StudyLevelsWithOutHighLevlList.
                    // StudyLevelsList keeps every level.
                    var nonHighschoolLevelIndex = StudyLevelsWithOutHighLevlList.IndexOf(StudyLevelsWithOutHighLevlList.Where(x => x.id == "30").FirstOrDefault());
                    StudyLevelsWithOutHighLevlList.RemoveAt(nonHighschoolLevelIndex);

                    if (LookupsList.organizations != null)
                    {
                        // The inserted entry's id is text. PrepareSubmitDataModel therefore cannot
                        // parse it into organizationId and sends only its name as
                        // sponsorAuthority.
                        var lookup = new LookupsJsonModel
                        {
                            id = "Not Applicable",
                            englishName = "Not Applicable",
                            arabicName = "Not Applicable"
                        };
                        LookupsList.organizations.Insert(0, lookup);
                        SponsoringAuthorityInUAE = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsList.organizations));
                    }
                    else
                    {
                        SponsoringAuthorityInUAE = new ObservableCollection<LookupsUiModel>();
                    }
                }
            }
        }

        private async Task LoadCountriesData()
        {
            // Builds CountriesList in the saved language, with Arabic names when it is "ar".
            // Nothing changes when the list is null or empty.
            var countries = await ConfigurationController.GetCountriesForEquivalency();
            if (countries != null && countries.Any())
            {
                countries.Insert(0, new Country { NameAr = ApplicationResource.PleaseSelect, NameEn = ApplicationResource.PleaseSelect });
                var nationalities = new ObservableCollection<LookupsUiModel>();
                countries.ForEach(x => nationalities.Add(new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn, IsArabicCountry = x.IsArabic }));
                // Every entry whose id matches Guid.Empty.ToString() is taken out before sorting
                // by name, and the first of them is put back at index 0 so it stays on top.
                // Validation treats that id as no selection.
                var pleaseSelectCountry = nationalities.Where(x => x.id == Guid.Empty.ToString()).FirstOrDefault();
                List<LookupsUiModel> itemstoremove = new List<LookupsUiModel>();
                foreach (var item in nationalities.Where(x => x.id == Guid.Empty.ToString()))
                {
                    itemstoremove.Add(item);
                }
                foreach (var item in itemstoremove)
                {
                    nationalities.Remove(item);
                }
                CountriesList = new ObservableCollection<LookupsUiModel>(nationalities.OrderBy(x => x.Name));
                CountriesList.Insert(0, pleaseSelectCountry);
            }
        }

        private void LoadProfileData()
        {
            // Runs after lookups and countries are loaded, because nationality and mobile code are
            // matched against those lists.
            CertificateHolderName_DemographicField = ProfileData.ApplicantName;
            if (ProfileData.EmiratesIdNumber != null)
            {
                EmiratesID_DemographicField = ProfileData.EmiratesIdNumber;
            }
            Email_DemographicField = ProfileData.Email;
            PassportNumber_DemographicField = ProfileData.PassportNumber;
            UnifiedNumberr_DemographicField = ProfileData.UnifiedNumber;
            if (CountriesList != null && !string.IsNullOrWhiteSpace(ProfileData.NationalityId))
            {
                SelectedNationality_DemographicField = CountriesList.FirstOrDefault(x => x.id == ProfileData.NationalityId);
            }

            // A mobile number longer than 7 characters is split after its first three. For
            // example, "1234567890" gives code "123", matched by name in MobileCodesList, and
            // number "4567890".
            if (ProfileData.MobileNumber != null && ProfileData.MobileNumber.Length > 7)
            {
                var code = ProfileData.MobileNumber.Substring(0, 3);
                var number = ProfileData.MobileNumber.Substring(3);
                MobileNumber_DemographicField = number;
                if (MobileCodesList != null && MobileCodesList.Any())
                {
                    SelectedMobileCode = MobileCodesList.FirstOrDefault(x => x.Name == code);
                }
            }

            // A number of exactly 7 characters is taken whole, with no code. Shorter numbers are
            // not copied.
            if (ProfileData.MobileNumber != null && ProfileData.MobileNumber.Length == 7)
            {
                MobileNumber_DemographicField = ProfileData.MobileNumber;
            }
        }

        private async Task GetInstitutes(string countryId)
        {
            try
            {
                // Replaces InstituteList with one country's institutes plus the "Other" entry. If
                // an exception occurs, the list is left empty; a connection error shows a message,
                // and other errors are only reported.
                if (InstituteList != null)
                {
                    InstituteList.Clear();
                }

                CallApi.Show(ApplicationResource.Loading);
                var institutes = new List<InstitueDetailsLookupItem>();
                var response = await EquivalencyHEController.GetEquivalencyHEInstitutes(countryId);
                if (response != null && response.institueDetailsLookupItems != null)
                {
                    institutes = response.institueDetailsLookupItems;
                }

                // "Other" is added even when the response is null or has no items, so the list
                // always offers it.
                institutes.Insert(0, new InstitueDetailsLookupItem() { id = this._instituteIdOtherOption, name = "Other", category = 5 });


                var institutesUIModel = new ObservableCollection<LookupsUiModel>();
                institutes.ForEach(x => institutesUIModel.Add(new LookupsUiModel { id = x.id.ToString(), Name = x.name }));
                // Sorting by name puts "Other" in alphabetical order, so it is not necessarily
                // first.
                InstituteList = new ObservableCollection<LookupsUiModel>(institutesUIModel.OrderBy(x => x.Name));
            }
            catch (ConnectionErrorException x)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        private string Validate(int step)
        {
            // Returns the first error for the page being left, or null when the page passes. Steps
            // 1 to 3 match the pages in order. On success, step 1 also copies values forward for
            // step 2.
            switch (step)
            {
                case 1:
                    {
                        if (!IAmApplynungForTheServiceForSelf)
                        {
                            return ApplicationResource.EquivalencyHECondition1;
                        }
                        if (!IHaveAuthenticityLetter)
                        {
                            return ApplicationResource.EquivalencyHECondition2;
                        }
                        // The country needs an id, a name, and an id other than
                        // Guid.Empty.ToString().
                        if (SelectStudyCountry_CategorizingApplication == null || SelectStudyCountry_CategorizingApplication.id == null || selectStudyCountry_CategorizingApplication.Name == null || SelectStudyCountry_CategorizingApplication.id == Guid.Empty.ToString())
                        {
                            return ApplicationResource.SelectCountryOfStudy;
                        }
                        // An empty institute model has a null id and fails here before any
                        // parsing. An id of "0" also counts as not selected.
                        if (SelectedInstitute_CategorizingApplication == null || SelectedInstitute_CategorizingApplication.id == null || int.Parse(SelectedInstitute_CategorizingApplication.id) == 0)
                        {
                            return ApplicationResource.SelectUniversityName;
                        }
                        // Choosing "Other" makes the typed university name mandatory.
                        if (SelectedInstitute_CategorizingApplication != null && SelectedInstitute_CategorizingApplication.id != null && int.Parse(SelectedInstitute_CategorizingApplication.id) == _instituteIdOtherOption)
                        {
                            if (string.IsNullOrEmpty(UniversityName_CertificateDetail))
                            {
                                return ApplicationResource.EnterUniversityName;
                            }
                        }
                        if (SelectedStudyStartMonth == null || string.IsNullOrWhiteSpace(SelectedStudyStartMonth.id))
                        {
                            return ApplicationResource.Select + " " + ApplicationResource.StudyStartMonth;
                        }
                        if (SelectedStudyStartYear == null || string.IsNullOrWhiteSpace(SelectedStudyStartYear.id))
                        {
                            return ApplicationResource.Select + " " + ApplicationResource.YearOfStartStudy;
                        }
                        if (SelectedStudyEndMonth == null || string.IsNullOrWhiteSpace(SelectedStudyEndMonth.id))
                        {
                            return ApplicationResource.Select + " " + ApplicationResource.GraduationMonth;
                        }
                        if (SelectedStudyEndYear == null || string.IsNullOrWhiteSpace(SelectedStudyEndYear.id))
                        {
                            return ApplicationResource.Select + " " + ApplicationResource.GraduateYear;
                        }
                        // Both dates use day 1, so only month and year count, and the end must be
                        // strictly later. For example, start 9/2016 with end 9/2016 fails, and end
                        // 6/2020 passes.
                        if (SelectedStudyStartMonth != null && !string.IsNullOrWhiteSpace(SelectedStudyStartMonth.id) &&
                            SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(SelectedStudyStartYear.id) &&
                            SelectedStudyEndMonth != null && !string.IsNullOrWhiteSpace(SelectedStudyEndMonth.id) &&
                            SelectedStudyEndYear != null && !string.IsNullOrWhiteSpace(SelectedStudyEndYear.id)
                            )
                        {
                            var startDate = new DateTime(int.Parse(SelectedStudyStartYear.id), int.Parse(SelectedStudyStartMonth.id), 1);
                            var endDate = new DateTime(int.Parse(SelectedStudyEndYear.id), int.Parse(SelectedStudyEndMonth.id), 1);
                            if (endDate <= startDate)
                            {
                                return ApplicationResource.StudyStartMonthYearCanNotgreaterThanGraduation;
                            }
                        }
                        if (SelectedStudyAreaCode == null || string.IsNullOrWhiteSpace(SelectedStudyAreaCode.id))
                        {
                            return ApplicationResource.SelectAreaOfStudy;
                        }
                        // On success the chosen institute's name and the study country are copied
                        // into the certificate-detail fields shown on step 2. With "Other", the
                        // typed name is kept.
                        if (SelectedInstitute_CategorizingApplication != null && int.Parse(SelectedInstitute_CategorizingApplication.id) != _instituteIdOtherOption)
                        {
                            UniversityName_CertificateDetail = SelectedInstitute_CategorizingApplication.Name;
                        }
                        SelectedCountryOfStudy_CertificateDetail = SelectStudyCountry_CategorizingApplication;
                        break;
                    }
                case 2:
                    {
                        if (SelectedStudyLevel_CertificateDetails == null || string.IsNullOrWhiteSpace(SelectedStudyLevel_CertificateDetails.id))
                        {
                            return ApplicationResource.SelectProgramLevel;
                        }
                        if (string.IsNullOrWhiteSpace(Title_CertificateDetail))
                        {
                            return ApplicationResource.EnterCertificateTitle;
                        }
                        if (string.IsNullOrWhiteSpace(UniversityName_CertificateDetail))
                        {
                            return ApplicationResource.EnterUniversityName;
                        }
                        if (SelectedCountryOfStudy_CertificateDetail == null || SelectedCountryOfStudy_CertificateDetail.id == null || SelectedCountryOfStudy_CertificateDetail.Name == null || SelectedCountryOfStudy_CertificateDetail.id == Guid.Empty.ToString())
                        {
                            return ApplicationResource.SelectCountryOfStudy;
                        }
                        if (string.IsNullOrWhiteSpace(Major_CertificateDetails))
                        {
                            return ApplicationResource.Enter_Major;
                        }
                        if (SelectedCertificateLanguage == null || string.IsNullOrWhiteSpace(SelectedCertificateLanguage.id))
                        {
                            return ApplicationResource.SelectLanguageOfCertificateIssue;
                        }

                        // Category 4 and above requires the exam country, and 3 and above requires
                        // institute type and study mode. These thresholds match the sections
                        // ShowHideControlBasedOnUniversityCategory shows.
                        if (SelectedUniversityCategory >= 4)
                        {
                            if (SelectedExamHeldCountry == null || SelectedExamHeldCountry.id == null)
                            {
                                return ApplicationResource.SelctExamHeldCountry;
                            }
                        }
                        if (SelectedUniversityCategory >= 3)
                        {
                            if (SelectedTypeOfInstitute_CertificateDetail == null || string.IsNullOrWhiteSpace(SelectedTypeOfInstitute_CertificateDetail.id))
                            {
                                return ApplicationResource.SelectTypeOfInstitute;
                            }
                            if (SelectedStudyType_CertificateDetail == null || string.IsNullOrWhiteSpace(SelectedStudyType_CertificateDetail.id))
                            {
                                return ApplicationResource.SelectModeOfStudy;
                            }
                        }
                        // The free-text sponsor and the scholarship student id are required only
                        // while the sponsoring authority choice has made their field visible.
                        if (SponsoringAuthorityInUAEOtherVisibility)
                        {
                            if (string.IsNullOrWhiteSpace(SponsoringAuthorityInUAEOther))
                            {
                                return ApplicationResource.EnterSponsorAuthorityInUAE;
                            }
                        }
                        if (ScholarshipStudentId_CertificateDetailVisibility)
                        {
                            if (string.IsNullOrWhiteSpace(ScholarshipStudentId_CertificateDetail))
                            {
                                return ApplicationResource.EnterScholarshipStudentId;
                            }
                        }

                        // Previous certificates and travel rows are validated as part of this
                        // step. Each check returns null while its section is hidden.
                        var previousStudyDetailError = ValidatePreviousDetails(1);
                        if (!string.IsNullOrWhiteSpace(previousStudyDetailError))
                        {
                            return previousStudyDetailError;
                        };

                        var travelDetailsError = ValidatePreviousDetails(2);
                        if (!string.IsNullOrWhiteSpace(travelDetailsError))
                        {
                            return travelDetailsError;
                        }


                        break;
                    }
                case 3:
                    {
                        if (string.IsNullOrWhiteSpace(CertificateHolderName_DemographicField))
                        {
                            return ApplicationResource.EnterCertificateHolderName;
                        }
                        if (string.IsNullOrWhiteSpace(EmiratesID_DemographicField))
                        {
                            return ApplicationResource.Enter_EmirateID;
                        }
                        // Hyphens are ignored when counting. For example, "123-4567-8901234-5" has
                        // 15 digits and passes.
                        if (EmiratesID_DemographicField.Replace("-", string.Empty).Length != 15)
                        {
                            return string.Format(ApplicationResource.InvalidFieldFormat, ApplicationResource.EmiratesIdNumber);
                        }
                        if (string.IsNullOrWhiteSpace(PassportNumber_DemographicField))
                        {
                            return ApplicationResource.PleaseEnter + " " + ApplicationResource.PassportNumber;
                        }

                        // Passport numbers shorter than 5 characters are rejected. No upper length
                        // is checked here.
                        if (PassportNumber_DemographicField.Length < 5)
                        {
                            return string.Format(ApplicationResource.InvalidFieldFormat, ApplicationResource.PassportNumber);
                        }

                        if (SelectResidencyStatus == null || string.IsNullOrWhiteSpace(SelectResidencyStatus.id))
                        {
                            return ApplicationResource.SelectResidencyStatus;
                        }

                        if (SelectedNationality_DemographicField == null || SelectedNationality_DemographicField.id == null || SelectedNationality_DemographicField.id == Guid.Empty.ToString())
                        {
                            return ApplicationResource.SelectYourNationality;
                        }

                        // The unified number is required only when the residency status leaves
                        // UnifiedNumberMandatory true.
                        if (UnifiedNumberMandatory && string.IsNullOrEmpty(UnifiedNumberr_DemographicField))
                        {
                            return ApplicationResource.EnterUnifiedNumber;
                        }

                        if (!string.IsNullOrEmpty(UnifiedNumberr_DemographicField))
                        {
                            // A unified number that is filled in must have a length that passes
                            // Constants.Between against 3 and 16, whether or not it is mandatory.
                            if (!JaldeZo.Helpers.Constants.Between(UnifiedNumberr_DemographicField.Length, 3, 16, false))
                            {
                                return string.Format(ApplicationResource.InvalidFieldFormat, ApplicationResource.UnifiedNo);
                            }
                        }

                        if (string.IsNullOrWhiteSpace(Email_DemographicField))
                        {
                            return ApplicationResource.EnterEmail;
                        }

                        if (SelectedMobileCode == null || string.IsNullOrWhiteSpace(SelectedMobileCode.id))
                        {
                            return ApplicationResource.MobileCode;
                        }

                        if (string.IsNullOrWhiteSpace(MobileNumber_DemographicField))
                        {
                            return ApplicationResource.EnterMobileNumber;
                        }

                        break;
                    }
            }
            return null;
        }

        async Task<bool> ValidateAttachments()
        {
            // Finds the first required document without a file name and names it in the message.
            var uploadDocRequired = AttachmentList.FirstOrDefault(p => p.Requirement == AttachmentRequirementEnum.Required && (p.FileName == null || p.FileName == string.Empty));
            if (uploadDocRequired != null && string.IsNullOrWhiteSpace(uploadDocRequired.FileName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAttach + " " + uploadDocRequired.Name, ApplicationResource.OK);
                return false;
            }

            // The acknowledgement is checked only after every required document has a file.
            if (!IHearbyAcknowledgeChecked)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAcceptCondition, ApplicationResource.OK);
                return false;
            }

            return true;
        }

        async void SaveAsDraft(object obj)
        {
            // Async void wrapper so SaveAsDraftCommand can start a non-silent save that shows its
            // result.
            await SaveDataAsDraft(obj);
        }

        async Task SaveDataAsDraft(object obj, bool silent = false)
        {
            // Skipped entirely in view mode. With no CRM id yet, the draft is created; otherwise
            // the existing one is updated. Silent saves show no alerts.
            if (IsViewMode)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
            {
                await SaveDraft(silent);
            }
            else
            {
                await UpdateDraft(silent);
            }
        }

        private async Task SaveDraft(bool silent = true, int cRMApplicationStatus = 1)
        {
            try
            {
                // Creates the draft from the rebuilt model with the given CRM status, which
                // defaults to 1.
                PrepareSubmitDataModel();

                var jsonoutput = JsonConvert.SerializeObject(SubmitJsonModel);
                CallApi.Show();
                var savedDraft = await ServiceCatalogController.SaveDraft(_serviceId, jsonoutput, cRMApplicationStatus);
                CallApi.Hide();
                if (savedDraft != null)
                {
                    // The returned draft becomes _serviceDraft, so later saves update it instead
                    // of creating another.
                    _serviceDraft = savedDraft;
                    SubmitJsonModel.crmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }

                    // The baseline is taken after the CRM id is written into the model, matching
                    // what PrepareSubmitDataModel produces on the next close. A null response
                    // changes neither the draft nor the baseline.
                    _lastSavedDraftJson = JsonConvert.SerializeObject(SubmitJsonModel);
                }
            }
            catch (ConnectionErrorException x)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(ex.Message);
                CommonUtils.ReportException(ex);
            }
        }

        private async Task<bool> UpdateDraft(bool silent = true, int cRMApplicationStatus = 1)
        {
            var result = false;
            try
            {
                // Updates the draft identified by the CRM id and order number, and returns true
                // only when a response comes back.
                PrepareSubmitDataModel();

                var jsonoutput = JsonConvert.SerializeObject(SubmitJsonModel);
                CallApi.Show();
                var serviceCatalogUpdateResponse = await ServiceCatalogController.UpdateDraft(_serviceDraft.CRM_Id, _serviceId, _serviceDraft.OrderNumber, jsonoutput, cRMApplicationStatus);
                CallApi.Hide();
                if (serviceCatalogUpdateResponse != null)
                {
                    result = true;
                    SubmitJsonModel.crmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }

                    // A successful update becomes the new close-check baseline. Failures keep the
                    // old one and show alerts only when not silent.
                    _lastSavedDraftJson = JsonConvert.SerializeObject(SubmitJsonModel);
                }
            }
            catch (ConnectionErrorException x)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(ex.Message);
                CommonUtils.ReportException(ex);
            }
            return result;
        }

        private void PrepareSubmitDataModel()
        {
            // Copies every step's fields into SubmitJsonModel. A selection without an id is
            // skipped, so the model keeps its earlier value, while plain text fields are always
            // copied. Calling this also removes incomplete previous-certificate and travel rows
            // from the on-screen lists.
            SubmitJsonModel.applySelf = IAmApplynungForTheServiceForSelf ? "1" : "0";
            if (SelectedCountryOfStudy_CertificateDetail != null && !string.IsNullOrWhiteSpace(SelectedCountryOfStudy_CertificateDetail.id))
            {
                SubmitJsonModel.certificateDetails.studyCountryId = SelectedCountryOfStudy_CertificateDetail?.id.ToString();
                SubmitJsonModel.certificateDetails.certificateCountryId = SelectedCountryOfStudy_CertificateDetail?.id.ToString();
            }
            if (SelectedInstitute_CategorizingApplication != null && !string.IsNullOrWhiteSpace(SelectedInstitute_CategorizingApplication.id))
            {
                SubmitJsonModel.certificateDetails.instituteId = int.Parse(SelectedInstitute_CategorizingApplication.id);
                SubmitJsonModel.certificateDetails.instituteName = UniversityName_CertificateDetail;
            }
            if (SelectedStudyStartMonth != null && !string.IsNullOrWhiteSpace(SelectedStudyStartMonth.id))
            {
                SubmitJsonModel.certificateDetails.studyStartMonth = int.Parse(SelectedStudyStartMonth.id);
            }
            if (SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(SelectedStudyStartYear.id))
            {
                SubmitJsonModel.certificateDetails.studyStartDate = SelectedStudyStartYear.id;
            }
            if (SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(SelectedStudyAreaCode.id))
            {
                SubmitJsonModel.certificateDetails.studyAreaCodeId = int.Parse(SelectedStudyAreaCode.id);
            }
            if (SelectedStudyLevel_CertificateDetails != null && !string.IsNullOrWhiteSpace(SelectedStudyLevel_CertificateDetails.id))
            {
                SubmitJsonModel.certificateDetails.studyLevelId = int.Parse(SelectedStudyLevel_CertificateDetails.id);
            }
            SubmitJsonModel.certificateDetails.embassyLetter = IHaveAuthenticityLetter ? "1" : "0";
            SubmitJsonModel.certificateDetails.title = Title_CertificateDetail;
            SubmitJsonModel.certificateDetails.major = Major_CertificateDetails;
            SubmitJsonModel.certificateDetails.specialization = Specialization_CertificateDetails;
            // Only the second language entry is sent as "Y". The default empty selection, with a
            // null id, is sent as "N".
            SubmitJsonModel.certificateDetails.checkCertificateLanguage = (SelectedCertificateLanguage.id == "116020002") ? "Y" : "N";
            // Category-dependent values are sent only while their section is visible. Values from
            // a hidden section that were written earlier stay in the model.
            if (CountryWhereWasExamWasHeldVisibility && SelectedExamHeldCountry != null && !string.IsNullOrWhiteSpace(SelectedExamHeldCountry.id))
            {
                SubmitJsonModel.certificateDetails.examHeldCountryId = SelectedExamHeldCountry.id.ToString();
            }
            if (TypeOfInstituteVisibility && SelectedTypeOfInstitute_CertificateDetail != null && !string.IsNullOrWhiteSpace(SelectedTypeOfInstitute_CertificateDetail.id))
            {
                SubmitJsonModel.certificateDetails.instituteTypeId = int.Parse(SelectedTypeOfInstitute_CertificateDetail.id);
            }
            if (StudyTypeCertificateDetailVisibility && SelectedStudyType_CertificateDetail != null && !string.IsNullOrWhiteSpace(SelectedStudyType_CertificateDetail.id))
            {
                SubmitJsonModel.certificateDetails.studyTypeId = int.Parse(SelectedStudyType_CertificateDetail.id);
            }
            if (SelectedStudyEndMonth != null && !string.IsNullOrWhiteSpace(SelectedStudyEndMonth.id))
            {
                SubmitJsonModel.certificateDetails.studyEndMonth = int.Parse(SelectedStudyEndMonth.id);
            }
            if (SelectedStudyEndYear != null && !string.IsNullOrWhiteSpace(SelectedStudyEndYear.id))
            {
                SubmitJsonModel.certificateDetails.graduationYear = int.Parse(SelectedStudyEndYear.id);
            }
            if (CertificateTotalCreditHoursVisibility && !string.IsNullOrWhiteSpace(CertificateTotalCreditHours))
            {
                SubmitJsonModel.certificateDetails.noofHours = int.Parse(CertificateTotalCreditHours);
            }
            if (TransferHoursFromOtherUniversitiesVisibility && !string.IsNullOrWhiteSpace(CertificateTransferHoursFromOtherUniversities))
            {
                SubmitJsonModel.certificateDetails.totalTransferHours = int.Parse(CertificateTransferHoursFromOtherUniversities);
            }
            // A numeric organization id is written first. The branches below then fill
            // sponsorAuthority and studentId according to the flags set by the sponsoring
            // authority setter.
            if (SelectedCertificateSponsoringAuthorityInUAE != null && !string.IsNullOrWhiteSpace(SelectedCertificateSponsoringAuthorityInUAE.id) && int.TryParse(SelectedCertificateSponsoringAuthorityInUAE.id, out int SelectedCertificateSponsoringAuthorityInUAEId))
            {
                SubmitJsonModel.certificateDetails.organizationId = SelectedCertificateSponsoringAuthorityInUAEId;
            }

            // Free-text case: sponsorAuthority is the text the user typed.
            if (SponsoringAuthorityInUAEOtherVisibility)
            {
                ScholarshipStudentId_CertificateDetail = null;

                if (SelectedCertificateSponsoringAuthorityInUAE != null && !string.IsNullOrWhiteSpace(SelectedCertificateSponsoringAuthorityInUAE.id) && int.TryParse(SelectedCertificateSponsoringAuthorityInUAE.id, out int sponsoringOnUAEId))
                {
                    SubmitJsonModel.certificateDetails.organizationId = sponsoringOnUAEId;
                }

                SubmitJsonModel.certificateDetails.sponsorAuthority = SponsoringAuthorityInUAEOther;
            }
            else if (ScholarshipStudentId_CertificateDetailVisibility)
            {
                // Scholarship case: sponsorAuthority is the chosen organization's name, and
                // studentId is the typed id.
                SponsoringAuthorityInUAEOther = null;
                if (SelectedCertificateSponsoringAuthorityInUAE != null && !string.IsNullOrWhiteSpace(SelectedCertificateSponsoringAuthorityInUAE.id))
                {
                    if (int.TryParse(SelectedCertificateSponsoringAuthorityInUAE.id, out int sponsoringOnUAEId))
                    {
                        SubmitJsonModel.certificateDetails.organizationId = sponsoringOnUAEId;
                    }
                    SubmitJsonModel.certificateDetails.sponsorAuthority = SelectedCertificateSponsoringAuthorityInUAE.Name;
                }
                SubmitJsonModel.certificateDetails.studentId = ScholarshipStudentId_CertificateDetail;
            }
            else
            {
                // Any other organization, including Not Applicable, sends its name as
                // sponsorAuthority and no student id.
                SponsoringAuthorityInUAEOther = null;
                ScholarshipStudentId_CertificateDetail = null;
                if (SelectedCertificateSponsoringAuthorityInUAE != null && !string.IsNullOrWhiteSpace(SelectedCertificateSponsoringAuthorityInUAE.id))
                {
                    if (int.TryParse(SelectedCertificateSponsoringAuthorityInUAE.id, out int sponsoringOnUAEId))
                    {
                        SubmitJsonModel.certificateDetails.organizationId = sponsoringOnUAEId;
                    }
                    SubmitJsonModel.certificateDetails.sponsorAuthority = SelectedCertificateSponsoringAuthorityInUAE.Name;
                }
            }

            // Incomplete rows are removed before conversion, and empty lists are sent as null
            // rather than empty arrays.
            DeleteUnfilledFormData();

            ReadPreviousCertificateDetails();
            ReadTravelDetails();

            if (PreviousCertificatesList != null && PreviousCertificatesList.Count > 0)
            {
                SubmitJsonModel.previousCertificates = PreviousCertificatesList;
            }
            else
            {
                SubmitJsonModel.previousCertificates = null;
            }

            if (TravelDetailList != null && TravelDetailList.Count > 0)
            {
                SubmitJsonModel.travelDetails = TravelDetailList;
            }
            else
            {
                SubmitJsonModel.travelDetails = null;
            }

            SubmitJsonModel.applicantFullName = CertificateHolderName_DemographicField;
            if (!string.IsNullOrWhiteSpace(EmiratesID_DemographicField))
            {
                SubmitJsonModel.eidNumber = EmiratesID_DemographicField.Replace("-", string.Empty);
            }
            SubmitJsonModel.passportNumber = PassportNumber_DemographicField;
            if (SelectResidencyStatus != null && !string.IsNullOrWhiteSpace(SelectResidencyStatus.id))
            {
                SubmitJsonModel.residencyStatus = int.Parse(SelectResidencyStatus.id);
            }
            if (SelectedNationality_DemographicField != null && !string.IsNullOrWhiteSpace(SelectedNationality_DemographicField.id))
            {
                SubmitJsonModel.nationalityId = SelectedNationality_DemographicField.id.ToString();
            }
            // A blank unified number is sent as "0", which draft loading turns back into blank.
            if (!string.IsNullOrWhiteSpace(UnifiedNumberr_DemographicField))
            {
                SubmitJsonModel.unifiedNumber = UnifiedNumberr_DemographicField;
            }
            else
            {
                SubmitJsonModel.unifiedNumber = "0";
            }
            SubmitJsonModel.email = Email_DemographicField;

            SubmitJsonModel.mobileCode = SelectedMobileCode?.Name;
            SubmitJsonModel.mobileNumber = MobileNumber_DemographicField;
            SubmitJsonModel.phoneCode = AlternatePhoneCode_DemographicField;
            SubmitJsonModel.phoneNumber = AlternatePhoneNumber_DemographicField;
            SubmitJsonModel.crmApplicationId = _serviceDraft.CRM_Id;
            SubmitJsonModel.userName = ProfileData.UserName;
            // Without a birthday in the profile, today's date is sent in the same dd-MMM-yyyy
            // format.
            if (ProfileData.Birthday.HasValue)
            {
                SubmitJsonModel.dateOfBirth = ((DateTime)ProfileData.Birthday).ToString("dd-MMM-yyyy");
            }
            else
            {
                SubmitJsonModel.dateOfBirth = DateTime.Now.ToString("dd-MMM-yyyy");
            }

            SubmitJsonModel.documentsConfig = _configNameEn;
        }

        /// <summary>
        /// Applies a category to the optional sections. 0 and 1 hide them all, 2 shows only
        /// previous certificates, 3 shows everything except the exam country, and 4 and above show
        /// everything. For 0 to 2 it then clears whichever of the previous-certificate and travel
        /// lists became hidden. A negative category changes no visibility. Any non-zero category
        /// also refreshes the category text.
        /// </summary>
        private void ShowHideControlBasedOnUniversityCategory(int category)
        {
            SelectedUniversityCategory = category;
            if (category != 0)
            {
                DisplayUniversityCategotyText(category);
            }

            if (category == 0)
            {
                CountryWhereWasExamWasHeldVisibility = false;
                TypeOfInstituteVisibility = false;
                StudyTypeCertificateDetailVisibility = false;
                CertificateTotalCreditHoursVisibility = false;
                TransferHoursFromOtherUniversitiesVisibility = false;
                PreviousCertificateDetailsVisibiity = false;
                PreviousTravelDetailsVisibiity = false;
                ClearPreviousDetails();
            }
            else if (category == 1)
            {
                CountryWhereWasExamWasHeldVisibility = false;
                TypeOfInstituteVisibility = false;
                StudyTypeCertificateDetailVisibility = false;
                CertificateTotalCreditHoursVisibility = false;
                TransferHoursFromOtherUniversitiesVisibility = false;
                PreviousCertificateDetailsVisibiity = false;
                PreviousTravelDetailsVisibiity = false;
                ClearPreviousDetails();
            }
            else if (category == 2)
            {
                CountryWhereWasExamWasHeldVisibility = false;
                TypeOfInstituteVisibility = false;
                StudyTypeCertificateDetailVisibility = false;
                CertificateTotalCreditHoursVisibility = false;
                TransferHoursFromOtherUniversitiesVisibility = false;
                PreviousCertificateDetailsVisibiity = true;
                PreviousTravelDetailsVisibiity = false;
                ClearPreviousDetails();
            }
            else if (category == 3)
            {
                CountryWhereWasExamWasHeldVisibility = false;
                TypeOfInstituteVisibility = true;
                StudyTypeCertificateDetailVisibility = true;
                CertificateTotalCreditHoursVisibility = true;
                TransferHoursFromOtherUniversitiesVisibility = true;
                PreviousCertificateDetailsVisibiity = true;
                PreviousTravelDetailsVisibiity = true;
            }
            else if (category >= 4)
            {
                CountryWhereWasExamWasHeldVisibility = true;
                TypeOfInstituteVisibility = true;
                StudyTypeCertificateDetailVisibility = true;
                CertificateTotalCreditHoursVisibility = true;
                TransferHoursFromOtherUniversitiesVisibility = true;
                PreviousCertificateDetailsVisibiity = true;
                PreviousTravelDetailsVisibiity = true;
            }
        }

        private void ClearPreviousDetails()
        {
            // Empties, or creates when null, the previous-certificate and travel collections whose
            // sections are hidden. PrepareSubmitDataModel reads these collections whatever their
            // visibility, so rows left here would be submitted. Categories 3 and above never call
            // this, so their rows remain.
            if (!PreviousCertificateDetailsVisibiity)
            {
                if (PreviousCertificateDetails == null)
                {
                    PreviousCertificateDetails = new ObservableCollection<PreviousCertificatesUIModel>();
                }
                else
                {
                    PreviousCertificateDetails.Clear();
                }
            }

            if (!PreviousTravelDetailsVisibiity)
            {
                if (TravelDetails == null)
                {
                    TravelDetails = new ObservableCollection<TravelDetailUIModel>();
                }
                else
                {
                    TravelDetails.Clear();
                }
            }
        }

        #region LoadDraft
        /// <summary>
        /// Explicit save that shows a success or error alert, unlike the silent saves made while
        /// moving between steps.
        /// </summary>
        public DelegateCommand<object> SaveAsDraftCommand =>
                new BaseCommandHandler<object>(
                    (obj) =>
                    {
                        SaveAsDraft(obj);
                    },
                    () =>
                    {
                        return CommonUtils.IsNavigating;
                    },
                    (ex) =>
                    {
                        CallApi.Hide();
                    }
                );

        async Task LoadDraft(string applicationDraftId)
        {
            // Restores a saved draft: it keeps the draft's metadata, makes its JSON the
            // close-check baseline and replaces SubmitJsonModel with the deserialized copy. Step-1
            // selections are restored in dependency order, and then the category is fetched so the
            // visibility flags are right before LoadDraftDataForPage2 reads them.
            var serviceDraft = await ServiceCatalogController.GetDraft(applicationDraftId);

            // A draft without JSON leaves the form empty and the baseline unset.
            if (string.IsNullOrEmpty(serviceDraft.DraftJson))
            {
                return;
            }

            _serviceDraftResponse = new ServiceDraftResponse
            {
                CRM_Id = serviceDraft.CRM_Id,
                OrderNumber = serviceDraft.OrderNumber,
                ApplicationPaid = serviceDraft.ApplicationPaid,
                BackendRequestId = serviceDraft.BackendRequestId,
                Status = serviceDraft.Status,
                SubmitDate = serviceDraft.SubmitDate,
                DraftJson = serviceDraft.DraftJson,
                Service = serviceDraft.Service
            };

            // A paid draft gets 4 steps instead of 5.
            TotalSteps = serviceDraft.ApplicationPaid ? 4 : 5;
            _lastSavedDraftJson = serviceDraft.DraftJson;
            draftedModel = JsonConvert.DeserializeObject<EquivalencyHESubmitJsonModel>(serviceDraft.DraftJson);
            if (draftedModel != null)
            {
                SubmitJsonModel.crmApplicationId = applicationDraftId;
                SubmitJsonModel = draftedModel;
                IAmApplynungForTheServiceForSelf = (draftedModel.applySelf == "1") ? true : false;
                IHaveAuthenticityLetter = (draftedModel.certificateDetails.embassyLetter == "1") ? true : false;

                if (draftedModel.certificateDetails != null)
                {
                    if (CountriesList != null && CountriesList.Any() && !string.IsNullOrWhiteSpace(draftedModel.certificateDetails.studyCountryId))
                    {
                        SelectStudyCountry_CategorizingApplication = CountriesList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.studyCountryId);
                        // Awaited here so InstituteList holds the country's institutes before the
                        // saved institute is matched. The country setter's own fetch runs
                        // separately and is not awaited.
                        await GetInstitutes(draftedModel.certificateDetails?.studyCountryId);
                    }
                    if (InstituteList != null && InstituteList.Any() && draftedModel.certificateDetails.instituteId != 0)
                    {
                        SelectedInstitute_CategorizingApplication = InstituteList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.instituteId.ToString());
                        UniversityName_CertificateDetail = draftedModel.certificateDetails.instituteName;
                        if (SelectedInstitute_CategorizingApplication != null && !string.IsNullOrWhiteSpace(SelectedInstitute_CategorizingApplication.id) &&
                            int.Parse(SelectedInstitute_CategorizingApplication.id) == _instituteIdOtherOption)
                        {
                            UniversityNameEntryVisibility = true;
                        }
                        else
                        {
                            UniversityNameEntryVisibility = false;
                        }
                    }
                    // CreateYearList ran before this, so these lookups find the saved month and
                    // year. A miss is ignored by the setters.
                    if (draftedModel.certificateDetails.studyStartMonth != 0)
                    {
                        SelectedStudyStartMonth = StudyStartMonthList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.studyStartMonth.ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(draftedModel.certificateDetails.studyStartDate))
                    {
                        SelectedStudyStartYear = StudyStartYearList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.studyStartDate.ToString());
                    }
                    if (StudyAreaCodesList != null && StudyAreaCodesList.Any() && !string.IsNullOrWhiteSpace(draftedModel.certificateDetails.studyCountryId))
                    {
                        SelectedStudyAreaCode = StudyAreaCodesList.FirstOrDefault(x => x.id == $"{draftedModel.certificateDetails.studyAreaCodeId}");
                    }
                }

                // The category must be known before page-2 data loads, because the exam country is
                // restored only while its section is visible.
                if (SelectedInstitute_CategorizingApplication != null && SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(draftedModel.certificateDetails.studyStartDate))
                {
                    var category = await GetInstituteCategory(int.Parse(SelectedInstitute_CategorizingApplication.id), int.Parse(SelectedStudyAreaCode.id), int.Parse(draftedModel.certificateDetails.studyStartDate));
                    if (category != null)
                    {
                        SelectedUniversityCategory = category.categoryId;
                        ShowHideControlBasedOnUniversityCategory(SelectedUniversityCategory);
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    }
                }
                // After the category lookup, the saved institute, its typed name and the name
                // entry visibility are applied again.
                if (InstituteList != null && InstituteList.Any() && draftedModel.certificateDetails != null && draftedModel.certificateDetails.instituteId != 0)
                {
                    SelectedInstitute_CategorizingApplication = InstituteList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.instituteId.ToString());
                    UniversityName_CertificateDetail = draftedModel.certificateDetails.instituteName;
                    if (SelectedInstitute_CategorizingApplication != null && !string.IsNullOrWhiteSpace(SelectedInstitute_CategorizingApplication.id) &&
                        int.Parse(SelectedInstitute_CategorizingApplication.id) == _instituteIdOtherOption)
                    {
                        UniversityNameEntryVisibility = true;
                    }
                    else
                    {
                        UniversityNameEntryVisibility = false;
                    }
                }

                LoadDraftDataForPage2();
                LoadDraftDataForPage3();
            }
        }

        private void LoadDraftDataForPage2()
        {
            // Restores certificate details, previous certificates and travel rows from
            // draftedModel. The sponsoring authority setter runs before the free-text sponsor and
            // the student id, because each of those is restored only while its field is visible.
            if (draftedModel != null)
            {
                if (draftedModel.certificateDetails != null)
                {
                    if (StudyLevelsList != null && StudyLevelsList.Any() && draftedModel.certificateDetails.studyLevelId != 0)
                    {
                        SelectedStudyLevel_CertificateDetails = StudyLevelsList.FirstOrDefault(x => x.id == $"{draftedModel.certificateDetails.studyLevelId}");
                    }
                    Title_CertificateDetail = draftedModel.certificateDetails.title;
                    if (CountriesList != null && CountriesList.Any() && !string.IsNullOrWhiteSpace(draftedModel.certificateDetails.studyCountryId))
                    {
                        SelectedCountryOfStudy_CertificateDetail = CountriesList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.studyCountryId);
                    }
                    Major_CertificateDetails = draftedModel.certificateDetails.major;
                    Specialization_CertificateDetails = draftedModel.certificateDetails.specialization;
                    if (CertificateLanguage != null && CertificateLanguage.Any() && !string.IsNullOrWhiteSpace(draftedModel.certificateDetails.checkCertificateLanguage))
                    {
                        // A saved "Y" selects the second language entry, and any other value
                        // selects the first.
                        SelectedCertificateLanguage = (draftedModel.certificateDetails.checkCertificateLanguage == "Y") ? CertificateLanguage[1] : CertificateLanguage[0];
                    }
                    if (CountriesList != null && CountriesList.Any() && CountryWhereWasExamWasHeldVisibility && !string.IsNullOrWhiteSpace(draftedModel.certificateDetails.examHeldCountryId))
                    {
                        SelectedExamHeldCountry = CountriesList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.examHeldCountryId);
                    }
                    if (TypeOfInstitute_CertificateDetail != null && TypeOfInstitute_CertificateDetail.Any() && draftedModel.certificateDetails.instituteTypeId != 0)
                    {
                        SelectedTypeOfInstitute_CertificateDetail = TypeOfInstitute_CertificateDetail.FirstOrDefault(x => x.id == $"{draftedModel.certificateDetails.instituteTypeId}");
                    }
                    if (StudyTypesList != null && StudyTypesList.Any() && draftedModel.certificateDetails.studyTypeId != 0)
                    {
                        SelectedStudyType_CertificateDetail = StudyTypesList.FirstOrDefault(x => x.id == $"{draftedModel.certificateDetails.studyTypeId}");
                    }
                    if (draftedModel.certificateDetails.studyEndMonth != 0)
                    {
                        SelectedStudyEndMonth = StudyEndMonthList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.studyEndMonth.ToString());
                    }
                    if (draftedModel.certificateDetails.graduationYear != 0)
                    {
                        SelectedStudyEndYear = StudyEndYearList.FirstOrDefault(x => x.id == draftedModel.certificateDetails.graduationYear.ToString());
                    }
                    // Saved numbers become text, so a value never set shows as "0".
                    CertificateTotalCreditHours = $"{draftedModel.certificateDetails.noofHours}";
                    CertificateTransferHoursFromOtherUniversities = $"{draftedModel.certificateDetails.totalTransferHours}";
                    // An organization id of 0 skips restoring, so the Not Applicable choice, whose
                    // id is not numeric, comes back unselected.
                    if (SponsoringAuthorityInUAE != null && SponsoringAuthorityInUAE.Any() && draftedModel.certificateDetails.organizationId != 0)
                    {
                        SelectedCertificateSponsoringAuthorityInUAE = SponsoringAuthorityInUAE.FirstOrDefault(x => x.id == $"{draftedModel.certificateDetails.organizationId}");
                    }
                    if (SponsoringAuthorityInUAEOtherVisibility)
                    {
                        SponsoringAuthorityInUAEOther = draftedModel.certificateDetails.sponsorAuthority;
                    }
                    if (ScholarshipStudentId_CertificateDetailVisibility)
                    {
                        ScholarshipStudentId_CertificateDetail = draftedModel.certificateDetails.studentId;
                    }
                }
                if (draftedModel.previousCertificates != null && draftedModel.previousCertificates.Any())
                {
                    var previousCertificates = new List<PreviousCertificatesUIModel>();
                    foreach (var item in draftedModel.previousCertificates)
                    {
                        var previousCertificate = new PreviousCertificatesUIModel();
                        // Each restored row gets its own copies of the country and study level
                        // lists. Selections are matched by id, and years by name.
                        previousCertificate.CountriesList = CountriesList.ToList();
                        previousCertificate.StudyLevelsList = StudyLevelsList.ToList();
                        previousCertificate.InstituteName = item.educationalInstitute;
                        previousCertificate.Title = item.title;
                        if (!string.IsNullOrWhiteSpace(item.countryId))
                        {
                            previousCertificate.SelectedCountry = previousCertificate.CountriesList.FirstOrDefault(x => x.id == item.countryId);
                        }
                        if (item.studyLevelId != 0)
                        {
                            previousCertificate.StudyLevelId = previousCertificate.StudyLevelsList.FirstOrDefault(x => x.id == $"{item.studyLevelId}");
                        }
                        if (item.studyStartYear != 0)
                        {
                            previousCertificate.SelectedStudyStartYear = Years.FirstOrDefault(x => x.Name == item.studyStartYear.ToString());
                            previousCertificate.StudyStartYear = previousCertificate.SelectedStudyStartYear.Name;
                            previousCertificate.Years = Years.ToList();
                        }
                        if (item.graduationYear != 0)
                        {
                            previousCertificate.SelectedGraduationYear = Years.FirstOrDefault(x => x.Name == item.graduationYear.ToString());
                            previousCertificate.GraduationYear = previousCertificate.SelectedGraduationYear.Name;
                            previousCertificate.GraduationYear = previousCertificate.SelectedGraduationYear.Name;
                            previousCertificate.Years = Years.ToList();
                        }
                        previousCertificates.Add(previousCertificate);
                    }
                    PreviousCertificateDetails = new ObservableCollection<PreviousCertificatesUIModel>(previousCertificates);
                }

                if (draftedModel.travelDetails != null && draftedModel.travelDetails.Any())
                {
                    var travelDetails = new List<TravelDetailUIModel>();
                    foreach (var item in draftedModel.travelDetails)
                    {
                        var travelDetail = new TravelDetailUIModel();
                        // Saved dates are parsed with the current culture and shown as dd-MM-yyyy.
                        // For example, 05-Mar-2021 is shown as 05-03-2021 where the current
                        // culture can parse it.
                        if (!string.IsNullOrWhiteSpace(item.entryDate))
                        {
                            travelDetail.EntryDate = DateTime.Parse(item.entryDate).ToString(_travelUIDateFormat);
                        }
                        if (!string.IsNullOrWhiteSpace(item.exitDate))
                        {
                            travelDetail.ExitDate = DateTime.Parse(item.exitDate).ToString(_travelUIDateFormat);
                        }
                        travelDetails.Add(travelDetail);
                    }
                    TravelDetails = new ObservableCollection<TravelDetailUIModel>(travelDetails);
                }
            }
        }

        private void LoadDraftDataForPage3()
        {
            if (draftedModel != null)
            {
                // Restores the personal fields. A unified number of "0", which
                // PrepareSubmitDataModel writes for a blank one, stays blank, and the mobile code
                // is matched by name.
                CertificateHolderName_DemographicField = draftedModel.applicantFullName;
                EmiratesID_DemographicField = draftedModel.eidNumber;
                PassportNumber_DemographicField = draftedModel.passportNumber;
                if (ResidencyStatus != null && ResidencyStatus.Any() && draftedModel.residencyStatus != 0)
                {
                    SelectResidencyStatus = ResidencyStatus.FirstOrDefault(x => x.id == $"{draftedModel.residencyStatus}");
                }
                if (CountriesList != null && CountriesList.Any() && !string.IsNullOrWhiteSpace(draftedModel.nationalityId))
                {
                    SelectedNationality_DemographicField = CountriesList.FirstOrDefault(x => x.id == draftedModel.nationalityId);
                }
                if (!string.IsNullOrWhiteSpace(draftedModel.unifiedNumber) && draftedModel.unifiedNumber != "0")
                {
                    UnifiedNumberr_DemographicField = draftedModel.unifiedNumber;
                }
                Email_DemographicField = draftedModel.email;
                if (MobileCodesList != null && MobileCodesList.Any() && !string.IsNullOrWhiteSpace(draftedModel.mobileCode))
                {
                    SelectedMobileCode = MobileCodesList.FirstOrDefault(x => x.Name == $"{draftedModel.mobileCode}");
                }
                MobileNumber_DemographicField = draftedModel.mobileNumber;
                AlternatePhoneCode_DemographicField = draftedModel.phoneCode;
                AlternatePhoneNumber_DemographicField = draftedModel.phoneNumber;
            }
        }

        private async Task<IEnumerable<DocumentUIModel>> LoadDraftAttachments(string applicationId, IEnumerable<DocumentUIModel> documents)
        {
            return await DocumentController.GetDocuments(_applicationDraftId, documents, true);
        }

        /// <summary>
        /// Has EquivalencyHEHelper pick the configuration name from the category, certificate
        /// language, residency status, graduation year and study level, then loads that
        /// configuration's documents. The list is replaced only when documents come back, and
        /// errors are reported without an alert.
        /// </summary>
        async Task GetAttachmentConfig()
        {
            CallApi.Show();
            try
            {
                _configNameEn = EquivalencyHEHelper.GetAttachmentConfiguration(SelectedUniversityCategory, SelectedCertificateLanguage.id, SelectResidencyStatus.id, SubmitJsonModel.certificateDetails.graduationYear, SubmitJsonModel.certificateDetails.studyLevelId);
                var documents = await EquivalencyHEHelper.GetAttachmentConfig(_serviceId, _serviceDraft.CRM_Id, _serviceStatus, _configNameEn);
                if (documents != null && documents.Any())
                {
                    AttachmentList = new ObservableCollection<DocumentUIModel>(documents);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }
        #endregion

        async Task GetServiceDetails(string serviceId)
        {
            // On a null response the indicator is hidden and a server error is shown, but nothing
            // is thrown, so Initialize keeps loading.
            var response = await ServiceCatalogController.GetServiceDetails(serviceId);
            if (response == null)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            ServiceDetails = response;
        }

        #region ProceedToPay
        async Task ProceedToPay(object obj)
        {
            try
            {
                PaymentPage paymentPage;

                // Opens the payment page for the draft held in _serviceDraftResponse, with
                // PaymentCallBack and TotalSteps. Without a loaded draft it does nothing, and
                // errors are reported with a try-again alert.
                if (_serviceDraftResponse != null)
                {
                    CallApi.Show();
                    var serviceCode = GetServiceCode();
                    // Null-conditional access lets missing service details or sub codes give a
                    // null sub code.
                    var SubCode = ServiceDetails?.ServiceSubCodes?.FirstOrDefault(x => x.Name.ToLower().Equals(serviceCode.ToLower()))?.Subcode;
                    paymentPage = new PaymentPage(_serviceDraftResponse.CRM_Id, PaymentCallBack, SubCode, TotalSteps);
                    await Navigation.PushModalAsync(paymentPage);
                    CallApi.Hide();
                    return;
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }

        private void PaymentCallBack(bool isSuccess)
        {
            // Handles the payment result on the main thread. A failure shows an error. A success
            // saves the payment against the loaded draft's CRM id, then moves from the payment
            // page to the confirmation page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {

                try
                {
                    if (!isSuccess)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                        return;
                    }

                    CallApi.Show();

                    var isSaved = await EquivalencyGEController.SavePaymentDetail(_serviceDraftResponse.CRM_Id, _backendRequestId);
                    if (!isSaved)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                        CallApi.Hide();
                    }

                    // The payment page is found by its Title "payment" and popped if it is still
                    // in the modal stack.
                    if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "payment"))
                    {
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    }

                    // A confirmation page is pushed only when none titled
                    // "ServiceConfirmationPage" is already open, so repeated callbacks do not
                    // stack copies.
                    if (!Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "ServiceConfirmationPage"))
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(_serviceDraftResponse.CRM_Id, TotalSteps));
                    }
                }
                catch(Exception ex)
                {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                CommonUtils.ReportException(ex);
                }
                finally
                {
                    CallApi.Hide();
                }
            });
        }
        #endregion

        public async Task<bool> ValidateReturnedDocument()
        {
            // Finds the first required document marked as returned whose file has not been
            // replaced, asks for it to be uploaded again and returns false. Returns true when no
            // such document is left.
            var uploadDocRequired = AttachmentList.FirstOrDefault(x => x.Requirement == AttachmentRequirementEnum.Required
                                                              && x.IsReturned && !x.IsReturnedDocumentChanged);
            if (uploadDocRequired == null)
            {
                return true;
            }

            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseReUpload + " " + uploadDocRequired.Name, ApplicationResource.OK);
            return false;
        }

        private void DisplayUniversityCategotyText(int category)
        {
            // Turns the category number into display text and builds the sentence in the saved
            // language, showing only the matching label. Categories 1 to 4 have texts, and any
            // other value keeps the previous UniversityCategory text.
            switch (category)
            {
                case 1:
                    UniversityCategory = ApplicationResource.One;
                    break;

                case 2:
                    UniversityCategory = ApplicationResource.Two;

                    break;
                case 3:
                    UniversityCategory = ApplicationResource.Three;

                    break;
                case 4:
                    UniversityCategory = ApplicationResource.Four;

                    break;
            }
            // The Arabic sentence is used when the saved language is "ar". Every other language
            // gets the English sentence.
            if (Settings.SavedLanguage == "ar")
            {
                ApplicationCategoryText = "تصنيف الطلب الفئة " + UniversityCategory + " ، للاطلاع على المزيد من المعلومات حول الفئات يمكنك من خلال بطاقة الخدمة (المستندات المطلوبة) الضغط هنا";
                LabelApplicationCategoryTextEnglishVisible = false;
                LabelApplicationCategoryTextArabicVisible = true;
            }
            else
            {
                ApplicationCategoryText = "Application Category " + UniversityCategory + ", for more information about categories please check Service card (Required Documents) Click here";
                LabelApplicationCategoryTextEnglishVisible = true;
                LabelApplicationCategoryTextArabicVisible = false;
            }
        }
    }
}
