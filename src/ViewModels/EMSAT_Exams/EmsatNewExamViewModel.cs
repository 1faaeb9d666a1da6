/*
 * Runs a form for booking a new exam. The user picks a subject, zone, date, center and shift from
 * lookup lists, and each list depends on the choices above it. The choices are kept as a
 * server-side draft and then submitted. The Init command runs LoadData. For a new application it
 * checks the user's profile channel and business rules, then fills the subject and zone lists. For
 * any other status it rebuilds the selections from the stored draft JSON. Submit validates the
 * form, saves the draft and submits it, then opens either the happiness meter page or a payment
 * page whose callback confirms payment. The _emsatExamSubmit and _serviceDraft fields carry the
 * draft identity and field values through all of these steps.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.API.Model.APImodels;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services.EMSAT_Exams;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels.EMSAT_Exams
{
    public class EmsatNewExamViewModel : newBaseViewModel
    {
        #region [Commands]

        public ICommand BackCommand => new Command(async () => await GoBack());

        /// <summary>
        /// Submit runs ValidateForm first, so nothing is saved or sent while a selection or the
        /// terms checkbox is missing. The lambda that takes an exception clears the busy flag.
        /// </summary>
        public Prism.Commands.DelegateCommand<object> SubmitCommand => new BaseCommandHandler<object>
            (
            async (obj) => await Submit(obj),
            () => CommonUtils.IsNavigating,
            ex => PageIsBusy = false
            );

        #region [GoToMarrasemCommand]

        public Prism.Commands.DelegateCommand GoToMarrasemURLCommand => new BaseCommandHandler(
           async () => await GoToMarrasemURL(),
           () => CommonUtils.IsNavigating,
            ex => PageIsBusy = false);

        #endregion

        /// <summary>
        /// Unlike SubmitCommand, this saves whatever is currently picked, so partial drafts are
        /// possible. Unpicked levels are stored as id 0 with a null name.
        /// </summary>
        public ICommand SaveDraftCommand => new BaseCommandHandler<object>
         (
            async (obj) => await SaveDraftCommandExecute(obj),
            () => CommonUtils.IsNavigating,
            ex => PageIsBusy = false
         );

        /// <summary>
        /// The command parameter is passed through but not used by CloseServiceMethod.
        /// </summary>
        public ICommand CloseServiceCommand => new BaseCommandHandler<object>((obj) => CloseServiceMethod(obj));

        /// <summary>
        /// The selection commands have no can-execute check. Each one receives the item the user
        /// picked, or null, which the handlers ignore.
        /// </summary>
        public ICommand SelectedSubjectChangedCommand => new
            BaseCommandHandler<LookupsUiModel>(
                async (arg) => await SelectedSubjectChanged(arg),
                        null,
                        ex => PageIsBusy = false);

        public ICommand SelectedZoneChangedCommand => new
            BaseCommandHandler<LookupsUiModel>(
                async (arg) => await SelectedZoneChanged(arg),
                        null,
                        ex => PageIsBusy = false);

        public ICommand SelectedDateChangedCommand => new
           BaseCommandHandler<LookupsUiModel>(
               async (arg) => await SelectedDateChanged(arg),
                       null,
                       ex => PageIsBusy = false);

        public ICommand SelectedCenterChangedCommand => new
           BaseCommandHandler<LookupsUiModel>(
               async (arg) => await SelectedCenterChanged(arg),
                       null,
                       ex => PageIsBusy = false);

        public ICommand SelectedShiftChangedCommand => new
                    BaseCommandHandler<LookupsUiModel>(
                        (arg) => SelectedShiftChanged(arg),
                                null,
                                ex => PageIsBusy = false);

        public ICommand GoToTermsCommand => new BaseCommandHandler(
           async () => await GoToTerms(),
           null,
            ex => PageIsBusy = false
            );

        #endregion [Commands]

        #region [BindingProperties]

        /// <summary>
        /// Working copy of the application. It gets ServiceId from the constructor, EmiratesId and
        /// Email from LoadData, the CRM application id once a draft exists, and the transaction id
        /// after submit. LoadDraft replaces it wholesale with the deserialized draft.
        /// </summary>
        private EmsatExamSubmitModel _emsatExamSubmit = new EmsatExamSubmitModel();

        /// <summary>
        /// Draft identity returned by the server. The constructor may seed CRM_Id when reopening an
        /// application. CRM_Id and OrderNumber are passed to every draft update.
        /// </summary>
        private ServiceDraftResponse _serviceDraft = new ServiceDraftResponse();

        /// <summary>
        /// Response of the last successful submit; its IsPaymentRequired decides the branch in
        /// SubmitEmsatApplication.
        /// </summary>
        private EmsatExamResponse _emsatExamResponse;

        /// <summary>
        /// Stops a second run of LoadData from resetting a form that is already filled. It becomes
        /// true only after both lookup lists load, and it is set back to false before the payment
        /// page opens.
        /// </summary>
        private bool isFormLoaded = false;

        /// <summary>
        /// Chooses between the fresh-load path and the draft-restore path in LoadData. Submitted
        /// also forces read-only mode in the constructor.
        /// </summary>
        private ServiceStatusEnum _applicationStatus;

        /// <summary>
        /// Starts true. LoadData sets it to false when the profile channel checks fail.
        /// </summary>
        private bool isVerifiedUser = true;

        private ObservableCollection<LookupsUiModel> subjects;

        /// <summary>
        /// Loaded once in LoadData; the available subjects do not depend on any other selection.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Subjects
        {
            get => subjects;
            set => SetProperty(ref subjects, value);
        }

        private LookupsUiModel selectedSubject;

        public LookupsUiModel SelectedSubject
        {
            get => selectedSubject;
            set => SetProperty(ref selectedSubject, value);
        }

        private ObservableCollection<LookupsUiModel> dates;

        /// <summary>
        /// Refetched for each subject change, so its contents always belong to SelectedSubject.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Dates
        {
            get => dates;
            set => SetProperty(ref dates, value);
        }

        private LookupsUiModel selectedDate;

        public LookupsUiModel SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }

        private ObservableCollection<LookupsUiModel> zones;

        /// <summary>
        /// Loaded once in LoadData alongside Subjects. A subject change clears SelectedZone but
        /// keeps this list.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Zones
        {
            get => zones;
            set => SetProperty(ref zones, value);
        }

        private LookupsUiModel selectedZone;

        public LookupsUiModel SelectedZone
        {
            get => selectedZone;
            set => SetProperty(ref selectedZone, value);
        }

        private ObservableCollection<LookupsUiModel> centers;

        /// <summary>
        /// Refetched when both zone and date are set, using the subject, zone and date ids. It is
        /// emptied when the subject changes.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Centers
        {
            get => centers;
            set => SetProperty(ref centers, value);
        }

        private LookupsUiModel selectedCenter;

        public LookupsUiModel SelectedCenter
        {
            get => selectedCenter;
            set => SetProperty(ref selectedCenter, value);
        }

        private ObservableCollection<LookupsUiModel> shifts;

        /// <summary>
        /// Refetched when a center is picked, using the subject, date and center ids. It is emptied
        /// when the subject changes.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Shifts
        {
            get => shifts;
            set => SetProperty(ref shifts, value);
        }

        private LookupsUiModel selectedShift;

        public LookupsUiModel SelectedShift
        {
            get => selectedShift;
            set => SetProperty(ref selectedShift, value);
        }

        private bool isEditMode;

        /// <summary>
        /// Starts from the isEdit argument, but the constructor forces it to false for submitted
        /// applications.
        /// </summary>
        public bool IsEditMode
        {
            get => isEditMode;
            set => SetProperty(ref isEditMode, value);
        }

        #endregion [BindingProperties]

        /// <summary>
        /// Only stores inputs and builds Init; no lookup or draft call happens until Init executes.
        /// Example: status Submitted with isEdit true ends with IsEditMode false.
        /// </summary>
        public EmsatNewExamViewModel(string serviceId, ServiceStatusEnum serviceStatus, string crmApplicationId = null, bool isEdit = true, string title = null)
        {
            Title = title;
            _emsatExamSubmit.ServiceId = serviceId;
            if (!string.IsNullOrEmpty(crmApplicationId))
            {
                // A seeded CRM_Id is what LoadDraft uses to fetch the stored draft of an existing
                // application.
                _serviceDraft.CRM_Id = crmApplicationId;
            }

            IsEditMode = isEdit;
            _applicationStatus = serviceStatus;
            Init = new BaseCommandHandler(
                async () => await LoadData(serviceId),
                null,
                ex => PageIsBusy = false);
            if (_applicationStatus == ServiceStatusEnum.Submitted)
            {
                IsEditMode = false;
            }
        }

        /// <summary>
        /// A new subject makes every downstream choice stale. Dates are refetched for it, the zone,
        /// date, center and shift selections are cleared, and the center and shift lists are
        /// emptied.
        /// </summary>
        private async Task SelectedSubjectChanged(LookupsUiModel arg)
        {
            // A null pick leaves the whole form untouched and never sets the busy flag.
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;
            // Stored before the fetch so the later handlers can read SelectedSubject.id.
            SelectedSubject = arg;

            var result = await EmSATController.GetExamDatesLookup(_emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email, arg.id);
            Dates = new ObservableCollection<LookupsUiModel>(result);
            SelectedShift = null;
            SelectedZone = SelectedDate = SelectedCenter = null;
            Centers = new ObservableCollection<LookupsUiModel>();
            Shifts = new ObservableCollection<LookupsUiModel>();
            PageIsBusy = false;
        }

        /// <summary>
        /// Centers need both a zone and a date, so this handler and SelectedDateChanged share one
        /// body. Whichever of the two is picked second triggers the fetch. Example: picking a zone
        /// with no date only records the zone; picking a date afterwards then loads centers.
        /// </summary>
        private async Task SelectedZoneChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;
            SelectedZone = arg;
            if (SelectedZone == null || SelectedDate == null)
            {
                PageIsBusy = false;
                return;
            }

            var result = await EmSATController.GetCentersLookup(_emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email, SelectedSubject.id, SelectedZone.id, SelectedDate.id);
            Centers = new ObservableCollection<LookupsUiModel>(result);
            // A center picked earlier may not exist for the new zone, so the center and the shift
            // that depends on it are cleared.
            SelectedCenter = SelectedShift = null;
            PageIsBusy = false;
        }

        /// <summary>
        /// Mirror of SelectedZoneChanged. The new date is stored first, and centers load only once
        /// a zone is also set.
        /// </summary>
        private async Task SelectedDateChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;
            SelectedDate = arg;
            if (SelectedZone == null || SelectedDate == null)
            {
                PageIsBusy = false;
                return;
            }

            var result = await EmSATController.GetCentersLookup(_emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email, SelectedSubject.id, SelectedZone.id, SelectedDate.id);
            Centers = new ObservableCollection<LookupsUiModel>(result);
            // The previous center and shift may not be offered on the new date, so both are
            // cleared.
            SelectedCenter = SelectedShift = null;
            PageIsBusy = false;
        }

        /// <summary>
        /// Shifts depend on the subject, date and center together, so the lookup reads the subject
        /// and date chosen earlier with this center's id.
        /// </summary>
        private async Task SelectedCenterChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            PageIsBusy = true;
            SelectedCenter = arg;

            var result = await EmSATController.GetShiftsLookup(_emsatExamSubmit.EmiratesId, _emsatExamSubmit.Email, SelectedSubject.id, SelectedDate.id, SelectedCenter.id);
            Shifts = new ObservableCollection<LookupsUiModel>(result);
            SelectedShift = null;
            PageIsBusy = false;
        }

        /// <summary>
        /// Shift is the last level, so no list is fetched; the pick is simply recorded.
        /// </summary>
        private void SelectedShiftChanged(LookupsUiModel arg)
        {
            if (arg == null)
            {
                return;
            }

            SelectedShift = arg;
        }

        /// <summary>
        /// The draft is saved before submitting so that _serviceDraft and the CRM application id
        /// exist. SubmitEmsatApplication reads both to build its model and to update the draft.
        /// </summary>
        private async Task Submit(object obj)
        {
            if (!await ValidateForm())
            {
                return;
            }
            else
            {
                await SaveDraftCommandExecute(null);
                await SubmitEmsatApplication();
            }
        }

        /// <summary>
        /// Checks the fields in the order subject, zone, date, center, shift and terms, and stops
        /// at the first failure with a single alert. Example: if the subject and terms are both
        /// missing, only the subject alert appears.
        /// </summary>
        private async Task<bool> ValidateForm()
        {
            if (SelectedSubject == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.Invalidformat, ApplicationResource.Subject, ApplicationResource.OK);
                return false;
            }

            if (SelectedZone == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.Invalidformat, ApplicationResource.Zone, ApplicationResource.OK);
                return false;
            }

            if (SelectedDate == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.Invalidformat, ApplicationResource.Date, ApplicationResource.OK);
                return false;
            }

            if (SelectedCenter == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.Invalidformat, ApplicationResource.TestCenter, ApplicationResource.OK);
                return false;
            }

            if (SelectedShift == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.Invalidformat, ApplicationResource.TestShift, ApplicationResource.OK);
                return false;
            }

            if (!TermsChecked)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseAcceptCondition, ApplicationResource.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new model from the current selections plus the ids held in _emsatExamSubmit.
        /// Every Selected property must be non-null for the int.Parse calls, which ValidateForm
        /// ensures on the Submit path.
        /// </summary>
        private EmsatExamSubmitModel CreatEmsatSubmitModel()
        {
            var createdModel = new EmsatExamSubmitModel();
            createdModel.CRMApplicationId = _emsatExamSubmit.CRMApplicationId;
            createdModel.EmiratesId = _emsatExamSubmit.EmiratesId;
            createdModel.Email = _emsatExamSubmit.Email;
            createdModel.SubjectId = int.Parse(SelectedSubject.id);
            createdModel.SubjectName = SelectedSubject.Name;
            createdModel.Zone = int.Parse(SelectedZone.id);
            createdModel.ZoneName = SelectedZone.Name;
            createdModel.DateId = int.Parse(SelectedDate.id);
            createdModel.DateName = SelectedDate.Name;
            createdModel.CenterId = int.Parse(SelectedCenter.id);
            createdModel.CenterName = SelectedCenter.Name;
            createdModel.ShiftId = int.Parse(SelectedShift.id);
            createdModel.ShiftName = SelectedShift.Name;
            createdModel.AcceptedTermsAndConditions = true;
            createdModel.ServiceId = _emsatExamSubmit.ServiceId;
            createdModel.AcceptedTermsAndConditions = TermsChecked;
            return createdModel;
        }

        private async Task SubmitEmsatApplication()
        {
            try
            {
                PageIsBusy = true;
                // The model is rebuilt from the current selections rather than reusing
                // _emsatExamSubmit. The draft JSON stored next is therefore exactly what is
                // submitted.
                var model = CreatEmsatSubmitModel();

                // Save the service draft
                await ServiceCatalogController.UpdateDraft(model.CRMApplicationId, model.ServiceId, _serviceDraft.OrderNumber, JsonConvert.SerializeObject(model));

                var submitResult = await EmSATController.EmsatSubmitNewExam(model);
                if (submitResult.success)
                {
                    _emsatExamResponse = submitResult.response;
                    // Without payment the flow ends here. The happiness page gets a resource text
                    // in place of an exam id, and no transaction id is stored.
                    if (!_emsatExamResponse.IsPaymentRequired)
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(((int)SecondaryServiceEnum.EmsatNewTertiaryExam).ToString(), ApplicationResource.ToBeGenerated, isMusanedService: false, isPaymentDone: false, crmApplicationId: _emsatExamSubmit.CRMApplicationId));
                        return;
                    }

                    // The transaction id goes into the local model so the next draft save records
                    // it. It also goes into _emsatExamSubmit, which PaymentCallBack reads later to
                    // confirm payment.
                    var serviceCode = submitResult.response.ServiceCode;
                    model.transactionId = submitResult.response.TransationId;
                    _emsatExamSubmit.transactionId = submitResult.response.TransationId;

                    // Save the service draft
                    await ServiceCatalogController.UpdateDraft(model.CRMApplicationId, model.ServiceId, _serviceDraft.OrderNumber, JsonConvert.SerializeObject(model));
                    //Showing payment page then completing the registeration in the callback action
                    isFormLoaded = false;
                    // Completion does not happen here. The payment page calls PaymentCallBack with
                    // the outcome, and that callback finishes the registration.
                    var paymentPage = new Views.PaymentPage(model.CRMApplicationId, PaymentCallBack, serviceCode);

                    await Application.Current.MainPage.Navigation.PushModalAsync(paymentPage);
                }
                else
                {
                    // A blank server message falls back to the generic server error text.
                    string errorMessage = StringHelper.IsNotNullOrWhiteSpace(submitResult.msg) ? submitResult.msg : ApplicationResource.servererror;
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, errorMessage, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the draft save, the submit or the navigation, ends in the
                // generic alert and is reported. The finally block then clears the busy flag.
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                PageIsBusy = false;
            }
        }

        /// <summary>
        /// call back action that will be used from Payment Page
        /// </summary>
        private void PaymentCallBack(bool isSuccess)
        {
            // Alerts and navigation are moved onto the main thread with BeginInvokeOnMainThread,
            // because Xamarin.Forms UI work must run there.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // A failed payment shows an alert and returns to the last modal without
                    // calling the server.
                    if (!isSuccess)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, ApplicationResource.OK);

                        App.PopToLastModel();
                        return;
                    }

                    // Confirms payment using the transaction id and CRM application id saved in
                    // _emsatExamSubmit during SubmitEmsatApplication.
                    var emsatExamResponse = await EmSATController.EmsatUpdatePaymentStatus(_emsatExamSubmit.transactionId, _emsatExamSubmit.CRMApplicationId);

                    // A success flag without an exam id is still treated as a failure, since the
                    // happiness page needs that id. The server's own message is shown.
                    if (!emsatExamResponse.IsSuccess
                        || StringHelper.IsNullOrWhiteSpace(emsatExamResponse.ExamId))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, emsatExamResponse.Message, ApplicationResource.OK);
                        App.PopToLastModel();
                        return;
                    }

                    // Success path: the confirmed exam id is shown on the happiness meter page.
                    await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(((int)SecondaryServiceEnum.EmsatNewTertiaryExam).ToString(), emsatExamResponse.ExamId, isMusanedService: false, isPaymentDone: false, crmApplicationId: _emsatExamSubmit.CRMApplicationId));
                }
                catch (Exception ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    PageIsBusy = false;
                }
            });
        }

        #region [SaveDraft Methods]

        /// <summary>
        /// Save the draft depending on the draft response is null or not to determine if it if of create or update new draft scenario
        /// </summary>
        private async Task SaveDraftCommandExecute(object obj)
        {
            // Each level goes through ParseLookupId and a null-conditional name, so unpicked
            // levels save as 0 and null instead of throwing. The create branch runs when either
            // CRM id is missing, for example on the first save of a new application. LoadDraft
            // reads these same fields when the draft is reopened.
            PageIsBusy = true;
            _emsatExamSubmit.SubjectId = ParseLookupId(SelectedSubject);
            _emsatExamSubmit.SubjectName = SelectedSubject?.Name;
            _emsatExamSubmit.Zone = ParseLookupId(SelectedZone);
            _emsatExamSubmit.ZoneName = SelectedZone?.Name;
            _emsatExamSubmit.DateId = ParseLookupId(SelectedDate);
            _emsatExamSubmit.DateName = SelectedDate?.Name;
            _emsatExamSubmit.CenterId = ParseLookupId(SelectedCenter);
            _emsatExamSubmit.CenterName = SelectedCenter?.Name;
            _emsatExamSubmit.ShiftId = ParseLookupId(SelectedShift);
            _emsatExamSubmit.ShiftName = SelectedShift?.Name;
            _emsatExamSubmit.AcceptedTermsAndConditions = TermsChecked;
            if (string.IsNullOrEmpty(_emsatExamSubmit.CRMApplicationId) || string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                // The ?? keeps the previous draft when the call returns null, so a failed save
                // does not wipe the stored ids.
                _serviceDraft = await SaveAsDraft(_emsatExamSubmit) ?? _serviceDraft;
                // Copying the new CRM id into the model makes the next save take the update branch
                // when the draft response carries a CRM id.
                _emsatExamSubmit.CRMApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                _serviceDraft = await UpdateDraft(_serviceDraft, _emsatExamSubmit) ?? _serviceDraft;
            }
            PageIsBusy = false;
        }

        /// <summary>
        /// Example: null gives 0, and a lookup with id "12" gives 12. A non-numeric id makes
        /// int.Parse throw.
        /// </summary>
        private static int ParseLookupId(LookupsUiModel lookup)
        {
            return lookup == null ? 0 : int.Parse(lookup.id);
        }

        # endregion [SaveDraft Methods]

        #region [GoToTerms]

        /// <summary>
        /// Opens the terms and conditions document
        /// </summary>
        private async Task GoToTerms()
        {
            // Browser.OpenAsync hands a fixed address to the device browser; the form state is not
            // touched.
            await Browser.OpenAsync("https://exam-registration-uat.example/docs/tertiary-terms.pdf");
        }
        #endregion [GoToTerms]

        /// <summary>
        /// Creates a server draft from only the service id and the JSON. The returned response
        /// supplies the CRM id and order number used by later updates.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(EmsatExamSubmitModel model)
        {
            string modelDraftJson = JsonConvert.SerializeObject(model);
            var serviceDraft = await ServiceCatalogController.SaveDraft(model.ServiceId, modelDraftJson);
            return serviceDraft;
        }

        /// <summary>
        /// The draft is identified by the CRM id and order number from the previous draft response.
        /// The whole model is serialized again each time.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft(ServiceDraftResponse draftResponse, EmsatExamSubmitModel model)
        {
            string modelDraftJson = JsonConvert.SerializeObject(model);
            var serviceDraft = await ServiceCatalogController.UpdateDraft(draftResponse.CRM_Id, model.ServiceId, draftResponse.OrderNumber, modelDraftJson);
            return serviceDraft;
        }
        #region [TermsChecked]

        /// <summary>
        /// Restored from the draft in LoadDraft and required by ValidateForm. Its value is copied
        /// into both the draft model and the submit model.
        /// </summary>
        private bool termsChecked;

        public bool TermsChecked
        {
            get => termsChecked;
            set => SetProperty(ref termsChecked, value);
        }
        #endregion
        /// <summary>
        /// Pops the current modal page without animation, leaving draft and form state as they are.
        /// </summary>
        private async Task GoBack()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Pops back to the last modal through the App helper on the main thread. The command
        /// parameter is ignored.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                App.PopToLastModel();
            });
        }

        /// <summary>
        /// LoadData sets this to false when the profile checks fail and returns before any lookup
        /// is fetched, so the lists stay empty.
        /// </summary>
        public bool IsVerifiedUser
        {
            get => isVerifiedUser;
            set => SetProperty(ref isVerifiedUser, value);
        }

        #region [GoToMarrasemURL]

        /// <summary>
        /// Opens the contact us page in the user's language
        /// </summary>
        private async Task GoToMarrasemURL()
        {
            // Only a saved language of exactly "ar" picks the Arabic page. Any other value,
            // including a null language, gets the default page.
            var url = Settings.SavedLanguage == "ar" ? "https://exam-registration.example/contact_us_ar.aspx" : "https://exam-registration.example/contact_us.aspx";
            await Browser.OpenAsync(url);
        }

        #endregion

        #region [Data Load Methods]

        /// <summary>
        /// call the data of the Emirates ID
        /// </summary>
        private async Task LoadData(string serviceId)
        {
            try
            {
                // Any status other than New restores the draft instead and skips the profile and
                // business rule checks.
                if (_applicationStatus != ServiceStatusEnum.New)
                {
                    IsVerifiedUser = true;
                    await LoadDraft();
                    return;
                }

                // A second run of Init on a new application keeps the loaded form. After the
                // payment page clears the flag, the next run resets and reloads it.
                if (isFormLoaded)
                {
                    return;
                }

                PageIsBusy = true;

                // Reset The form
                {
                    // Clearing the CRM id and draft means the next save creates a new draft
                    // instead of updating an old one.
                    SelectedShift = null;
                    SelectedSubject = SelectedZone = SelectedDate = SelectedCenter = null;
                    _emsatExamSubmit.CRMApplicationId = null;
                    _serviceDraft = new ServiceDraftResponse();
                }

                // The lowercased channel must be non-blank and listed in EmsatChannels. If
                // IsUAEPASSType holds for it, the user's lowercased type must also be in
                // UAEPASS_ValidTypes; otherwise the user is marked unverified.
                var channel = Settings.UserProfile.Channel?.ToLower();
                if (StringHelper.IsNullOrWhiteSpace(channel)
                || !EmsatChannelConstants.EmsatChannels.Contains(channel)
                || (EmsatChannelConstants.IsUAEPASSType(channel) && !EmsatChannelConstants.UAEPASS_ValidTypes.Contains(Settings.UserProfile.UAEPassuserType?.ToLower()))
                )
                {
                    IsVerifiedUser = false;
                    return;
                }

                IsVerifiedUser = true;

                // Dashes are stripped from the id, for example "1-2-3" becomes "123". A blank id
                // or email is replaced by "0" before the server calls.
                var emirateId = Settings.UserProfile.EmiratesIdNumber?.Replace("-", string.Empty);
                var email = Settings.UserProfile.Email;

                _emsatExamSubmit.EmiratesId = StringHelper.IsNullOrWhiteSpace(emirateId) ? "0" : emirateId;
                _emsatExamSubmit.Email = StringHelper.IsNullOrWhiteSpace(email) ? "0" : email;

                var isValidEmsatUser = await EmSATController.CheckEMSATBusinessRules(emirateId: _emsatExamSubmit.EmiratesId, email: _emsatExamSubmit.Email);
                if (!isValidEmsatUser.IsSuccess)
                {
                    // These two error types let the user open the registration form or leave the
                    // page. Every other failure shows a message and closes the page.
                    if (isValidEmsatUser.ErrorType == (int)EMSATCheckBusinessRuleErrorTypeEnum.UAEPASSNotCompleted
                        || isValidEmsatUser.ErrorType == (int)EMSATCheckBusinessRuleErrorTypeEnum.EmsatRegistrationNotCompleted)
                    {

                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YourEmsatProfileIsNotCompletedDoYouWantToCompleteItNow, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            await App.Current.MainPage.Navigation.PushModalAsync(new EmsatExamRegisterFormPage(serviceId, isValidEmsatUser.ErrorType));
                        }
                        else
                        {
                            await App.Current.MainPage.Navigation.PopModalAsync();
                        }
                    }
                    else
                    {
                        // An empty server message falls back to the generic resource text.
                        string errorMsg = string.IsNullOrEmpty(isValidEmsatUser.Message) ? ApplicationResource.SomethingWrong : isValidEmsatUser.Message;
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, errorMsg, ApplicationResource.OK);
                        await App.Current.MainPage.Navigation.PopModalAsync();
                    }

                    return;
                }

                // Subjects and zones load once here, while dates, centers and shifts load in the
                // selection handlers.
                var subjectList = await EmSATController.GetExamSubjectsLookup(_emsatExamSubmit.EmiratesId, email);
                var zonesList = await EmSATController.GetExamZonesLookup(_emsatExamSubmit.EmiratesId, email);

                Subjects = new ObservableCollection<LookupsUiModel>(subjectList);
                Zones = new ObservableCollection<LookupsUiModel>(zonesList);

                // Set only after both lists load. The early returns above leave it false, so the
                // next Init tries again.
                isFormLoaded = true;
            }
            finally
            {
                PageIsBusy = false;
            }
        }

        private async Task LoadDraft()
        {
            try
            {
                PageIsBusy = true;
                // Uses the CRM id seeded by the constructor. A missing draft or empty JSON leaves
                // the form blank without any alert.
                var draftDetails = await ServiceCatalogController.GetDraft(_serviceDraft.CRM_Id);
                if (draftDetails == null || string.IsNullOrEmpty(draftDetails.DraftJson))
                {
                    return;
                }

                var model = JsonConvert.DeserializeObject<EmsatExamSubmitModel>(draftDetails.DraftJson);
                if (model == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, ApplicationResource.OK);
                    return;
                }

                // Replaces the whole working model, including the ids, email and transaction id
                // held in the draft JSON.
                _emsatExamSubmit = model;
                TermsChecked = _emsatExamSubmit.AcceptedTermsAndConditions;

                // A blank name means the level was never picked, because SaveDraftCommandExecute
                // stores null names for unpicked levels. Each restored selection is a new lookup
                // object built from the saved id and name. Example: a draft saved with only a
                // subject and zone restores just those two.
                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.SubjectName))
                    SelectedSubject = new LookupsUiModel { id = _emsatExamSubmit.SubjectId.ToString(), Name = _emsatExamSubmit.SubjectName };

                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.DateName))
                    SelectedDate = new LookupsUiModel { id = _emsatExamSubmit.DateId.ToString(), Name = _emsatExamSubmit.DateName };

                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.ZoneName))
                    SelectedZone = new LookupsUiModel { id = _emsatExamSubmit.Zone.ToString(), Name = _emsatExamSubmit.ZoneName };

                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.CenterName))
                    SelectedCenter = new LookupsUiModel { id = _emsatExamSubmit.CenterId.ToString(), Name = _emsatExamSubmit.CenterName };

                if (StringHelper.IsNotNullOrWhiteSpace(_emsatExamSubmit.ShiftName))
                    SelectedShift = new LookupsUiModel { id = _emsatExamSubmit.ShiftId.ToString(), Name = _emsatExamSubmit.ShiftName };
            }
            catch (Exception ex)
            {
                // Any failure while fetching or parsing the draft is reported and shown as a
                // generic alert; the selections set before the failure remain.
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, ApplicationResource.OK);
            }
            finally
            {
                PageIsBusy = false;
            }
        }

        #endregion
    }
}
