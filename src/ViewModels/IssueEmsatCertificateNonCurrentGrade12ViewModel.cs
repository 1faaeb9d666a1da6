/*
 * Runs a multi-page modal application for an EmSAT certificate request. Step one checks the
 * signed-in user's stored profile, step two collects school name, SIS number, academic year, grade
 * and educational zone, and step three checks required attachments before payment. On first
 * appearance it loads service details, then the lookup lists, then an optional saved draft whose
 * ids are matched against those lists, so that order matters. Editable forms are saved silently as
 * a CRM draft on each forward move: a draft is created while no CRM id exists and updated after
 * that, and the model built by ReadAllData is kept in EmsatJsonModelNew. The last step saves with
 * pay-later status and opens the payment page, and the payment callback submits that model once
 * and shows a confirmation page. Submitted applications open read-only, and returned applications
 * skip draft saving and go back through the resubmit command.
 */
using JaldeZo.Helpers;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.Enums;
using JaldeZo.Model;
using JaldeZo.Model.Emsat;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Views.Services.ConfirmationPage;
using Device = Xamarin.Forms.Device;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// One instance is handed to each later step page (Step2 and Step3 are built with this), so
    /// every page binds to and changes the same state.
    /// </summary>
    public class IssueEmsatCertificateNonCurrentGrade12ViewModel : newBaseViewModel
    {
        public enum enumFileType
        {
            EID = 1,
            Other = 2,
        }
        //private fields
        public string _lastSavedDraftJson;
        /// <summary>
        /// Set only after a successful submit in PaymentCallBack, so a repeated success callback
        /// does not submit the application a second time.
        /// </summary>
        public bool _isApplicationSubmitted;
        private bool _emirateIdVisibility;
        private JaldeZo.API.Model.UserProfile _userProfile;

        private string _sISStudentNumber;
        private string _schoolName;



        /// <summary>
        /// Current picker selections. ReadAllData and Step2Validation parse their string ids to
        /// ints, and an id of "0" counts as no selection.
        /// </summary>
        LookupsUiModel selectedEducationalZone;
        LookupsUiModel selectedGrade;
        LookupsUiModel selectedAcademicYear;
        /// <summary>
        /// Guards the one-time loading in OnViewAppearing.
        /// </summary>
        private bool _IsLoad;
        private bool _isViewMode;
        private IssueEmsatCertificateNonCurrentGrade12LookUpsModel_v2 _LookupsUiList;
        private ObservableCollection<DocumentUIModel> attachments;
        ObservableCollection<LookupsUiModel> educationalZoneList = new ObservableCollection<LookupsUiModel>();
        ObservableCollection<LookupsUiModel> gradeList = new ObservableCollection<LookupsUiModel>();
        ObservableCollection<LookupsUiModel> academicYearList = new ObservableCollection<LookupsUiModel>();


        //Steps for the stepper
        int _steps = 4;

        //Json model to be sent to the server
        EmsatCertificateNonCurrentGrade12JsonModel EmsatJsonModelNew = new EmsatCertificateNonCurrentGrade12JsonModel();


        /// <summary>
        /// Step count for the stepper. It is 4 by default, and the constructor lowers it to 3 for
        /// submitted applications.
        /// </summary>
        public int Steps
        {
            get
            {
                return _steps;
            }

            set
            {
                _steps = value;

                NotifyPropertyChanged(nameof(Steps));

            }
        }

        /// <summary>
        /// Service Draft
        /// </summary>
        private ServiceDraftResponse _serviceDraft;

        /// <summary>
        /// _serviceid identifies the service in catalog, draft and attachment calls.
        /// _applicationDraftId, when non-blank, is the draft loaded on first appearance.
        /// </summary>
        private string _serviceid;
        private string _applicationDraftId;
        /// <summary>
        /// Submitted makes the pages read-only. Returned turns on page validation in
        /// ViewNextCommandExecute and stops SaveDataAsDraft from saving.
        /// </summary>
        public ServiceStatusEnum _serviceStatus;
        /// <summary>
        /// Put onto the model only by ResubmitCommandExecute, because ReadAllData always writes an
        /// empty backendRequestId.
        /// </summary>
        private string _backendRequestId;

        /// <summary>
        /// Public Properties
        /// </summary>
        public bool EmirateIdVisibility { set { _emirateIdVisibility = value; NotifyPropertyChanged(nameof(EmirateIdVisibility)); } get { return _emirateIdVisibility; } }


        /// <summary>
        /// These command properties are expression-bodied, so every read builds a new
        /// BaseCommandHandler. The last lambda takes the exception and only hides the loader.
        /// </summary>
        public DelegateCommand<object> UpdateProfileTapped => new BaseCommandHandler<object>(
                       (obj) => Application.Current.MainPage.Navigation.PushModalAsync(new JaldeZo.Views.UserProfile(true))
           , () => CommonUtils.IsNavigating
           , ex => CallApi.Hide()
       );

        /// <summary>
        /// Sends a returned application back to the server through ResubmitCommandExecute rather
        /// than through the draft and payment path.
        /// </summary>
        public DelegateCommand<object> ResubmitCommand => new BaseCommandHandler<object>(
                (obj) => ResubmitCommandExecute(obj)
    , () => CommonUtils.IsNavigating
    , ex => CallApi.Hide()
);

        /// <summary>
        /// Assigned once in SetupCommands, unlike the expression-bodied commands above.
        /// </summary>
        public DelegateCommand<object> ViewNextCommand { get; set; }

        /// <summary>
        /// The explicit save button, which saves without the silent flag.
        /// </summary>
        public DelegateCommand<object> SaveAsDraftCommand => new BaseCommandHandler<object>(
                   (obj) => SaveAsDraft(obj)
       , () => CommonUtils.IsNavigating
       , ex => CallApi.Hide()
   );

        /// <summary>
        /// Bound with a step name. NavigateToSteps treats any value other than GoToStepTwo or
        /// GoToStepThree as the final pay step.
        /// </summary>
        public DelegateCommand<object> ContinueCommand => new BaseCommandHandler<object>(
                 (obj) => NavigateToSteps(obj)
     , () => CommonUtils.IsNavigating
     , ex => CallApi.Hide()
 );
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand UploadFile { get; set; }
        public ICommand DeleteFile { get; private set; }
        public ICommand femaleCommand { get; set; }
        public ICommand DwonloadFile { get; set; }

        public JaldeZo.API.Model.UserProfile UserProfile { get { return _userProfile; } set { _userProfile = value; NotifyPropertyChanged("UserProfile"); } }

        /// <summary>
        /// These setters ignore null. A null from a picker, or a missing value in a draft, keeps
        /// the previous value instead of clearing it.
        /// </summary>
        public string SISStudentNumber { get { return _sISStudentNumber; } set { { if (value == null) return; _sISStudentNumber = value; NotifyPropertyChanged(nameof(SISStudentNumber)); } } }
        public string SchoolName { get { return _schoolName; } set { { if (value == null) return; _schoolName = value; NotifyPropertyChanged(nameof(SchoolName)); } } }

        public LookupsUiModel SelectedEducationalZone { get { return selectedEducationalZone; } set { { if (value == null) return; selectedEducationalZone = value; NotifyPropertyChanged(nameof(SelectedEducationalZone)); } } }
        public LookupsUiModel SelectedGrade { get { return selectedGrade; } set { { if (value == null) return; selectedGrade = value; NotifyPropertyChanged(nameof(SelectedGrade)); } } }
        public LookupsUiModel SelectedAcademicYear { get { return selectedAcademicYear; } set { { if (value == null) return; selectedAcademicYear = value; NotifyPropertyChanged(nameof(SelectedAcademicYear)); } } }



        /// <summary>
        /// Filled by GetServiceDetails. Its ServiceSubCode is required before the payment page and
        /// the confirmation page can open.
        /// </summary>
        private ServiceDetailsModel ServiceDetails { get; set; }
        public bool IsLoad
        {
            get { return _IsLoad; }
            set { SetProperty(ref _IsLoad, value); }
        }
        public bool IsViewMode
        {
            get
            {
                return _isViewMode;
            }

            set
            {
                _isViewMode = value;

                NotifyPropertyChanged(nameof(IsViewMode));
            }
        }
        public IssueEmsatCertificateNonCurrentGrade12LookUpsModel_v2 LookupsUiList
        { get { return _LookupsUiList; } set { SetProperty(ref _LookupsUiList, value); } }

        /// <summary>
        /// Documents configured for this service. GetAttachmentments fills it for step three, and
        /// ValidateAttachment checks it for missing required files.
        /// </summary>
        public ObservableCollection<DocumentUIModel> AttachmentList { get { return attachments; } set { SetProperty(ref attachments, value); } }


        public ObservableCollection<LookupsUiModel> EducationalZoneList
        {
            get
            {
                return educationalZoneList;
            }
            set
            {
                educationalZoneList = value;
                NotifyPropertyChanged(nameof(EducationalZoneList));
            }
        }
        public ObservableCollection<LookupsUiModel> GradeList
        {
            get
            {
                return gradeList;
            }
            set
            {
                gradeList = value;
                NotifyPropertyChanged(nameof(GradeList));
            }
        }
        public ObservableCollection<LookupsUiModel> AcademicYearList
        {
            get
            {
                return academicYearList;
            }
            set
            {
                academicYearList = value;
                NotifyPropertyChanged(nameof(AcademicYearList));
            }
        }

        //For sending the attachments to the server
        ObservableCollection<IssueEmsatCertificateNonCurrentGrade12JsonAttachment> _attachments = new ObservableCollection<IssueEmsatCertificateNonCurrentGrade12JsonAttachment>();
        /// <summary>
        /// Separate from AttachmentList. DeleteFromList removes entries from this collection by
        /// file name, and ReadAllData does not read it.
        /// </summary>
        public ObservableCollection<IssueEmsatCertificateNonCurrentGrade12JsonAttachment> Attachments
        {
            get
            {
                return _attachments;
            }

            set
            {
                _attachments = value;

                NotifyPropertyChanged(nameof(Attachments));
            }
        }
        /// <summary>
        /// Runs on every appearance. The profile is refreshed each time, but service details,
        /// lookups and the draft load only once. As an async void handler it must catch its own
        /// exceptions, and the finally block clears the busy flag and loader even after the early
        /// return in the connection-error path.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                GetUserProfileData();

                if (!IsLoad)
                {
                    // Set before loading starts, so a load that throws is not tried again when the
                    // page reappears.
                    IsLoad = true;

                    PageIsBusy = true;

                    CallApi.Show();

                    await GetServiceDetails(_serviceid);
                    // Must finish before LoadDraft, which selects items from these lists by id.
                    // With empty lists, a draft's year, grade and zone would not be restored.
                    await LoadLookUpData();

                    if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                    {
                        await LoadDraft(_applicationDraftId);
                    }

                }


            }
            catch (ConnectionErrorException ex)
            {
                PageIsBusy = false;

                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);

                return;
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

        /// <summary>
        /// applicationId serves both as the draft to load and as the CRM id, so an existing
        /// application is saved through UpdateDraft instead of creating a second draft.
        /// </summary>
        public IssueEmsatCertificateNonCurrentGrade12ViewModel(string serviceId, string applicationId, bool isEdit = true,
            ServiceStatusEnum serviceStatus = ServiceStatusEnum.New, string backendRequestId = null, string title = null)
        {

            Title = title;

            this._backendRequestId = backendRequestId;

            this._serviceid = serviceId;

            this._applicationDraftId = applicationId;

            this._serviceStatus = serviceStatus;

            // Starts empty so CRM_Id checks work before any save. A blank CRM_Id makes
            // SaveDataAsDraft create a new draft.
            _serviceDraft = new ServiceDraftResponse();

            if (_serviceStatus == ServiceStatusEnum.Submitted)
            {
                // Read-only mode. SaveDataAsDraft returns early, CloseServiceMethod closes without
                // asking, and GoToPreviousPage does not prompt on the first step.
                IsViewMode = true;
                Steps = 3;
            }

            if (!String.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }


            SetupCommands();

        }

        /// <summary>
        /// Wires the plain commands. ViewNextCommand gets null as its exception handler, unlike the
        /// other BaseCommandHandler commands.
        /// </summary>
        private void SetupCommands()
        {
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            DeleteFile = new Command(DeleteFromList);

            ViewNextCommand = new BaseCommandHandler<object>(
                (obj) => ViewNextCommandExecute(obj)
               , () => CommonUtils.IsNavigating
               , null
              );

        }

        /// <summary>
        /// Used for returned applications, which SaveDataAsDraft never saves. It checks required
        /// attachments, rebuilds the model from the form and restores the backend request id that
        /// ReadAllData blanks. A null response, or one without an applicationId, counts as failure
        /// and leaves the user on the page.
        /// </summary>
        private async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                CallApi.Show();

                if (! await ValidateAttachment()) return;

                EmsatJsonModelNew = ReadAllData();
                EmsatJsonModelNew.backendRequestId = _backendRequestId;

                var response = await EmSATController.UpdateEmsatCertificateNonCurrentGrade12JsonModel(EmsatJsonModelNew);

                if (response == null || string.IsNullOrEmpty(response?.applicationId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error
                        , ApplicationResource.ErrorTitle,
                        ApplicationResource.servererror,
                        ApplicationResource.TryAgain);                    
                    return;
                }
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.YourApplicationResumbitedSuccessfully, ApplicationResource.OK);

                // After the success alert, three modal pages are popped without animation on the
                // main thread. A failure while popping is only reported, not shown to the user.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        int numberOfSteps = 3;
                        for (int i = 0; i < numberOfSteps; i++)
                        {
                           await Application.Current.MainPage.Navigation.PopModalAsync(false);
                        }
                      }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                    }
                });
            }
            catch (ConnectionErrorException e)
            {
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

        /// <summary>
        /// Moves between pages without saving any draft. Validation runs only for returned
        /// applications, so submitted read-only ones page through freely. obj must be a string,
        /// since the cast below throws for any other type, and "step3" does nothing.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {

            if (PageIsBusy) return;

            if (obj == null)
                return;

            var step = (string)obj;
            switch (step)
            {
                case "step1":
                    if (_serviceStatus == ServiceStatusEnum.Returned && !await Step1Validation())
                    {
                        return;
                    }

                    await Application.Current.MainPage.Navigation.PushModalAsync(new IssueEmsatCertificateNonCurrentGrade12Step2(this));
                    break;
                case "step2":
                    if (_serviceStatus == ServiceStatusEnum.Returned && !await Step2Validation())
                    {
                        return;
                    }

                    // Loads step three's documents before that page is pushed, so it binds to a
                    // filled AttachmentList.
                    await GetAttachmentments();

                    await Application.Current.MainPage.Navigation.PushModalAsync(new IssueEmsatCertificateNonCurrentGrade12Step3(this));
                    break;
                case "step3":
                    break;
            }

        }


        /// <summary>
        /// Forward navigation for editable forms: each move validates its page, saves silently,
        /// then pushes the next page. A failed silent save shows nothing, and navigation still
        /// continues. A null step throws on Equals and ends in the generic error alert.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            try
            {
                if (PageIsBusy)
                    return;

                if (step.Equals("GoToStepTwo"))

                {
                    if (!await Step1Validation()) return;

                    // On the first pass this creates the CRM draft, and GetAttachmentments needs
                    // that CRM id on the next move.
                    await SaveDataAsDraft(null, true);

                    await Navigation.PushModalAsync(new IssueEmsatCertificateNonCurrentGrade12Step2(this));

                }
                else if (step.Equals("GoToStepThree"))
                {
                    if (!await Step2Validation()) return;

                    //Loads the necessary attachments for the third page
                    await GetAttachmentments();

                    // Saved after loading attachments. The draft JSON holds only form fields, not
                    // documents.
                    await SaveDataAsDraft(null, true);

                    await Navigation.PushModalAsync(new IssueEmsatCertificateNonCurrentGrade12Step3(this));

                }
                else
                {

                    // A submitted application has no final action here.
                    if (_serviceStatus == ServiceStatusEnum.Submitted)
                    {
                        return;
                    }

                    // The check also runs inside SaveDataAsDraft for SaveAndPayLater. This earlier
                    // call still blocks payment for returned applications, where SaveDataAsDraft
                    // returns before checking.
                    if (!await ValidateAttachment()) return;

                    // Saves with SaveAndPayLater status. EmsatJsonModelNew then holds the form as
                    // it was at this point, and that is what PaymentCallBack submits.
                    await SaveDataAsDraft("SaveAndPayLater", true);


                    // Payment needs both a CRM id and a service sub code. If the draft save or
                    // GetServiceDetails failed, the user gets an error and is sent to the
                    // dashboard instead.
                    if (_serviceDraft != null && !string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id) && ServiceDetails != null && !string.IsNullOrWhiteSpace(ServiceDetails.ServiceSubCode))
                    {
                        CallApi.Show();

                        // PaymentCallBack receives the result. The same sub code and the value 4
                        // are later passed to ServiceConfirmationPage.
                        var paymentPage = new JaldeZo.Views.PaymentPage(_serviceDraft.CRM_Id, PaymentCallBack, ServiceDetails.ServiceSubCode, 4);

                        await Navigation.PushModalAsync(paymentPage);

                        CallApi.Hide();
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);

                        await NavigateToDashboard();
                    }


                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                CallApi.Hide();
            }
        }


        /// <summary>
        /// Moves to the main thread before showing alerts or navigating. A false status only shows
        /// an error, and the application stays unsubmitted.
        /// </summary>
        private void PaymentCallBack(bool paymentStatus)
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (!paymentStatus)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                        return;
                    }

                    // A repeat success callback after a completed submit does nothing.
                    if (!_isApplicationSubmitted)
                    {
                        CallApi.Show();

                        var response = await EmSATController.SubmitEmsatCertificateNonCurrentGrade12JsonModel(EmsatJsonModelNew);

                        // Only a non-null response with status 200 counts as submitted. Any other
                        // result shows the server error and leaves _isApplicationSubmitted false,
                        // so a later success callback can try again.
                        if (response != null && response.status == 200)
                        {
                            _isApplicationSubmitted = true;
                            //navigate to confirmation page
                            RemoveOtherPagesFromNavigationStack();

                            await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(_serviceDraft.CRM_Id, ServiceDetails.ServiceSubCode, 4));
                        }
                        else
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                        }
                    }
                }
                catch (ConnectionErrorException ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);

                    return;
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


        /// <summary>
        /// Each check pops the top modal page once if a page of that type is anywhere in the modal
        /// stack, and the popped page need not be the matched one. The pops are not awaited.
        /// </summary>
        private void RemoveOtherPagesFromNavigationStack()
        {
            try
            {
                if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.GetType() == typeof(ServiceConfirmationPage)))
                {
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }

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

        /// <summary>
        /// Validates the stored user profile, not form fields, and stops at the first failure with
        /// one alert. Names must be non-blank and contain only letters from ء to ي, Latin letters
        /// and spaces, so "Ann-Marie" fails on the hyphen. Email only has to be non-empty.
        /// </summary>
        private async Task<bool> Step1Validation()
        {
            Regex regex = new Regex(@"^[ء-يa-zA-Z ]+$");

            if (string.IsNullOrWhiteSpace(UserProfile.FirstName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.FirstName, ApplicationResource.OK);
                return false;
            }

            if (!regex.IsMatch(UserProfile.FirstName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.FirstName + " " + ApplicationResource.IsInvalid, ApplicationResource.OK);
                return false;
            }


            if (string.IsNullOrWhiteSpace(UserProfile.LastName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.LastName, ApplicationResource.OK);
                return false;
            }

            if (!regex.IsMatch(UserProfile.LastName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.LastName + " " + ApplicationResource.IsInvalid, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(UserProfile.Email))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrWhiteSpace(UserProfile.MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber, ApplicationResource.OK);
                return false;
            }
            // Length is checked before format: a 9-character number gets validation_Mobile and
            // never reaches isValidMobile.
            if (UserProfile.MobileNumber.Length != 10)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                    ApplicationResource.validation_Mobile, ApplicationResource.OK);
                return false;
            }

            if (!ValidationUtils.isValidMobile(UserProfile.MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires a school name, then non-zero ids for academic year, grade and zone, in that
        /// order. An id of "0" counts as unselected. int.Parse throws on a non-numeric id instead
        /// of showing an alert. SISStudentNumber is not checked.
        /// </summary>
        private async Task<bool> Step2Validation()
        {
            // IsNullOrEmpty is used here, so a school name of only spaces passes.
            if (string.IsNullOrEmpty(SchoolName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.SchoolName, ApplicationResource.OK);
                return false;

            }

            if (SelectedAcademicYear == null || int.Parse(SelectedAcademicYear.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.AcademicYear, ApplicationResource.OK);
                return false;

            }

            if (SelectedGrade == null || int.Parse(SelectedGrade.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Grade, ApplicationResource.OK);
                return false;
            }

            if (SelectedEducationalZone == null || int.Parse(SelectedEducationalZone.id) == 0)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Zone, ApplicationResource.OK);
                return false;

            }

            return true;
        }

        /// <summary>
        /// Fetches the attachment configuration for the service and current CRM id, then the
        /// documents already stored for that application. AttachmentList is replaced only when both
        /// calls return items, so an empty result keeps the previous list. Errors are rethrown, and
        /// the loader is hidden either way.
        /// </summary>
        private async Task GetAttachmentments()
        {
            try
            {
                var DocumentsUiModel = await ServiceCatalogController.GetAttachmentsConfig(_serviceid, _serviceDraft.CRM_Id, null, true);

                if (DocumentsUiModel != null && DocumentsUiModel.Any())
                {
                    var attchments = await DocumentController.GetDocuments(_serviceDraft.CRM_Id, DocumentsUiModel, true);

                    if (attchments != null && attchments.Any())
                    {
                        AttachmentList = new ObservableCollection<DocumentUIModel>(attchments);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Used to close the service
        /// </summary>
        /// <param name="obj"></param>
        private void CloseServiceMethod(object obj)
        {
            // Read-only pages close at once. Otherwise, with no saved draft the user must confirm
            // leaving. With a saved draft, the current form is built by ReadAllData, serialized
            // and compared by CommonUtils.CompareJson to the last saved JSON: a match closes
            // without asking, a difference asks first.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsViewMode)
                {
                    if (string.IsNullOrWhiteSpace(_lastSavedDraftJson))
                    {
                        if (await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error
                       , ApplicationResource.AlertError,
                       ApplicationResource.exitmessage,
                       ApplicationResource.Yes,
                       ApplicationResource.No))
                        {
                            App.PopToLastModel();
                        }
                    }
                    else
                    {
                        var UIJson = ReadAllData();

                        if (CommonUtils.CompareJson(JsonConvert.SerializeObject(UIJson), _lastSavedDraftJson))
                        {
                            App.PopToLastModel();
                        }
                        else
                        {
                            if (await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error
                           , ApplicationResource.AlertError,
                           ApplicationResource.exitmessage,
                           ApplicationResource.Yes,
                           ApplicationResource.No))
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

        /// <summary>
        /// Only the "FirstStep" value in edit mode asks for confirmation, because popping that page
        /// leaves the service. Every other case pops one modal page without a prompt, and errors
        /// show the server error dialog.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step != null && step.Equals("FirstStep") && !IsViewMode)
                {
                    if (await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error
                        , ApplicationResource.AlertError,
                        ApplicationResource.exitmessage,
                        ApplicationResource.Yes,
                        ApplicationResource.No))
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
        /// Used to delete the value from user list
        /// </summary>
        /// <param name="obj"></param>
        private async void DeleteFromList(object obj)
        {
            try
            {
                if (obj == null)
                    return;

                // The parameter is a file name. After confirmation the first Attachments entry
                // with that fileName is removed; if none matches, Remove gets null and nothing
                // changes.
                if (obj as string != null)
                {
                    var id = obj as string;

                    if (await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error
                        , ApplicationResource.AlertError,
                        ApplicationResource.DeleteMessageConfirmation,
                         ApplicationResource.Yes,
                          ApplicationResource.No))
                    {
                        var file = Attachments?.FirstOrDefault(x => x.fileName == id);

                        Attachments?.Remove(file);
                    }
                }
            }
            catch (Exception ex)
            {

                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Reads the profile cached in Settings and makes no server call. It runs on every
        /// appearance, so profile changes stored while the page was hidden are picked up. A null
        /// profile throws on EmiratesIdNumber and shows the server error dialog.
        /// </summary>
        public void GetUserProfileData()
        {
            try
            {
                UserProfile = Settings.UserProfile;
                EmirateIdVisibility = string.IsNullOrWhiteSpace(UserProfile.EmiratesIdNumber) ? false : true;
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }


        /// <summary>
        /// Turns the three lookup arrays into picker lists. A null response leaves the lists as
        /// they were. A null array makes ToList throw, which OnViewAppearing reports as a server
        /// error.
        /// </summary>
        private async Task LoadLookUpData()
        {
            var response = await EmSATController.GetIssueEmsatCertificateNonCurrentGrade12Lookups();

            if (response != null)
            {
                LookupsUiList = new IssueEmsatCertificateNonCurrentGrade12LookUpsModel_v2();

                LookupsUiList = response;

                EducationalZoneList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsUiList.educationalZones.ToList()));

                GradeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsUiList.grades.ToList()));

                AcademicYearList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(LookupsUiList.academicYears.ToList()));

            }
        }
        /// <summary>
        /// Builds a fresh model from the form on every call. An id is parsed only when a selection
        /// with a non-blank id exists, otherwise the model keeps its default; for example
        /// SelectedGrade.id "12" gives gradeId 12. backendRequestId is always blank and
        /// sourceChannel always 1 here.
        /// </summary>
        private EmsatCertificateNonCurrentGrade12JsonModel ReadAllData()
        {
            var EmsatJsonModelNew = new EmsatCertificateNonCurrentGrade12JsonModel();

            EmsatJsonModelNew.email = UserProfile.Email;

            EmsatJsonModelNew.schoolName = SchoolName;
            EmsatJsonModelNew.sisId = SISStudentNumber;

            if (SelectedEducationalZone != null && !string.IsNullOrWhiteSpace(SelectedEducationalZone.id))
            {
                EmsatJsonModelNew.educationalZoneId = int.Parse(SelectedEducationalZone.id);
            }

            if (SelectedGrade != null && !string.IsNullOrWhiteSpace(SelectedGrade.id))
            {
                EmsatJsonModelNew.gradeId = int.Parse(SelectedGrade.id);
            }

            if (SelectedAcademicYear != null && !string.IsNullOrWhiteSpace(SelectedAcademicYear.id))
            {
                EmsatJsonModelNew.academicYearId = int.Parse(SelectedAcademicYear.id);
            }

            // Null or blank until SaveDraft succeeds, or until the constructor receives an
            // application id.
            EmsatJsonModelNew.crmApplicationId = _serviceDraft?.CRM_Id;

            EmsatJsonModelNew.backendRequestId = "";
            EmsatJsonModelNew.sourceChannel = 1;

            return EmsatJsonModelNew;
        }
        /// <summary>
        /// async void adapter so the command can call the awaitable save. It passes no silent flag,
        /// so the user sees the success or error alert.
        /// </summary>
        private async void SaveAsDraft(object obj)
        {

            await SaveDataAsDraft(obj);

        }

        /// <summary>
        /// Does nothing in view mode or for returned applications. "SaveAndPayLater" first checks
        /// required attachments and then saves with that CRM status; any other obj uses the Draft
        /// default. A blank CRM id means create through SaveDraft, otherwise update through
        /// UpdateDraft.
        /// </summary>
        private async Task SaveDataAsDraft(object obj, bool silent = false)
        {
            if (IsViewMode || _serviceStatus == ServiceStatusEnum.Returned)
            {
                return;
            }

            if (obj != null && obj.ToString() == "SaveAndPayLater")
            {
                if (!await ValidateAttachment()) return;

                if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                {
                    await SaveDraft(silent, (int)CRMApplicationStatus.SaveAndPayLater);
                }
                else
                {
                    await UpdateDraft(silent, (int)CRMApplicationStatus.SaveAndPayLater);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                {
                    await SaveDraft(silent);
                }
                else
                {
                    await UpdateDraft(silent);
                }
            }
        }

        /// <summary>
        /// Finds the first required document with no file name and alerts with its Name, so only
        /// one missing file is reported per call. Optional documents, and a null or empty
        /// AttachmentList, pass.
        /// </summary>
        private async Task<bool> ValidateAttachment()
        {
            if (AttachmentList != null && AttachmentList.Any())
            {
                var requiredAttachments = AttachmentList.FirstOrDefault(p => p.Requirement == AttachmentRequirementEnum.Required && (p.FileName == null || p.FileName == string.Empty));
                if (requiredAttachments != null && string.IsNullOrWhiteSpace(requiredAttachments.FileName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAttach + " " + requiredAttachments.Name, ApplicationResource.OK); return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the server draft. On success the returned draft replaces _serviceDraft, which
        /// supplies the CRM id used by later updates, payment and submit. Errors hide the loader
        /// and alert only when not silent, and they are not rethrown, so callers carry on as if
        /// saved. A null result changes nothing.
        /// </summary>
        private async Task SaveDraft(bool silent = true, int cRMApplicationStatus = (int)CRMApplicationStatus.Draft)
        {
            try
            {
                EmsatJsonModelNew = ReadAllData();
                var jsonData = JsonConvert.SerializeObject(EmsatJsonModelNew);
                CallApi.Show();
                var serviceDraft = await ServiceCatalogController.SaveDraft(_serviceid, jsonData, cRMApplicationStatus);
                CallApi.Hide();

                if (serviceDraft != null)
                {
                    _serviceDraft = serviceDraft;
                    // The draft was sent before the id existed, so the id is added afterwards. The
                    // baseline JSON then includes it, matching later ReadAllData output, which
                    // also carries the id.
                    EmsatJsonModelNew.crmApplicationId = _serviceDraft.CRM_Id;

                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }

                    _lastSavedDraftJson = JsonConvert.SerializeObject(EmsatJsonModelNew);
                }
            }
            catch (ConnectionErrorException e)
            {
                CallApi.Hide();
                if (!silent)
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);

                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Updates the existing draft using its CRM id and order number. The returned draft is only
        /// checked for null and does not replace _serviceDraft. Error handling is the same as in
        /// SaveDraft.
        /// </summary>
        private async Task UpdateDraft(bool silent = true, int cRMApplicationStatus = (int)CRMApplicationStatus.Draft)
        {
            try
            {
                EmsatJsonModelNew = ReadAllData();
                var jsonData = JsonConvert.SerializeObject(EmsatJsonModelNew);
                CallApi.Show();
                var serviceDraft = await ServiceCatalogController.UpdateDraft(_serviceDraft.CRM_Id, _serviceid, _serviceDraft.OrderNumber, jsonData, cRMApplicationStatus);
                CallApi.Hide();

                if (serviceDraft != null)
                {
                    EmsatJsonModelNew.crmApplicationId = _serviceDraft.CRM_Id;

                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }
                    // Stores the new baseline, so closing right after this save needs no
                    // confirmation.
                    _lastSavedDraftJson = JsonConvert.SerializeObject(EmsatJsonModelNew);
                }
            }
            catch (ConnectionErrorException e)
            {
                CallApi.Hide();
                if (!silent)
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                        ApplicationResource.servererror, ApplicationResource.TryAgain);

                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Restores form fields from the stored draft JSON and keeps that JSON as the unchanged
        /// baseline. An empty DraftJson leaves the form blank. A stored id is matched against the
        /// lists' string ids, so academicYearId 5 selects the item with id "5". An id of 0 or null,
        /// or no match, leaves the selection unset.
        /// </summary>
        private async Task LoadDraft(string applicationDraftId)
        {
            var serviceDraft = await ServiceCatalogController.GetDraft(applicationDraftId);

            if (string.IsNullOrEmpty(serviceDraft.DraftJson))
            {
                return;
            }

            _lastSavedDraftJson = serviceDraft.DraftJson;

            var jsonModel = JsonConvert.DeserializeObject<EmsatCertificateNonCurrentGrade12JsonModel>(serviceDraft.DraftJson);

            if (jsonModel != null)
            {

                EmsatJsonModelNew = jsonModel;
                // Sets the CRM id to the requested draft id, whatever the JSON holds.
                EmsatJsonModelNew.crmApplicationId = applicationDraftId;
                SchoolName = jsonModel.schoolName;
                SISStudentNumber = jsonModel.sisId;


                if (AcademicYearList != null && AcademicYearList.Any() && jsonModel.academicYearId != null && jsonModel.academicYearId != 0)
                {
                    SelectedAcademicYear = AcademicYearList.FirstOrDefault(x => x.id == jsonModel.academicYearId.ToString());
                }
                if (GradeList != null && GradeList.Any() && jsonModel.gradeId != null && jsonModel.gradeId != 0)
                {
                    SelectedGrade = GradeList.FirstOrDefault(x => x.id == jsonModel.gradeId.ToString());
                }

                if (EducationalZoneList != null && EducationalZoneList.Any() && jsonModel.educationalZoneId != null && jsonModel.educationalZoneId != 0)
                {
                    SelectedEducationalZone = EducationalZoneList.FirstOrDefault(x => x.id == jsonModel.educationalZoneId.ToString());
                }

            }
        }

        /// <summary>
        /// Thin wrapper over DocumentController.GetDocuments with the same final true argument that
        /// GetAttachmentments passes.
        /// </summary>
        private async Task<IEnumerable<DocumentUIModel>> LoadDraftAttachments(string applicationId, IEnumerable<DocumentUIModel> documents)
        {
            return await DocumentController.GetDocuments(applicationId, documents, true);
        }

        /// <summary>
        /// On a null response it alerts and leaves ServiceDetails null. OnViewAppearing still loads
        /// the lookups and the draft, and the final step later refuses payment because
        /// ServiceDetails is null.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            var response = await ServiceCatalogController.GetServiceDetails(serviceId);

            if (response == null)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            ServiceDetails = response;
        }
    }
}
