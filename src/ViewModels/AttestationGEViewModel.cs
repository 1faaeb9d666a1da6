/*
 * Drives a multi-step attestation request form whose step pages all bind to this one view model
 * instance, which is passed into each pushed page. On first appearance it loads service details,
 * the lookup lists and, if an application id was given, a saved draft whose ids are matched back
 * onto the lookup selections. Moving forward validates the current step and silently saves the
 * form as a draft. ReadAllData is the one place that turns the selections into the JSON payload
 * used for drafts, resubmission and submission. The last step validates attachments, saves the
 * draft and opens a payment page, whose callback submits the application once payment succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using Prism.Commands;
using Prism.Navigation;
using JaldeZo.Model;
using JaldeZo.Views;
using Prism.Unity;
using Unity;
using Xamarin.Forms;
using Xamarin.Essentials;
using JaldeZo.Enums;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Newtonsoft.Json;
using JaldeZo.API.Model;
using JaldeZo.Resources;
using JaldeZo.Interfaces;
using Xamarin.CommunityToolkit.Helpers;
using System.Text.RegularExpressions;
using System.IO;
using JaldeZo.Helpers;
using System.Net.Http;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// One instance holds the fields of every step, so values entered on one step page are still
    /// there when another page is pushed or popped.
    /// </summary>
    public class AttestationGEViewModel : newBaseViewModel
    {
        /// <summary>
        /// Step count exposed to the pages: 4 by default, set to 3 by the constructor when the
        /// application is already submitted.
        /// </summary>
        private int _steps = 4;

        public int Steps
        {
            get { return _steps; }
            set { _steps = value; NotifyPropertyChanged("Steps"); }
        }

        /// <summary>
        /// Baseline for unsaved-change detection in CloseServiceMethod. LoadDraft sets it from the
        /// raw draft JSON, and each successful save sets it from the serialized payload. While it
        /// is null or blank, closing always asks for confirmation.
        /// </summary>
        private string _lastSavedDraftJson;


        // Is application submitted
        private bool _isApplicationSubmitted = false;

        #region components Visibility 

        /// <summary>
        /// True only when the stored profile has a non-blank Emirates ID number; set by
        /// GetUserProfileData.
        /// </summary>
        private bool _emirateIdVisibility = false;
        public bool EmirateIdVisibility
        {
            get { return _emirateIdVisibility; }
            set { _emirateIdVisibility = value; NotifyPropertyChanged(nameof(EmirateIdVisibility)); }
        }
        #endregion

        #region Commands
        // Steps gestures commands
        public ICommand BackButton { get; set; }
        /// <summary>
        /// Assigned together with BackButton and DwonloadFile in SetupCommands, which the
        /// constructor calls, so these exist before any page binds to them.
        /// </summary>
        public ICommand CloseService { get; set; }
        public ICommand femaleCommand { get; set; }

        /// <summary>
        /// Expression-bodied, so every read of this property builds a new BaseCommandHandler. The
        /// three delegates are the action, a predicate returning CommonUtils.IsNavigating, and an
        /// exception callback that calls CallApi.Hide. The action pushes the profile page modally,
        /// passing true to it.
        /// </summary>
        public DelegateCommand<object> UpdateProfileTapped => new BaseCommandHandler<object>(
       async obj => await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new JaldeZo.Views.UserProfile(true)),
       () =>
       {
           return CommonUtils.IsNavigating;
       },
       ex =>
       {
           CallApi.Hide();
       });

        // Download File
        public ICommand DwonloadFile { get; set; }

        /// <summary>
        /// Same three-delegate pattern as UpdateProfileTapped; the work and its own alerts live in
        /// ResubmitCommandExecute.
        /// </summary>
        public DelegateCommand<object> ResubmitCommand => new BaseCommandHandler<object>(
            async obj =>
            {
                await ResubmitCommandExecute(obj);
            },
            () =>
            {
                return CommonUtils.IsNavigating;
            },
            ex =>
            {
                CallApi.Hide();
            });
        /// <summary>
        /// Unlike the expression-bodied commands, this one is created once in SetupCommands and is
        /// given no exception callback.
        /// </summary>
        public DelegateCommand<object> ViewNextCommand { get; set; }

        /// <summary>
        /// Passes the command parameter on; the parameter text "SaveAndPayLater" switches
        /// SaveDataAsDraft to its attachment-validating branch.
        /// </summary>
        public DelegateCommand<object> SaveAsDraftCommand => new BaseCommandHandler<object>(
            obj =>
            {
                SaveAsDraft(obj);
            },
            () =>
            {
                return CommonUtils.IsNavigating;
            },
            ex =>
            {
                CallApi.Hide();
            });

        /// <summary>
        /// The parameter selects the target: "GoToStepTwo", "GoToStepThree", or anything else to
        /// submit, as handled in NavigateToSteps.
        /// </summary>
        public DelegateCommand<object> ContinueCommand => new BaseCommandHandler<object>(
            obj =>
            {
                NavigateToSteps(obj);
            },
            () =>
            {
                return CommonUtils.IsNavigating;
            },
            ex =>
            {
                CallApi.Hide();
            });
        #endregion

        #region Step1
        private bool _iHearbyAcknowledgeChecked = false;
        /// <summary>
        /// Acknowledgement checkbox. ValidateAttachments refuses to continue while it is false, for
        /// both submission and resubmission.
        /// </summary>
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

        /// <summary>
        /// Contact data for the first step. GetUserProfileData replaces it from
        /// Settings.UserProfile on every appearance, and ValidateStep1 reads it.
        /// </summary>
        private JaldeZo.API.Model.UserProfile _userProfile;
        public JaldeZo.API.Model.UserProfile UserProfile
        {
            get { return _userProfile; }
            set { _userProfile = value; NotifyPropertyChanged(nameof(UserProfile)); }
        }
        private PESProfileModel _userProfileData = new PESProfileModel();
        public PESProfileModel UserProfileData
        {
            get { return _userProfileData; }
            set { _userProfileData = value; NotifyPropertyChanged(nameof(UserProfileData)); }
        }

        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Like every lookup selection setter here, a null value is ignored. Clearing a picker, or
        /// a FirstOrDefault in LoadDraft that finds no match, therefore keeps the previous
        /// selection.
        /// </summary>
        public LookupsUiModel SelectedNationality
        {
            get { return selectedNationality; }
            set
            {
                try
                {
                    if (value == null)
                        return;
                    selectedNationality = value;
                    NotifyPropertyChanged(nameof(SelectedNationality));
                }
                catch (Exception e)
                {
                }
            }
        }
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get { return nationalityList; }
            set { nationalityList = value; NotifyPropertyChanged(nameof(NationalityList)); }
        }

        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        public LookupsUiModel SelectedGender
        {
            get { return selectedGender; }
            set
            {
                try
                {
                    if (value == null)
                        return;
                    selectedGender = value;
                    NotifyPropertyChanged(nameof(SelectedGender));

                }
                catch (Exception e)
                {
                }
            }
        }

        public ObservableCollection<LookupsUiModel> GenderList
        {
            get { return genderList; }
            set { genderList = value; NotifyPropertyChanged(nameof(GenderList)); }
        }
        private string _sISStudentNumber;
        private string _schoolName;
        private ObservableCollection<LookupsUiModel> educationalZoneList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> requestTypeList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> certificateTypeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> EducationalZoneList
        {
            get { return educationalZoneList; }
            set { educationalZoneList = value; NotifyPropertyChanged(nameof(EducationalZoneList)); }
        }
        public ObservableCollection<LookupsUiModel> RequestTypeList
        {
            get { return requestTypeList; }
            set { requestTypeList = value; NotifyPropertyChanged(nameof(RequestTypeList)); }
        }
        public ObservableCollection<LookupsUiModel> CertificateTypeList
        {
            get { return certificateTypeList; }
            set { certificateTypeList = value; NotifyPropertyChanged(nameof(CertificateTypeList)); }
        }


        /// <summary>
        /// Null is ignored but an empty string is accepted; ReadAllData turns a blank value into
        /// null in the payload.
        /// </summary>
        public string SISStudentNumber
        {
            get { return _sISStudentNumber; }
            set
            {
                if (value == null)
                    return;
                _sISStudentNumber = value;
                NotifyPropertyChanged(nameof(SISStudentNumber));
            }
        }
        public string SchoolName
        {
            get { return _schoolName; }
            set
            {
                if (value == null)
                    return;
                _schoolName = value;
                NotifyPropertyChanged(nameof(SchoolName));
            }
        }


        public LookupsUiModel SelectedRequestType
        {
            get { return selectedRequestType; }

            set
            {
                if (value == null)
                    return;
                selectedRequestType = value;
                NotifyPropertyChanged(nameof(SelectedRequestType));
                // Id "2" shows the period-of-study picker and the second note; any other non-blank
                // id hides the picker and shows the first note. ValidateStep2 applies the same "2"
                // test to decide whether a period is required.
                if (selectedRequestType != null && !string.IsNullOrWhiteSpace(selectedRequestType.id))
                {
                    if (selectedRequestType.id == "2")
                    {
                        ShowPeriodOfStudy = true;
                        ShowNoteOfRequestType1 = false;
                        ShowNoteOfRequestType2 = true;
                    }
                    else
                    {
                        ShowPeriodOfStudy = false;
                        ShowNoteOfRequestType1 = true;
                        ShowNoteOfRequestType2 = false;
                    }
                }
            }
        }

        public LookupsUiModel SelectedEducationalZone
        {
            get { return selectedEducationalZone; }

            set
            {
                if (value == null)
                    return;
                selectedEducationalZone = value;
                NotifyPropertyChanged(nameof(SelectedEducationalZone));
            }
        }
        /// <summary>
        /// Grade picker item taken from GradeList, whose names LoadLookUpData trims before building
        /// the list.
        /// </summary>
        public LookupsUiModel SelectedGrade
        {
            get { return selectedGrade; }

            set
            {
                if (value == null)
                    return;
                selectedGrade = value;
                NotifyPropertyChanged(nameof(SelectedGrade));
            }
        }
        public LookupsUiModel SelectedCertificateType
        {
            get { return selectedCertificateType; }

            set
            {
                if (value == null)
                    return;
                selectedCertificateType = value;
                NotifyPropertyChanged(nameof(SelectedCertificateType));
            }
        }


        #endregion
        #region step2


        /// <summary>
        /// Of these lists, GradeList, AcademicYearList and PeriodOfStudyList are filled by
        /// LoadLookUpData.
        /// </summary>
        private ObservableCollection<LookupsUiModel> schoolYearList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> gradeList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> streamList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> academicYearList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> periodOfStudyList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> emirateList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> schoolTypeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> SchoolYearList
        {
            get { return schoolYearList; }
            set { schoolYearList = value; NotifyPropertyChanged(nameof(SchoolYearList)); }
        }
        public ObservableCollection<LookupsUiModel> GradeList
        {
            get { return gradeList; }
            set { gradeList = value; NotifyPropertyChanged(nameof(GradeList)); }
        }
      
        public LookupsUiModel SelectedStream
        {
            get { return selectedStream; }

            set
            {
                if (value == null)
                    return;
                selectedStream = value;
                NotifyPropertyChanged(nameof(SelectedStream));
            }
        }
        public ObservableCollection<LookupsUiModel> StreamList
        {
            get { return streamList; }
            set { streamList = value; NotifyPropertyChanged(nameof(StreamList)); }
        }




        public LookupsUiModel SelectedAcademicYear
        {
            get { return selectedAcademicYear; }

            set
            {
                if (value == null)
                    return;
                selectedAcademicYear = value;
                NotifyPropertyChanged(nameof(SelectedAcademicYear));
            }
        }
        public ObservableCollection<LookupsUiModel> AcademicYearList
        {
            get { return academicYearList; }
            set { academicYearList = value; NotifyPropertyChanged(nameof(AcademicYearList)); }
        }
        public LookupsUiModel SelectedPeriodOfStudy
        {
            get { return selectedPeriodOfStudy; }

            set
            {
                if (value == null)
                    return;
                selectedPeriodOfStudy = value;
                NotifyPropertyChanged(nameof(SelectedPeriodOfStudy));
            }
        }
        public ObservableCollection<LookupsUiModel> PeriodOfStudyList
        {
            get { return periodOfStudyList; }
            set { periodOfStudyList = value; NotifyPropertyChanged(nameof(PeriodOfStudyList)); }
        }
        public LookupsUiModel SelectedEmirate
        {
            get { return selectedEmirate; }

            set
            {
                if (value == null)
                    return;
                selectedEmirate = value;
                NotifyPropertyChanged(nameof(SelectedEmirate));
            }
        }
        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get { return emirateList; }
            set { emirateList = value; NotifyPropertyChanged(nameof(EmirateList)); }
        }
        public LookupsUiModel SelectedSchoolType
        {
            get { return selectedSchoolType; }

            set
            {
                if (value == null)
                    return;
                selectedSchoolType = value;
                NotifyPropertyChanged(nameof(SelectedSchoolType));
            }
        }
        public ObservableCollection<LookupsUiModel> SchoolTypeList
        {
            get { return schoolTypeList; }
            set { schoolTypeList = value; NotifyPropertyChanged(nameof(SchoolTypeList)); }
        }

        /// <summary>
        /// Starts as an empty LookupsUiModel rather than null, unlike the other selections.
        /// </summary>
        private LookupsUiModel selectedAttachmentType = new LookupsUiModel();
        public LookupsUiModel SelectedAttachmentType
        {
            get { return selectedAttachmentType; }

            set
            {
                if (value == null)
                    return;
                selectedAttachmentType = value;
                NotifyPropertyChanged(nameof(SelectedAttachmentType));
            }
        }

        private ObservableCollection<LookupsUiModel> attachmentTypeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> AttachmentTypeList
        {
            get { return attachmentTypeList; }
            set { attachmentTypeList = value; NotifyPropertyChanged(nameof(AttachmentTypeList)); }
        }

        private ObservableCollection<AttestationGEJsonAttachment> _attachments = new ObservableCollection<AttestationGEJsonAttachment>();
        public ObservableCollection<AttestationGEJsonAttachment> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; NotifyPropertyChanged(nameof(Attachments)); }
        }


        /// <summary>
        /// Backing field for AttachmentList. GetAttachmentments fills it, and ValidateAttachments
        /// and DwonloadFileFromList read it. It stays null until attachments are fetched.
        /// </summary>
        private ObservableCollection<DocumentUIModel> attachments;

        /// <summary>
        /// Server-side draft record. Its CRM_Id decides between SaveDraft and UpdateDraft, and it
        /// must be non-blank before the payment page can open.
        /// </summary>
        private ServiceDraftResponse _serviceDraft;
        /// <summary>
        /// Sent with a resubmission in ResubmitCommandExecute.
        /// </summary>
        private string _backendRequestId;
        private string _serviceid;
        /// <summary>
        /// Draft to restore on first appearance; the constructor also seeds it into
        /// _serviceDraft.CRM_Id.
        /// </summary>
        private string _applicationDraftId;
        /// <summary>
        /// Decides view mode, whether ViewNextCommand validates, and whether SaveDataAsDraft saves
        /// anything at all.
        /// </summary>
        public JaldeZo.Enums.ServiceStatusEnum _serviceStatus;
        private bool _isViewMode;
        private bool _isEditable;
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get { return attachments; }
            set { SetProperty(ref attachments, value); }
        }
        private bool showCirriculumType;
        private bool showPeriodOfStudy;
        private bool showNoteOfRequestType1;
        private bool showNoteOfRequestType2;

        private LookupsUiModel selectedNationality;
        private LookupsUiModel selectedGender;
        private LookupsUiModel selectedSchoolYear;
        private LookupsUiModel selectedStream;
        private LookupsUiModel selectedAcademicYear;
        private LookupsUiModel selectedPeriodOfStudy;
        private LookupsUiModel selectedEmirate;
        private LookupsUiModel selectedSchoolType;
        private AttestationLookupModel _AttestationLookupsUiList;

        /// <summary>
        /// Raw lookup response kept by LoadLookUpData; the picker lists are derived from it.
        /// </summary>
        public AttestationLookupModel AttestationLookupsUiList
        {
            get { return _AttestationLookupsUiList; }
            set { SetProperty(ref _AttestationLookupsUiList, value); }
        }
        private CCCLookupsJsonModel _CCCLookups;

        public CCCLookupsJsonModel CCCLookups
        {
            get { return _CCCLookups; }
            set { SetProperty(ref _CCCLookups, value); }
        }
        private LookupsUiModel selectedRequestType;
        private LookupsUiModel selectedEducationalZone;
        private LookupsUiModel selectedGrade;
        private LookupsUiModel selectedCertificateType;
        /// <summary>
        /// Set by GetServiceDetails. Its ServiceSubCode is required to open the payment page, so if
        /// loading failed it stays null and submission shows an error instead.
        /// </summary>
        private ServiceDetailsModel ServiceDetails { get; set; }
        public bool IsViewMode
        {
            get { return _isViewMode; }
            set { _isViewMode = value; NotifyPropertyChanged(nameof(IsViewMode)); }
        }
        public bool IsEditable
        {
            get { return _isEditable; }
            set { _isEditable = value; NotifyPropertyChanged(nameof(IsEditable)); }
        }
        public bool ShowCirriculumType
        {
            get
            {
                return showCirriculumType;
            }
            set
            {
                showCirriculumType = value;
                NotifyPropertyChanged(nameof(ShowCirriculumType));
            }
        }
        /// <summary>
        /// Set by the SelectedRequestType setter: true only for request type id "2".
        /// </summary>
        public bool ShowPeriodOfStudy
        {
            get
            {
                return showPeriodOfStudy;
            }
            set
            {
                showPeriodOfStudy = value;
                NotifyPropertyChanged(nameof(ShowPeriodOfStudy));
            }
        }


        public bool ShowNoteOfRequestType1
        {
            get
            {
                return showNoteOfRequestType1;
            }
            set
            {
                showNoteOfRequestType1 = value;
            }
        }


        public bool ShowNoteOfRequestType2
        {
            get
            {
                return showNoteOfRequestType2;
            }
            set
            {
                showNoteOfRequestType2 = value;
            }
        }
        public LookupsUiModel SelectedSchoolYear
        {
            get { return selectedSchoolYear; }

            set
            {
                if (value == null)
                    return;
                selectedSchoolYear = value;
                NotifyPropertyChanged(nameof(SelectedSchoolYear));
            }
        }



        #endregion
        #region Initalization
        /// <summary>
        /// Last payload built by ReadAllData or restored by LoadDraft. PaymentCallBack submits
        /// whatever this holds; NavigateToSteps rebuilds it just before opening the payment page.
        /// </summary>
        AttestationJsonModel AttestationJsonModel = new AttestationJsonModel();

        /// <summary>
        /// Guards the one-time loading in OnViewAppearing.
        /// </summary>
        private bool _isLoaded = false;

        /// <summary>
        /// Only stores state and builds commands; all network loading waits for OnViewAppearing.
        /// </summary>
        public AttestationGEViewModel(string serviceId, string applicationId, bool isEdit = true, JaldeZo.Enums.ServiceStatusEnum serviceStatus = JaldeZo.Enums.ServiceStatusEnum.New, string backendRequestId = null, string serviceTitle = null)
        {
            Title = serviceTitle;
            _backendRequestId = backendRequestId;
            _serviceid = serviceId;
            _applicationDraftId = applicationId;
            _serviceStatus = serviceStatus;

            // A submitted application opens read-only, with 3 steps instead of 4.
            if (_serviceStatus == ServiceStatusEnum.Submitted)
            {
                IsViewMode = true;
                Steps = 3;
            }
           

            // Created even without an id, so later code can read CRM_Id directly. Seeding it with
            // an existing application id makes the first save update that draft instead of
            // creating a new one.
            _serviceDraft = new ServiceDraftResponse();
            if (!string.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }

            SetupCommands();
        }
        /// <summary>
        /// async void override, so exceptions are caught here. The finally block clears PageIsBusy
        /// and hides CallApi on every path, including after the error alert.
        /// </summary>
        public async override void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                // Runs on every appearance, outside the _isLoaded guard, so the contact data is
                // re-read whenever this page shows again.
                GetUserProfileData();
                if (!_isLoaded)
                {
                    // Set before the loads, so a load that throws is not repeated on a later
                    // appearance.
                    _isLoaded = true;
                    PageIsBusy = true;
                    CallApi.Show();
                    await GetServiceDetails(_serviceid);
                    // Lookups must load before LoadDraft, which restores selections by looking up
                    // ids in these lists. In the reverse order the lists would still be empty and
                    // no selection would be restored.
                    await LoadLookUpData();
                    if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                    {
                        await LoadDraft(_applicationDraftId);
                    }
                }
            }
            catch (Exception e) 
            {
                PageIsBusy = false;
                CallApi.Hide();
                CommonUtils.ReportException(e);
                // Show Message
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                PageIsBusy = false;
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Called once from the constructor.
        /// </summary>
        private void SetupCommands()
        {
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            // The file name is bound as this command's parameter; see DwonloadFileFromList.
            DwonloadFile = new Command(DwonloadFileFromList);

            ViewNextCommand = new BaseCommandHandler<object>(
           async obj =>
           {
               await ViewNextCommandExecute(obj);
           },
           () =>
           {
               return CommonUtils.IsNavigating;
           });
        }
        /// <summary>
        /// Resubmission sends the current payload through UpdateApplication with the backend
        /// request id, instead of the draft-then-pay route in NavigateToSteps.
        /// </summary>
        private async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                CallApi.Show();
                // A failed check returns early, and the finally block still hides CallApi.
                if (!await ValidateAttachments())
                    return;

                // Rebuilt from the current form, so the update carries the latest edits.
                AttestationJsonModel = ReadAllData();
                AttestationJsonModel.backendRequestId = _backendRequestId;
                ReceiveJsonModel receiveJsondata =
                    await AttestationGEController.UpdateApplication(AttestationJsonModel);

                // Only a response carrying a non-empty applicationId counts as success.
                if (receiveJsondata == null || string.IsNullOrEmpty(receiveJsondata?.applicationId))
                {
                    //Show Error Message
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }

                // The success alert is awaited before any page is popped.
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.YourApplicationResumbitedSuccessfully, ApplicationResource.OK);

                // Pops three modal pages, without animation, on the main thread to leave the form.
                // A failure while popping is reported but not shown to the user.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        int numberOfSteps = 3;
                        for (int i = 0; i < numberOfSteps; i++)
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync(false);
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);

                    }

                });
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await JaldeZo.Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                return;
            }
            catch (Exception e)
            {
                CallApi.Hide();
                CommonUtils.ReportException(e);
                //Show Error Message
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                return;
            }
            finally
            {
                CallApi.Hide();
            }
        }
        /// <summary>
        /// Navigation for the read-only and returned paths. Validation runs only when the status is
        /// Returned, so a submitted application can be paged through without checks. It never saves
        /// drafts or submits.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            #region Click
            if (PageIsBusy)
                return;
            // The parameter must be a string; any other type makes the cast below throw.
            if (obj == null)
                return;
            string step = (string)obj;

            switch (step)
            {
                case "step1":
                    if (
                        (_serviceStatus == ServiceStatusEnum.Returned)
                        && !await ValidateStep1())
                        return;
                
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new AttestationGEStep2(this));
                    break;

                case "step2":
                    if (
                        (_serviceStatus == ServiceStatusEnum.Returned)
                        && !await ValidateStep2())
                        return;
                    // Attachments are fetched before step three, so that page has AttachmentList
                    // to show.
                    await GetAttachmentments();
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new AttestationGEStep3(this));
                    break;

                // Step three has no next page here, so nothing happens.
                case "step3":
                    break;

                default:
                    break;
            }
            #endregion
        }
        /// <summary>
        /// async void with its own catch. Any exception, including an int.Parse failure inside
        /// ValidateStep2, ends with the server-error alert and is not passed to ReportException.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            // Ignores taps while the page is still loading.
            if (PageIsBusy)
                return;
            try
            {
                #region step2
                if (step.Equals("GoToStepTwo"))
                {
                    // check validation
                    if (!await ValidateStep1())
                        return;
                    // Saves silently after validation. SaveDataAsDraft does nothing in view mode
                    // or for a Returned status, so navigation still proceeds in those cases.
                    await SaveDataAsDraft(null, true);
                    await Navigation.PushModalAsync(new AttestationGEStep2(this));
                }
                #endregion
                #region step3
                else if (step.Equals("GoToStepThree"))
                {
                    // check validation
                    if (!await ValidateStep2())
                        return;
                    await SaveDataAsDraft(null, true);
                    await GetAttachmentments();
                    await Navigation.PushModalAsync(new AttestationGEStep3(this));

                }
                #endregion
                #region Submit Request
                else
                {
                    // A submitted application cannot be sent to payment again from here.
                    if (_serviceStatus == ServiceStatusEnum.Submitted)
                        return;
                    if (!await ValidateAttachments())
                        return;

                    // The "SaveAndPayLater" branch revalidates attachments and passes a different
                    // CRM status to the save call. A first save also sets _serviceDraft.CRM_Id,
                    // which the check below needs.
                    await SaveDataAsDraft(obj: "SaveAndPayLater", silent: true);
                    // Rebuilt after the save, so crmApplicationId carries the id just assigned;
                    // PaymentCallBack later submits this field.
                    AttestationJsonModel = ReadAllData();
                    var data = JsonConvert.SerializeObject(AttestationJsonModel);


                    // Both the draft id and the service sub code are required. If the silent save
                    // failed or the service details did not load, the user gets the error alert
                    // instead of the payment page.
                    if (_serviceDraft != null && !string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id)
                        && ServiceDetails != null && !string.IsNullOrWhiteSpace(ServiceDetails.ServiceSubCode))
                    {
                        CallApi.Show();
                        // PaymentCallBack is handed over as submissionCallBack, together with the
                        // draft id, the sub code and step number 4.
                        PaymentPage paymentPage = new PaymentPage(crmId: _serviceDraft.CRM_Id, submissionCallBack: PaymentCallBack, serviceSubCode: ServiceDetails.ServiceSubCode, stepNum: 4);
                        await Navigation.PushModalAsync(paymentPage);
                        CallApi.Hide();
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }
        #endregion

        #region validation
        /// <summary>
        /// Runs two checks in order. First, the first Required attachment with a null or empty
        /// FileName blocks, and its name appears in the message. Then the acknowledgement checkbox
        /// must be ticked. A null or empty AttachmentList skips straight to the checkbox, and
        /// optional attachments are never checked.
        /// </summary>
        private async Task<bool> ValidateAttachments()
        {
            if (AttachmentList != null && AttachmentList.Any())
            {
                var notValidAttach = AttachmentList.FirstOrDefault(p => 
                p.Requirement == AttachmentRequirementEnum.Required &&
                (p.FileName == null || p.FileName == string.Empty));
                if (notValidAttach != null && string.IsNullOrWhiteSpace(notValidAttach.FileName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAttach + " " + notValidAttach.Name
                         , ApplicationResource.OK);
                    return false;
                }
            }

            if (!IHearbyAcknowledgeChecked)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAcceptCondition
                     , ApplicationResource.OK);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks the stored profile, not the form fields. First and last name must be non-blank
        /// and match the letter pattern; email must be non-empty; mobile must be non-blank, exactly
        /// 10 characters and accepted by ValidationUtils.isValidMobile. The first failure shows one
        /// alert and returns false.
        /// </summary>
        private async Task<bool> ValidateStep1()
        {
            // Anchored at both ends, so the whole name must consist of letters in the Arabic range
            // ء to ي, Latin letters or spaces. A name containing a hyphen or a digit, such as
            // "Ann2", fails.
            Regex ArabicandEnglish = new Regex(@"^[ء-يa-zA-Z ]+$");

            if (string.IsNullOrWhiteSpace(UserProfile.FirstName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.FirstName
                     , ApplicationResource.OK);
                return false;
            }
            if (!ArabicandEnglish.IsMatch(UserProfile.FirstName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.FirstName + " " + ApplicationResource.IsInvalid
                     , ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrWhiteSpace(UserProfile.LastName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.LastName
                     , ApplicationResource.OK);
                return false;
            }
            if (!ArabicandEnglish.IsMatch(UserProfile.LastName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.LastName + " " + ApplicationResource.IsInvalid
                     , ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(UserProfile.Email))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Email
                     , ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrWhiteSpace(UserProfile.MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber
                     , ApplicationResource.OK);
                return false;
            }
            // Check Mobile number
            if (UserProfile.MobileNumber.Length != 10)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.validation_Mobile
                    , ApplicationResource.OK);
                return false;
            }

            // Runs only after the length check, so a 9-character number gets the length message
            // rather than this one.
            if (!ValidationUtils.isValidMobile(UserProfile.MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber
                    , ApplicationResource.OK);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Each lookup selection must be non-null with an id other than 0. Ids go through
        /// int.Parse, so a blank or non-numeric id throws instead of returning false. Checks run in
        /// this order: request type, zone, school name, grade, certificate type, academic year,
        /// then period of study only for request type "2".
        /// </summary>
        private async Task<bool> ValidateStep2()
        {
            if (SelectedRequestType == null || int.Parse(SelectedRequestType.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.RequestType
                     , ApplicationResource.OK);
                return false;
            }
            if (SelectedEducationalZone == null || int.Parse(SelectedEducationalZone.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Zone
                     , ApplicationResource.OK);
                return false;
            }
            // Free-text school name, checked only for being null or empty.
            if (string.IsNullOrEmpty(SchoolName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.SchoolName
                     , ApplicationResource.OK);
                return false;
            }
            if (SelectedGrade == null || int.Parse(SelectedGrade.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Grade
                     , ApplicationResource.OK);
                return false;
            }

            if (SelectedCertificateType == null || int.Parse(SelectedCertificateType.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.CertificateType
                     , ApplicationResource.OK);
                return false;
            }

            if (SelectedAcademicYear == null || int.Parse(SelectedAcademicYear.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.AcademicYear
                     , ApplicationResource.OK);
                return false;
            }
            // Same "2" test the SelectedRequestType setter uses to show the period picker.
            if (SelectedRequestType != null && SelectedRequestType.id == "2")
            {
                if (SelectedPeriodOfStudy == null || int.Parse(SelectedPeriodOfStudy.id) == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.PeriodOfStudy
                         , ApplicationResource.OK);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Attachments
        /// <summary>
        /// Asks the service catalog for this service's attachment configuration and then asks
        /// DocumentController for the documents. AttachmentList is replaced only when both calls
        /// return items; otherwise the previous list, null at first, stays. The inner finally hides
        /// CallApi and both catches rethrow, so callers see any failure.
        /// </summary>
        private async Task GetAttachmentments()
        {
            try
            {
                CallApi.Show();
                //Bring a list of attachments using GetAttachmentsConfig
                List<DocumentUIModel> lstAttach = new List<DocumentUIModel>();

                try
                {
                    // On the GoToStepThree path this runs after the silent save, so a new draft
                    // already has a CRM_Id here.
                    lstAttach = await ServiceCatalogController.GetAttachmentsConfig(_serviceid, _serviceDraft.CRM_Id, null, true);
                    if (lstAttach != null && lstAttach.Any())
                    {
                        IEnumerable<DocumentUIModel> downloadedFiles = await DocumentController.GetDocuments(_serviceDraft.CRM_Id, lstAttach, true);
                        if (downloadedFiles != null && downloadedFiles.Any())
                        {
                            AttachmentList = new ObservableCollection<DocumentUIModel>(downloadedFiles);

                        }

                    }
                }
                catch (Exception e)
                {
                    throw;
                }
                finally
                {
                    CallApi.Hide();
                }

            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region Payment
        /// <summary>
        /// Runs its body on the main thread. A false status only shows an error. A true status
        /// submits AttestationJsonModel, and only a response with status 200 sets
        /// _isApplicationSubmitted, removes the payment page and opens the feedback page. After
        /// that, later calls skip the submit. Any other status or an exception leaves the flag
        /// false, so a later successful callback submits again.
        /// </summary>
        private void PaymentCallBack(bool paymentStatus)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    try
                    {
                        if (!paymentStatus)
                        {
                            // Display Exception Message
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror,
                            ApplicationResource.OK);
                            return;
                        }
                        // Call Function Submit the Request Service
                        if (!_isApplicationSubmitted)
                        {
                            CallApi.Show();

                            // Submits the payload that NavigateToSteps built just before opening
                            // the payment page.
                            ReceiveJsonModel receiveJsondata = await AttestationGEController.SubmitAttestation(AttestationJsonModel);
                            // Only status 200 counts as success; a non-null response with any
                            // other status shows the error alert.
                            if (receiveJsondata != null && receiveJsondata.status == 200)
                            {
                                _isApplicationSubmitted = true;
                                RemovePaymentPageFromNavigationStack();
                                // Fixed service code passed to the feedback page, independent of
                                // _serviceid.
                                string serviceCode = "6588";
                                // The application id comes from the submit response, and the CRM
                                // id comes from the draft.
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(serviceId: serviceCode
                                   , applicationId: receiveJsondata.applicationId
                                   , IsCCC: false
                                   , IsPES: false
                                   , _serviceDraft.CRM_Id, 4));
                            }
                            else
                            {
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                            }
                        }
                    }
                    catch (ConnectionErrorException)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                        return;
                    }

                    catch (Exception ex)
                    {
                        // Display Exception Message
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror,
                        ApplicationResource.OK);
                        CommonUtils.ReportException(ex);
                    }
                }
                finally
                {
                    // The outer finally hides CallApi on every path, including the early return
                    // for a failed payment.
                    CallApi.Hide();
                }
            });
        }
        /// <summary>
        /// PopModalAsync removes whatever page is on top of the modal stack, so this relies on the
        /// payment page being topmost when it runs. The type check only prevents a pop when no
        /// PaymentPage is stacked at all. The pop is started and not awaited.
        /// </summary>
        private void RemovePaymentPageFromNavigationStack()
        {
            try
            {
                if (Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Any(x => x.GetType() == typeof(PaymentPage)))
                    Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
        #endregion
        #region Actions
        /// <summary>
        /// In view mode the form closes at once. Otherwise, with no baseline JSON it always asks
        /// for confirmation. With a baseline, it rebuilds the payload through ReadAllData and
        /// compares it using CommonUtils.CompareJson: it closes silently when they match and asks
        /// when they differ.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsViewMode)
                {
                    // User makes a change and forgets to save it before closing the form
                    if (string.IsNullOrWhiteSpace(_lastSavedDraftJson))
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage
                                , ApplicationResource.Yes, ApplicationResource.No))
                        {
                            // Every close path here uses App.PopToLastModel, while
                            // GoToPreviousPage pops a single modal.
                            App.PopToLastModel();
                        }
                    }
                    else
                    {
                        // After a successful save the baseline is itself serialized ReadAllData
                        // output with the same crmApplicationId, so closing right away compares
                        // two payloads built the same way. Editing the school name afterwards
                        // makes them differ and brings up the prompt.
                        if (CommonUtils.CompareJson(JsonConvert.SerializeObject(ReadAllData()), _lastSavedDraftJson))
                        {
                            App.PopToLastModel();
                            return;
                        }
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage
                                , ApplicationResource.Yes, ApplicationResource.No))
                        {
                            App.PopToLastModel();
                        }
                    }
                }
                else
                {
                    App.PopToLastModel();
                }
                
            });
        }

        /// <summary>
        /// The "FirstStep" parameter marks the first page. Leaving it while editing asks for
        /// confirmation without checking for unsaved changes, unlike CloseServiceMethod. Any other
        /// parameter, or view mode, pops one modal directly.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step != null && step.Equals("FirstStep") && !IsViewMode)
                {
                    // User makes a change and forgets to save it before closing the form
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage
                            , ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// The command parameter is a file name, matched against AttachmentList by FileName after
        /// the user confirms. For example, "scan.PNG" gives extension ".PNG" and name "scan", and
        /// is shown as an image because the extension is lowercased before comparing. "report.pdf"
        /// goes through as a plain file. Failures show the server-error dialog.
        /// </summary>
        private async void DwonloadFileFromList(object obj)
        {
            try
            {
                if (obj != null && obj is string id)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedFile
                        , ApplicationResource.Yes, ApplicationResource.No))
                    {
                        //Get specific file
                        DocumentUIModel file = AttachmentList?.FirstOrDefault(x => x.FileName == id);
                        string FileExtension = Path.GetExtension(file.FileName);
                        if (string.IsNullOrEmpty(FileExtension))
                        {
                            FileExtension = Path.GetExtension(file.FileName);
                        }
                        var FileName = file.FileName.Replace(FileExtension, "");
                        if (FileExtension.ToLower() == ".jpg" || FileExtension.ToLower() == ".png" ||
                            FileExtension.ToLower() == ".jpeg")
                        {
                            ShowFile(ServiceFileType.image, FileName, FileExtension, file.Content);
                        }
                        else
                        {
                            ShowFile(ServiceFileType.file, FileName, FileExtension, file.Content);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Decodes the base64 content, hands the bytes to the platform IViewPDF service to save,
        /// waits three seconds, then shows the done message. Any exception, such as invalid base64,
        /// is swallowed, so the user sees only the start toast.
        /// </summary>
        private async void ShowFile(ServiceFileType type, string fileName, string fileExtension, string fileContent)
        {
            try
            {
                DependencyService.Get<IMessage>().ShortAlert(ApplicationResource.StartDownload);
                // Convert base64String to byte aray
                var byteArray = System.Convert.FromBase64String(fileContent);
                // save File in folder  device
                DependencyService.Get<IViewPDF>().SaveViewFile(byteArray, type, fileName, fileExtension);
                await Task.Delay(3000);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedSuccessfully
                   , ApplicationResource.OK);
            }
            catch (Exception ex)
            {
            }

        }
        #endregion

        #region Contact Information
        /// <summary>
        /// Copies the profile stored in Settings. If that profile is null, reading its Emirates ID
        /// throws, and the server-error alert is shown.
        /// </summary>
        public async void GetUserProfileData()
        {
            try
            {
                UserProfile = Settings.UserProfile;
                EmirateIdVisibility = string.IsNullOrWhiteSpace(UserProfile.EmiratesIdNumber) ? false : true;
            }
            catch (Exception e)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }
        #endregion
        #region DropDown
        /// <summary>
        /// Fetches all attestation lookups in one call and builds the picker lists from them; a
        /// null response leaves every list as it was. A connection error shows the no-internet
        /// alert. Other errors are only reported, so the form then opens with empty pickers.
        /// </summary>
        private async Task LoadLookUpData()
        {
            try
            {
                AttestationLookupModel _AttestationLookupsUiList = await AttestationGEController.GetAttestationLookups();
                if (_AttestationLookupsUiList != null)
                {
                    AttestationLookupsUiList = new AttestationLookupModel();
                    AttestationLookupsUiList = _AttestationLookupsUiList;
                    RequestTypeList = new ObservableCollection<LookupsUiModel>(
                               LookupsUiModel.GetListUiFromJsonModel(
                                   AttestationLookupsUiList.requestTypes.ToList().ToList()));
                    EducationalZoneList = new ObservableCollection<LookupsUiModel>(
                               LookupsUiModel.GetListUiFromJsonModel(
                                   AttestationLookupsUiList.educationalZones.ToList().ToList()));
                    CertificateTypeList = new ObservableCollection<LookupsUiModel>(
                               LookupsUiModel.GetListUiFromJsonModel(
                                   AttestationLookupsUiList.certificateTypes.ToList().ToList()));
                    if (AttestationLookupsUiList.grades != null && AttestationLookupsUiList.grades.Any())
                    {
                        // Grades are copied field by field with names trimmed. Only non-blank
                        // fields are copied, so a blank one keeps the LookupsJsonModel default.
                        // GradeList is replaced only when at least one grade exists.
                        List<LookupsJsonModel> LookupsJsons = new List<LookupsJsonModel>();
                        AttestationLookupsUiList.grades.ToList().ForEach(x =>
                        {
                            LookupsJsonModel _lookupsJsonModel = new LookupsJsonModel();
                            if (!string.IsNullOrWhiteSpace(x.id))
                            {
                                _lookupsJsonModel.id = x.id;
                            }
                            if (!string.IsNullOrWhiteSpace(x.arabicName))
                            {
                                _lookupsJsonModel.arabicName = x.arabicName.Trim();
                            }
                            if (!string.IsNullOrWhiteSpace(x.englishName))
                            {
                                _lookupsJsonModel.englishName = x.englishName.Trim();
                            }
                            if (!string.IsNullOrWhiteSpace(x.NameEN))
                            {
                                _lookupsJsonModel.NameEN = x.NameEN.Trim();
                            }
                            if (!string.IsNullOrWhiteSpace(x.NameAR))
                            {
                                _lookupsJsonModel.NameAR = x.NameAR.Trim();
                            }
                            LookupsJsons.Add(_lookupsJsonModel);
                        });
                        GradeList = new ObservableCollection<LookupsUiModel>(
                                LookupsUiModel.GetListUiFromJsonModel(LookupsJsons));
                    }


                    AcademicYearList = new ObservableCollection<LookupsUiModel>(
                               LookupsUiModel.GetListUiFromJsonModel(
                                   AttestationLookupsUiList.academicYears.ToList().ToList()));
                    PeriodOfStudyList = new ObservableCollection<LookupsUiModel>(
                               LookupsUiModel.GetListUiFromJsonModel(
                                   AttestationLookupsUiList.periodOfStudys.ToList().ToList()));

                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await JaldeZo.Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception e)
            {
                CallApi.Hide();
                CommonUtils.ReportException(e);
            }
        }
        #endregion

        #region DraftService
        /// <summary>
        /// async void wrapper, so the command can start SaveDataAsDraft without awaiting it. silent
        /// stays false, so the user always sees the result alert.
        /// </summary>
        private async void SaveAsDraft(object obj)
        {
            await SaveDataAsDraft(obj);
        }
        /// <summary>
        /// Nothing is saved in view mode or for a Returned application. With "SaveAndPayLater" the
        /// attachments are validated first and status 116020006 is passed; otherwise status 1 is
        /// used. In both branches an empty CRM_Id means a new draft through SaveDraft, and any
        /// other value means UpdateDraft.
        /// </summary>
        private async Task SaveDataAsDraft(object obj, bool silent = false)
        {
            if (IsViewMode || _serviceStatus == ServiceStatusEnum.Returned)
                return;

            // ToString lets any parameter type be compared; only the exact text "SaveAndPayLater"
            // selects this branch.
            if (obj != null && obj.ToString() == "SaveAndPayLater")
            {
                if (!await ValidateAttachments())
                    return;

                if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                {
                    // Save
                    await SaveDraft(silent, 116020006);
                }
                else
                {
                    // Update
                    await UpdateDraft(silent, 116020006);
                }
                return;
            }

            if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
            {
                // Save
                await SaveDraft(silent);
            }
            else
            {
                // Update
                await UpdateDraft(silent);
            }
        }
        /// <summary>
        /// Builds the payload and saves it as a new draft. The payload is serialized before the
        /// draft id exists; the id is then filled in and the baseline serialized afterwards, so the
        /// baseline matches what ReadAllData now returns. On failure it hides CallApi, alerts
        /// unless silent, and leaves the baseline unchanged.
        /// </summary>
        private async Task SaveDraft(bool silent = true, int cRMApplicationStatus = 1)
        {
            try
            {
                AttestationJsonModel = ReadAllData();
                // Convert Model to json string
                string data = JsonConvert.SerializeObject(AttestationJsonModel);
                CallApi.Show();
                var savedDraft = await ServiceCatalogController.SaveDraft(_serviceid, data, cRMApplicationStatus);
                CallApi.Hide();
                if (savedDraft != null)
                {
                    // Replaced wholesale, so CRM_Id and OrderNumber for later UpdateDraft calls
                    // come from this response, and the next save goes to UpdateDraft.
                    _serviceDraft = savedDraft;
                    AttestationJsonModel.crmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        // Successfully Saved Data
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success,
                          ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }

                    _lastSavedDraftJson = JsonConvert.SerializeObject(AttestationJsonModel);
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await JaldeZo.Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                }
            }
            catch (Exception e)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                // Non-connection errors are written to the console, not passed to
                // CommonUtils.ReportException.
                Console.WriteLine(e.Message);

            }
        }

        /// <summary>
        /// Same flow as SaveDraft, but updates the existing draft by CRM_Id and OrderNumber.
        /// _serviceDraft is kept as it is; the response is only checked for null.
        /// </summary>
        private async Task UpdateDraft(bool silent = true, int cRMApplicationStatus = 1)
        {
            try
            {
                AttestationJsonModel = ReadAllData();
                // Convert Model to json string
                string data = JsonConvert.SerializeObject(AttestationJsonModel);
                CallApi.Show();
                var response = await ServiceCatalogController.UpdateDraft(
                    _serviceDraft.CRM_Id, _serviceid, _serviceDraft.OrderNumber, data, cRMApplicationStatus);
                CallApi.Hide();
                if (response != null)
                {
                    AttestationJsonModel.crmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        // Successfully Saved Data
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success,
                          ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }

                    _lastSavedDraftJson = JsonConvert.SerializeObject(AttestationJsonModel);
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await JaldeZo.Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                }
            }
            catch (Exception e)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(e.Message);

            }
        }

        /// <summary>
        /// Builds a fresh payload from the current selections. Each lookup id is parsed to int only
        /// when the selection exists and its id is non-blank; otherwise the field keeps the model
        /// default. Blank free-text fields become null, the channel is always 1, and the CRM id
        /// comes from _serviceDraft.
        /// </summary>
        private AttestationJsonModel ReadAllData()
        {
            AttestationJsonModel _AttestationJsonModel = new AttestationJsonModel();
            if (SelectedRequestType != null && !string.IsNullOrWhiteSpace(SelectedRequestType.id))
            {
                _AttestationJsonModel.requestTypeId = int.Parse(SelectedRequestType.id);
            }
            if (SelectedEducationalZone != null && !string.IsNullOrWhiteSpace(SelectedEducationalZone.id))
            {
                _AttestationJsonModel.educationalZoneId = int.Parse(SelectedEducationalZone.id);
            }
            if (SelectedGrade != null && !string.IsNullOrWhiteSpace(SelectedGrade.id))
            {
                _AttestationJsonModel.gradeId = int.Parse(SelectedGrade.id);
            }
            if (SelectedCertificateType != null && !string.IsNullOrWhiteSpace(SelectedCertificateType.id))
            {
                _AttestationJsonModel.certificateTypeId = int.Parse(SelectedCertificateType.id);
            }
            if (SelectedAcademicYear != null && !string.IsNullOrWhiteSpace(SelectedAcademicYear.id))
            {
                _AttestationJsonModel.academicYearId = int.Parse(SelectedAcademicYear.id);
            }
            if (SelectedPeriodOfStudy != null && !string.IsNullOrWhiteSpace(SelectedPeriodOfStudy.id))
            {
                _AttestationJsonModel.periodOfStudyId = int.Parse(SelectedPeriodOfStudy.id);
            }
          
            _AttestationJsonModel.sisId = !string.IsNullOrWhiteSpace(SISStudentNumber) ? SISStudentNumber : null;
            _AttestationJsonModel.schoolName = !string.IsNullOrWhiteSpace(SchoolName) ? SchoolName : null;
            _AttestationJsonModel.sourceChannel = 1;
            _AttestationJsonModel.crmApplicationId = _serviceDraft?.CRM_Id;

            // Example: request type "1" with a period of study chosen earlier sends
            // periodOfStudyId as null, while request type "2" keeps it. Only id 1 clears the
            // field; any other id keeps whatever period is selected.
            if (_AttestationJsonModel.requestTypeId == 1)
            {
                _AttestationJsonModel.periodOfStudyId = null;
            }
            return _AttestationJsonModel;
        }

        /// <summary>
        /// Restores a saved draft. An empty DraftJson leaves the form blank. Otherwise the raw JSON
        /// becomes the close-comparison baseline and the deserialized model feeds the form. Each
        /// lookup id that is non-null and non-zero is turned into a string and matched against the
        /// loaded list, so an id absent from the list leaves that selection unchanged.
        /// </summary>
        private async Task LoadDraft(string applicationDraftId)
        {
            var json = await ServiceCatalogController.GetDraft(applicationDraftId);
            if (string.IsNullOrEmpty(json.DraftJson))
                return;

            _lastSavedDraftJson = json.DraftJson;

            var CRMResult = Newtonsoft.Json.JsonConvert.DeserializeObject<AttestationJsonModel>(json.DraftJson);
            if (CRMResult != null)
            {
                // These setters ignore null, so a field absent from the draft keeps its current
                // value.
                SchoolName = CRMResult.schoolName;
                SISStudentNumber = CRMResult.sisId;
                AttestationJsonModel = CRMResult;
                // The draft id passed in overrides any crmApplicationId stored in the JSON.
                AttestationJsonModel.crmApplicationId = applicationDraftId;
                if (RequestTypeList != null && RequestTypeList.Any() && CRMResult.requestTypeId != null && CRMResult.requestTypeId != 0)
                {
                    // Goes through the setter, so the period picker and notes follow the restored
                    // request type.
                    SelectedRequestType = RequestTypeList.FirstOrDefault(x => x.id == CRMResult.requestTypeId.ToString());
                }
                if (EducationalZoneList != null && EducationalZoneList.Any() && CRMResult.educationalZoneId != null && CRMResult.educationalZoneId != 0)
                {
                    SelectedEducationalZone = EducationalZoneList.FirstOrDefault(x => x.id == CRMResult.educationalZoneId.ToString());
                }
                if (GradeList != null && GradeList.Any() && CRMResult.gradeId != null && CRMResult.gradeId != 0)
                {
                    SelectedGrade = GradeList.FirstOrDefault(x => x.id == CRMResult.gradeId.ToString());
                }
                if (CertificateTypeList != null && CertificateTypeList.Any() && CRMResult.certificateTypeId != null && CRMResult.certificateTypeId != 0)
                {
                    SelectedCertificateType = CertificateTypeList.FirstOrDefault(x => x.id == CRMResult.certificateTypeId.ToString());
                }
                if (AcademicYearList != null && AcademicYearList.Any() && CRMResult.academicYearId != null && CRMResult.academicYearId != 0)
                {
                    SelectedAcademicYear = AcademicYearList.FirstOrDefault(x => x.id == CRMResult.academicYearId.ToString());
                }
                if (PeriodOfStudyList != null && PeriodOfStudyList.Any() && CRMResult.periodOfStudyId != null && CRMResult.periodOfStudyId != 0)
                {
                    SelectedPeriodOfStudy = PeriodOfStudyList.FirstOrDefault(x => x.id == CRMResult.periodOfStudyId.ToString());
                }
            }
        }
        /// <summary>
        /// Stores the service details needed for the payment step. A null result shows the
        /// server-error alert and leaves ServiceDetails null, while OnViewAppearing goes on to load
        /// the lookups and the draft.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            var lstServiceDetails = await ServiceCatalogController.GetServiceDetails(serviceId);
            if (lstServiceDetails == null)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                ApplicationResource.servererror, ApplicationResource.OK);

                return;
            }
            ServiceDetails = lstServiceDetails;
        }
        #endregion
    }
}
