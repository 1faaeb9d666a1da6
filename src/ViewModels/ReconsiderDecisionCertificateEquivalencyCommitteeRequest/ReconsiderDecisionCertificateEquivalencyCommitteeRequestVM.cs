/*
 * Drives a three-step modal flow for asking that a certificate equivalency decision be
 * reconsidered. Step one checks contact details taken from the stored user profile, step two
 * collects an objection type and reasons for a chosen certificate, and step three loads the
 * attachment requirements and submits. The same view model instance is passed to every step page,
 * so all pages share its state. On first appearance it loads the objection-type lookups and the
 * user's equivalency list, and then any saved draft, which has to come after both lists.
 * PrepareSubmitModel rebuilds SubmitJsonModel from the bound fields before every save, exit
 * comparison and submit, and each successful save records that model's JSON so the close action
 * can tell whether anything changed.
 */
using DLToolkit.Forms.Controls;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Model.ReconsiderDecisionCertificateEquivalency;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace JaldeZo.ViewModels.ReconsiderDecisionCertificateEquivalencyCommitteeRequest
{
    public class ReconsiderDecisionCertificateEquivalencyCommitteeRequestVM : newBaseViewModel
    {

        /// <summary>
        /// Moves forward between steps without validating and without saving a draft, unlike
        /// ContinueCommand.
        /// </summary>
        public DelegateCommand<object> ViewNextCommand { get; set; }
        public ICommand FindCommand { get; set; }
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }

        /// <summary>
        /// Service id passed to the draft save, draft update and attachment configuration calls.
        /// </summary>
        readonly string _serviceId;
        readonly string _backendRequestId;
        /// <summary>
        /// When non-blank, OnViewAppearing loads this draft once the lookup and equivalency lists
        /// are in place.
        /// </summary>
        readonly string _applicationDraftId;
        /// <summary>
        /// Submitted makes the constructor switch to view mode and makes the final submit path
        /// return without sending.
        /// </summary>
        public ServiceStatusEnum _serviceStatus;
        /// <summary>
        /// OnViewAppearing runs on every appearance, and this flag limits the remote loading to the
        /// first one.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Holds the server draft's CRM_Id and OrderNumber. A blank CRM_Id means no draft exists
        /// yet, so saving creates one instead of updating.
        /// </summary>
        private ServiceDraftResponse _serviceDraft;
        /// <summary>
        /// Serialized SubmitJsonModel from the last successful save, or the raw JSON of a loaded
        /// draft. Null or blank means nothing has been saved yet.
        /// </summary>
        private string _lastSavedDraftJson;
        /// <summary>
        /// Set when fetching the attachment configuration or documents throws. ValidateAttachments
        /// refuses to continue while it is true.
        /// </summary>
        private bool _attachmentsLoadFailed;

        /// <summary>
        /// Each read of this getter builds a new handler. The command parameter goes to
        /// SaveAsDraft, where "SaveAndPayLater" selects the pending-payment save. The second
        /// delegate reads CommonUtils.IsNavigating, and the third hides the loading indicator when
        /// the handler reports an exception.
        /// </summary>
        [Xamarin.Forms.Internals.Preserve]
        public DelegateCommand<object> SaveAsDraftCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                   (obj) => { SaveAsDraft(obj); },
                   () => { return CommonUtils.IsNavigating; },
                   (ex) => { CallApi.Hide(); }
               );
            }
        }

        /// <summary>
        /// The parameter chooses the action: "GoToStepTwo" and "GoToStepThree" validate, save and
        /// move forward, and any other value takes the final submit path in NavigateToSteps.
        /// </summary>
        [Xamarin.Forms.Internals.Preserve]
        public DelegateCommand<object> ContinueCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) =>
                    {
                        NavigateToSteps(obj);
                    },
                    () => { return CommonUtils.IsNavigating; },
                    (ex) => { CallApi.Hide(); }
                );
            }
        }


        string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetProperty(ref name, value);
            }
        }

        private string emirateID;
        public string EmirateID
        {
            get
            {
                return emirateID;
            }
            set
            {
                SetProperty(ref emirateID, value);
            }
        }
        private string email;

        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                SetProperty(ref email, value);
            }
        }

        private string mobileNumber;

        public string MobileNumber
        {
            get
            {
                return mobileNumber;
            }
            set
            {
                SetProperty(ref mobileNumber, value);
            }
        }

        /// <summary>
        /// LoadUserProfileData sets this to true only when the profile has a non-blank Emirates ID
        /// number.
        /// </summary>
        private bool _emirateIdVisibility;

        public bool EmirateIdVisibility
        {
            get
            {
                return _emirateIdVisibility;
            }
            set
            {
                _emirateIdVisibility = value;
                NotifyPropertyChanged();
            }
        }

        #region ReconsiderDecisionCertificateEquivalency Response

        /// <summary>
        /// The setter ignores null, so a missing response leaves the previously bound object in
        /// place.
        /// </summary>
        private ReconsiderEquivalencyResponse _reconsiderEquivalencyResponse = new ReconsiderEquivalencyResponse();
        public ReconsiderEquivalencyResponse ReconsiderEquivalencyResponse
        {
            get { return _reconsiderEquivalencyResponse; }
            set
            {
                if (value == null)
                    return;
                _reconsiderEquivalencyResponse = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<ReconsiderEquivalency> _reconsiderEquivalencies;

        public ObservableCollection<ReconsiderEquivalency> ReconsiderEquivalencies
        {
            get
            {
                return _reconsiderEquivalencies;
            }
            set
            {
                SetProperty(ref _reconsiderEquivalencies, value);
            }
        }

        /// <summary>
        /// The certificate the request is about. It starts as an empty object so PrepareSubmitModel
        /// can read it before a selection is made. LoadDraft copies fields into this instance
        /// instead of replacing it.
        /// </summary>
        private ReconsiderEquivalency _reconsiderEquivalency = new ReconsiderEquivalency();

        public ReconsiderEquivalency ReconsiderEquivalency
        {
            get
            {
                return _reconsiderEquivalency;
            }
            set
            {
                if (value == null)
                    return;
                _reconsiderEquivalency = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Attachments

        /// <summary>
        /// Replaced only when the document fetch returns items. Until then it stays null, which
        /// ValidateAttachments treats as having nothing required.
        /// </summary>
        private ObservableCollection<DocumentUIModel> attachments;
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

        #endregion Attachments

        #region Steps

        private bool _isApplicationDetailsVisible;

        public bool IsApplicationDetailsVisible
        {
            get
            {
                return _isApplicationDetailsVisible;
            }
            set
            {
                _isApplicationDetailsVisible = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<LookupsUiModel> _objectionTypeList;

        public ObservableCollection<LookupsUiModel> ObjectionTypeList
        {
            get
            {
                return _objectionTypeList;
            }
            set
            {
                SetProperty(ref _objectionTypeList, value);
            }
        }

        /// <summary>
        /// The setter ignores null, so a selection cannot be cleared through binding. A failed
        /// lookup match in LoadDraft also leaves the earlier choice.
        /// </summary>
        private LookupsUiModel _selectedObjectionType;

        public LookupsUiModel SelectedObjectionType
        {
            get
            {
                return _selectedObjectionType;
            }
            set
            {
                if (value == null)
                    return;
                _selectedObjectionType = value;
                NotifyPropertyChanged();
            }
        }

        private EquivalenceAvailabilityResponse _equivalenceAvailabilityResponse;

        public EquivalenceAvailabilityResponse EquivalenceAvailabilityResponse
        {
            get
            {
                return _equivalenceAvailabilityResponse;
            }
            set
            {
                if (value == null)
                    return;
                _equivalenceAvailabilityResponse = value;
                NotifyPropertyChanged();
            }
        }

        private EquivalenceAvailability _equivalenceAvailability;

        public EquivalenceAvailability EquivalenceAvailability
        {
            get
            {
                return _equivalenceAvailability;
            }
            set
            {
                if (value == null)
                    return;
                _equivalenceAvailability = value;
                NotifyPropertyChanged();
            }
        }

        private string _objectionReasons;

        public string ObjectionReasons
        {
            get
            {
                return _objectionReasons;
            }
            set
            {
                _objectionReasons = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Submit

        #region SubmitJsonModel
        /// <summary>
        /// PrepareSubmitModel replaces this object before each save, comparison and submit, so
        /// values written to it directly are lost at the next rebuild.
        /// </summary>
        private ReconsiderDecisionCertificateEquivalencySubmitModel _submitJsonModel = new ReconsiderDecisionCertificateEquivalencySubmitModel();

        public ReconsiderDecisionCertificateEquivalencySubmitModel SubmitJsonModel
        {
            get
            {
                return _submitJsonModel;
            }
            set
            {
                _submitJsonModel = value;
                NotifyPropertyChanged();
            }
        }
        #endregion


        /// <summary>
        /// When true, draft saving does nothing, and both closing and going back from the first
        /// step skip the exit confirmation.
        /// </summary>
        private bool _isViewMode;


        public bool IsViewMode
        {
            get
            {
                return _isViewMode;
            }
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// The defaults describe a new, editable request. A non-blank applicationId presets CRM_Id,
        /// so the first save updates that draft instead of creating a new one.
        /// </summary>
        public ReconsiderDecisionCertificateEquivalencyCommitteeRequestVM(
            string serviceId = "",
            string applicationId = "",
            bool isEdit = true,
            ServiceStatusEnum serviceStatus = ServiceStatusEnum.New,
            string backendRequestId = null,
            ReconsiderEquivalency reconsiderEquivalency = null,
            string title = null)
        {
            Title = title;
            if (reconsiderEquivalency != null)
            {
                ReconsiderEquivalency = reconsiderEquivalency;
            }
            _backendRequestId = backendRequestId;
            _serviceId = serviceId;
            _applicationDraftId = applicationId;

            _serviceStatus = serviceStatus;
            if (_serviceStatus == ServiceStatusEnum.Submitted)
            {
                IsViewMode = true;
            }

            _serviceDraft = new ServiceDraftResponse();
            // Seeding CRM_Id here is what routes SaveDataAsDraft to UpdateDraft for a reopened
            // draft.
            if (!string.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }

            IsApplicationDetailsVisible = false;

            // The command parameter reaches GoToPreviousPage, where "FirstStep" triggers the exit
            // confirmation.
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);

            ViewNextCommand = new BaseCommandHandler<object>(
            async (obj) => await ViewNextCommandExecute(obj),
            () => { return CommonUtils.IsNavigating; });
        }

        /// <summary>
        /// The parameter is cast straight to string, so a non-string parameter throws. "step1"
        /// opens step two. "step2" loads the attachments first, so step three opens with the
        /// current list. "step3" does nothing.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            if (PageIsBusy)
                return;
            if (obj == null)
                return;
            string type = (string)obj;
            switch (type)
            {
                case "step1":

                    await Application.Current.MainPage.Navigation.PushModalAsync(new ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep2(this));
                    break;
                case "step2":
                    await GetAttachmentments();
                    await Application.Current.MainPage.Navigation.PushModalAsync(new ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep3(this));
                    break;
                case "step3":

                    break;
            }
        }

        /// <summary>
        /// Runs on every appearance, so the four contact fields are reset to the stored profile
        /// values each time the page shows.
        /// </summary>
        private void LoadUserProfileData()
        {
            JaldeZo.API.Model.UserProfile userProfile = Settings.UserProfile;

            Name = userProfile.FullName;
            EmirateID = userProfile.EmiratesIdNumber;
            Email = userProfile.Email;
            MobileNumber = userProfile.MobileNumber;
            EmirateIdVisibility = !string.IsNullOrWhiteSpace(userProfile.EmiratesIdNumber);
        }

        /// <summary>
        /// Runs on the main thread. In view mode it closes at once. If no draft has been saved it
        /// always asks first. Otherwise it rebuilds the model and compares it with the saved JSON,
        /// closing without asking when they match and asking when they differ.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsViewMode)
                {
                    if (string.IsNullOrWhiteSpace(_lastSavedDraftJson))
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            ApplicationResource.AlertError,
                            ApplicationResource.exitmessage,
                            ApplicationResource.Yes,
                            ApplicationResource.No))
                        {
                            App.PopToLastModel();
                        }
                    }
                    else
                    {
                        // The rebuild makes the comparison use the current field values. Because
                        // CrmApplicationId comes from _serviceDraft, an unchanged form serializes
                        // the same as the snapshot taken after the last save.
                        PrepareSubmitModel();
                        var dataCompare = CommonUtils.CompareJson(JsonConvert.SerializeObject(SubmitJsonModel), _lastSavedDraftJson);
                        if (dataCompare == true)
                            App.PopToLastModel();
                        else
                        {
                            if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                           ApplicationResource.AlertError,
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
        /// Only "FirstStep" in edit mode asks before closing. Every other step just pops one modal
        /// page. Any exception, including from the popup, shows the server error dialog.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step != null && step.Equals("FirstStep") && !IsViewMode)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                          ApplicationResource.AlertError,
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
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// Guarded by PageIsBusy, so nothing happens while the first-appearance loading is still
        /// running.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            if (PageIsBusy)
                return;
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    var isValidate = await Validate(1);
                    if (isValidate)
                    {
                        // The save is silent and swallows its own failures, so navigation
                        // continues even when the save fails. For a new request, this save is what
                        // gives _serviceDraft its CRM_Id.
                        await SaveDataAsDraft(null, true);
                        await Navigation.PushModalAsync(new ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep2(this));
                    }
                }
                else if (step.Equals("GoToStepThree"))
                {
                    var isValidate = await Validate(2);
                    if (isValidate)
                    {
                        // Attachments are fetched with _serviceDraft.CRM_Id, which the step-two
                        // save normally set for a new request.
                        await GetAttachmentments();
                        await SaveDataAsDraft(null, true);
                        await Navigation.PushModalAsync(new ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep3(this));
                    }
                }
                else
                {
                    // A submitted application cannot be sent again from this page.
                    if (_serviceStatus == ServiceStatusEnum.Submitted)
                        return;
                    // Step two is checked again because the user may have gone back and changed
                    // fields. Step one is not checked again here.
                    var isValidate = await Validate(2);
                    if (isValidate)
                    {
                        if (!await ValidateAttachments())
                            return;
                        PrepareSubmitModel();

                        CallApi.Show();
                        // The indicator is shown around the call and hidden afterwards. On
                        // exceptions, the catch blocks below hide it.
                        var response = await ReconsiderDecisionCertificateEquivalencyController.SubmitData(SubmitJsonModel);
                        CallApi.Hide();

                        // Only a status of 200 counts as success. Any other status or a null
                        // response shows the server error alert and leaves the user on the page.
                        if (response != null && response.status == 200)
                        {
                            var happinessMeterID = (8534).ToString();
                            // The rating page receives the identifier built above, the application
                            // id from the submit response and the draft's CRM id.
                            await Navigation.PushModalAsync(new HappinessMeterView(happinessMeterID, response.applicationId,false,false,_serviceDraft.CRM_Id, 4));
                        }
                        else
                        {
                            CallApi.Hide();
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                                   ApplicationResource.ErrorTitle,
                                                   ApplicationResource.servererror,
                                                   ApplicationResource.OK);
                        }
                    }
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection,
                    ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Fails first if attachment loading failed. Otherwise it finds the first required document
        /// with a null or empty FileName. For example, a required item named X with FileName ""
        /// produces "PleaseAttach X" and returns false. A null or empty list passes.
        /// </summary>
        private async Task<bool> ValidateAttachments()
        {
            if (_attachmentsLoadFailed)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                     ApplicationResource.ErrorTitle,
                     ApplicationResource.servererror,
                     ApplicationResource.OK);
                return false;
            }
            if (AttachmentList != null && AttachmentList.Any())
            {
                var requiredAttachment = AttachmentList.FirstOrDefault(p => p.Requirement == AttachmentRequirementEnum.Required && (p.FileName == null || p.FileName == string.Empty));
                if (requiredAttachment != null && string.IsNullOrWhiteSpace(requiredAttachment.FileName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                         ApplicationResource.AlertInfo,
                         ApplicationResource.PleaseAttach + " " + requiredAttachment.Name,
                         ApplicationResource.OK);
                    return false;
                }
            }

            return true;
        }

        #region Lifecycle Binding

        /// <summary>
        /// Loading order matters: LoadDraft looks up values in both ObjectionTypeList and
        /// ReconsiderEquivalencies, so those lists are fetched first.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                LoadUserProfileData();
                if (!_isLoaded)
                {
                    // The flag is set before the awaits, so an appearance during loading or after
                    // a failure does not start loading again.
                    _isLoaded = true;
                    // PageIsBusy blocks the step commands until the finally block clears it,
                    // whether loading succeeded or not.
                    PageIsBusy = true;
                    CallApi.Show();
                    await LoadLookupsData();
                    await GetEquivalencyList();
                    if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                    {
                        await LoadDraft(_applicationDraftId);
                    }
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection,
                    ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.servererror,
                    ApplicationResource.OK);
            }
            finally
            {
                PageIsBusy = false;
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Returns early when the profile has no user name, leaving ReconsiderEquivalencies unset.
        /// Certificates are listed newest first by CertificateDateTime. An empty result leaves the
        /// previous collection unchanged.
        /// </summary>
        private async Task GetEquivalencyList()
        {
            if (string.IsNullOrWhiteSpace(Settings.UserProfile.UserName))
            {
                return;
            }
    
            var response = await ReconsiderDecisionCertificateEquivalencyController.GetEquivalencyList(Settings.UserProfile.UserName);
            if (response != null)
            {
                ReconsiderEquivalencyResponse = response;
                if (response.reconsiderEquivalency != null && response.reconsiderEquivalency.Any())
                {
                    List<ReconsiderEquivalency> earlierReconsiderCertificate = response.reconsiderEquivalency.OrderByDescending(x => x.CertificateDateTime).ToList();
                    ReconsiderEquivalencies = new ObservableCollection<ReconsiderEquivalency>(earlierReconsiderCertificate);
                }
            }
        }

        /// <summary>
        /// Each lookup id is converted to a string for LookupsUiModel, and the list is sorted by
        /// Name. LoadDraft and PrepareSubmitModel rely on that string id.
        /// </summary>
        private async Task LoadLookupsData()
        {
            var response = await ReconsiderDecisionCertificateEquivalencyController.GetLookups();
            if (response != null && response.list != null && response.list.Any())
            {
                ObservableCollection<LookupsUiModel> objectiontypes = new ObservableCollection<LookupsUiModel>();
                response.list.ForEach(x =>
                {
                    objectiontypes.Add(new LookupsUiModel() { id = x.id.ToString(), Name = x.name });
                });
                ObjectionTypeList = new ObservableCollection<LookupsUiModel>(objectiontypes.OrderBy(x => x.Name));
            }
        }
        #endregion Lifecycle Binding


        #region Validation

        /// <summary>
        /// Checks fields in order and stops at the first failure, showing one alert for it. Step 1
        /// needs a non-blank name, an email accepted by isEmail and a non-empty mobile number. Step
        /// 2 needs an objection type with a name and non-empty reasons. Any other step number
        /// passes.
        /// </summary>
        private async Task<bool> Validate(int step)
        {
            switch (step)
            {
                case 1:
                    if (string.IsNullOrWhiteSpace(Name))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            ApplicationResource.PleaseEnter,
                            ApplicationResource.Name,
                            ApplicationResource.OK);
                        return false;
                    }

                    if (!ValidationUtils.isEmail(Email))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            ApplicationResource.PleaseEnter,
                            ApplicationResource.Email,
                            ApplicationResource.OK);
                        return false;
                    }

                    if (string.IsNullOrEmpty(MobileNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            ApplicationResource.PleaseEnter,
                            ApplicationResource.MobileNumber,
                            ApplicationResource.OK);
                        return false;
                    }

                    break;

                case 2:

                    if (SelectedObjectionType == null || string.IsNullOrWhiteSpace(SelectedObjectionType.Name))
                    {
                        await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                            ApplicationResource.PleaseSelect,
                            ApplicationResource.ObjectionType,
                            ApplicationResource.OK);
                        return false;
                    }

                    if (string.IsNullOrEmpty(ObjectionReasons))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            ApplicationResource.PleaseEnter,
                            ApplicationResource.ObectionReason,
                            ApplicationResource.OK);
                        return false;
                    }

                    break;

                case 3:
                    break;
            }

            return true;
        }

        #endregion Validation

        #region Submit

        /// <summary>
        /// Swallows every exception, because an async void handler would otherwise let it escape
        /// with no caller to catch it.
        /// </summary>
        private async void SaveAsDraft(object obj)
        {
            try
            {
                await SaveDataAsDraft(obj);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Does nothing in view mode. "SaveAndPayLater" requires valid attachments and saves with
        /// pending-payment status. Anything else saves with the default draft status. A blank
        /// CRM_Id means creating a draft, and a present one means updating it.
        /// </summary>
        private async Task SaveDataAsDraft(object obj, bool silent = false)
        {
            try
            {
                if (IsViewMode)
                    return;

                if (obj != null && obj.ToString() == "SaveAndPayLater")
                {
                    if (!await ValidateAttachments())
                        return;
                    if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                    {
                        await SaveDraft(silent, (int)ServiceCatalogController.CRMApplicationStatus.PENDING_PAYMENT);
                    }
                    else
                    {
                        await UpdateDraft(silent, (int)ServiceCatalogController.CRMApplicationStatus.PENDING_PAYMENT);
                    }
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
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// On success, _serviceDraft is replaced with the server's draft, so later saves go to
        /// UpdateDraft. The snapshot is taken after CrmApplicationId is filled in, so it matches
        /// what PrepareSubmitModel later produces for unchanged fields. Failures show alerts only
        /// when not silent and leave the snapshot unchanged.
        /// </summary>
        private async Task SaveDraft(bool silent = true, int cRMApplicationStatus = (int)ServiceCatalogController.CRMApplicationStatus.DRAFT)
        {
            try
            {
                PrepareSubmitModel();
                var model = JsonConvert.SerializeObject(SubmitJsonModel);
                CallApi.Show();
                var savedDraft = await ServiceCatalogController.SaveDraft(_serviceId, model, cRMApplicationStatus);
                CallApi.Hide();
                if (savedDraft != null)
                {
                    _serviceDraft = savedDraft;
                    SubmitJsonModel.CrmApplicationId = _serviceDraft.CRM_Id;

                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success,
                            ApplicationResource.Success,
                            ApplicationResource.ApplicationSavedSuccessfully,
                            ApplicationResource.OK);
                    }

                    _lastSavedDraftJson = JsonConvert.SerializeObject(SubmitJsonModel);
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                        ApplicationResource.AlertError,
                        ApplicationResource.NoInternetConnection,
                        ApplicationResource.OK);
                }

            }
            catch (Exception e)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                        ApplicationResource.AlertError,
                        ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Builds a new model each time from the selected certificate, the reasons, the selected
        /// objection type and the draft's CRM id. ObjectionTypeId is set only when a type with a
        /// non-blank id is selected, and it is parsed back from the lookup's string id.
        /// </summary>
        private void PrepareSubmitModel()
        {
            SubmitJsonModel = new ReconsiderDecisionCertificateEquivalencySubmitModel()
            {
                ApplicationId = ReconsiderEquivalency.ApplicationId.ToString(),
                ObjectionReasons = ObjectionReasons
            };

            if (ReconsiderEquivalency != null)
            {
                SubmitJsonModel.CertificateNumber = ReconsiderEquivalency.CertificateNumber;
            }
            if (SelectedObjectionType != null && !string.IsNullOrWhiteSpace(SelectedObjectionType.id))
            {
                SubmitJsonModel.ObjectionTypeId = int.Parse(SelectedObjectionType.id);
            }

            // Null when there is no draft object. It is blank until a first save returns an id.
            SubmitJsonModel.CrmApplicationId = _serviceDraft?.CRM_Id;
        }

        /// <summary>
        /// Keeps the existing _serviceDraft. The response is used only as a non-null success check
        /// before the success alert and the snapshot update.
        /// </summary>
        private async Task UpdateDraft(bool silent = true, int cRMApplicationStatus = (int)ServiceCatalogController.CRMApplicationStatus.DRAFT)
        {
            try
            {
                PrepareSubmitModel();
                var model = JsonConvert.SerializeObject(SubmitJsonModel);
                CallApi.Show();
                var response = await ServiceCatalogController.UpdateDraft(_serviceDraft.CRM_Id, _serviceId, _serviceDraft.OrderNumber, model, cRMApplicationStatus);
                CallApi.Hide();
                if (response != null)
                {
                    SubmitJsonModel.CrmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success,
                            ApplicationResource.Success,
                            ApplicationResource.ApplicationSavedSuccessfully,
                            ApplicationResource.OK);
                    }

                    _lastSavedDraftJson = JsonConvert.SerializeObject(SubmitJsonModel);
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                            ApplicationResource.AlertError,
                                            ApplicationResource.NoInternetConnection,
                                               ApplicationResource.OK);
                }

            }
            catch (Exception e)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                        ApplicationResource.AlertError,
                        ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(e.Message);
            }
        }
        #endregion

        #region Attachment Api
        /// <summary>
        /// The failure flag is cleared at the start, so a successful retry removes an earlier
        /// failure. An empty configuration or document result is not treated as a failure and
        /// leaves AttachmentList as it was.
        /// </summary>
        private async Task GetAttachmentments()
        {
            try
            {
                CallApi.Show();
                try
                {
                    _attachmentsLoadFailed = false;
                    var configuration = await ServiceCatalogController.GetAttachmentsConfig(_serviceId, _serviceDraft.CRM_Id, null, true);
                    if (configuration != null && configuration.Any())
                    {
                        var data = await DocumentController.GetDocuments(_serviceDraft.CRM_Id, configuration, true);
                        if (data != null && data.Any())
                        {
                            AttachmentList = new ObservableCollection<DocumentUIModel>(data);
                        }
                    }
                }
                catch (Exception)
                {
                    _attachmentsLoadFailed = true;
                }
                finally
                {
                    // The indicator is hidden whether the fetch succeeded or threw.
                    CallApi.Hide();
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Draft Json

        /// <summary>
        /// Stores the raw draft JSON as the snapshot, so closing without edits is compared against
        /// what was loaded. The draft is matched to a listed certificate by CertificateNumber, so
        /// nothing is restored when no certificate matches.
        /// </summary>
        private async Task LoadDraft(string applicationDraftId)
        {
            var response = await ServiceCatalogController.GetDraft(applicationDraftId);
            if (string.IsNullOrEmpty(response.DraftJson))
            {
                return;
            }

            _lastSavedDraftJson = response.DraftJson;
            var draftedModel = JsonConvert.DeserializeObject<ReconsiderDecisionCertificateEquivalencySubmitModel>(response.DraftJson);
            if (draftedModel != null)
            {
                var objTypeToSelect = ReconsiderEquivalencies.FirstOrDefault(x => x.CertificateNumber == draftedModel.CertificateNumber);
                if (objTypeToSelect != null)
                {
                    // PrepareSubmitModel later takes this value from _serviceDraft.CRM_Id, which
                    // the constructor set from the same id.
                    SubmitJsonModel.CrmApplicationId = applicationDraftId;
                    ReconsiderEquivalency.ApplicationId = objTypeToSelect.ApplicationId;
                    ReconsiderEquivalency.Title = objTypeToSelect.Title;
                    ReconsiderEquivalency.CertificateNumber = objTypeToSelect.CertificateNumber;

                    // The objection type is matched by comparing the saved numeric id in string
                    // form with the lookup's string id.
                    SelectedObjectionType = ObjectionTypeList.FirstOrDefault(x => x.id == draftedModel.ObjectionTypeId.ToString());
                    ObjectionReasons = draftedModel.ObjectionReasons;
                }
            }
        }
        #endregion
    }
}
