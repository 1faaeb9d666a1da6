/*
 * Drives a three-page complaint form. The first page confirms or completes the user's profile
 * (nationality, emirate, gender), and the second collects a case subject, an optional service and
 * channel, and a description. Before the third page opens, attachment details are loaded. Each
 * time the view appears, lookups are fetched once, profile completeness is checked, and in EDIT or
 * VIEW mode the saved draft is restored once. Step-two validation saves the form as a draft, which
 * gives it a CRM id and order number that later calls depend on. The final submit sends the form
 * with the user's contact details, and every step page receives this same instance, so all pages
 * share its state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// The base class supplies SetProperty, NotifyPropertyChanged, Navigation, Title and
    /// ShowDialog, all used below.
    /// </summary>
    public class CCCComplainViewModel : newBaseViewModel
    {
        #region --- Commands ---

        public ICommand ContinueCommand { get; set; }
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand UploadFile { get; set; }
        public ICommand DeleteFile { get; private set; }
        public ICommand femaleCommand { get; set; }
        public ICommand DwonloadFile { get; set; }
        public ICommand SaveDraftCommand { get; set; }
        public ICommand ViewNextCommand { get; set; }

        /// <summary>
        /// Called once from the constructor. ContinueCommand and BackButton receive the string
        /// parameter the page binds, while SaveDraftCommand receives a bool.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);

            // Passing true saves without the success alert, and false shows the alert after the
            // server call returns.
            SaveDraftCommand = new Command<bool>(async (silent) => { await SaveDraft(silent); });
            // The page passes its own step name ("step1", "step2" or "step3"). ViewGoToNextStep
            // either pushes the next page or unwinds all three.
            ViewNextCommand = new Command<string>(async (currentStep) => { await ViewGoToNextStep(currentStep); });
        }

        #endregion

        #region --- Variables ---

        /// <summary>
        /// This is the service catalog id given to the constructor. It is sent on draft create and
        /// update and on the attachment config lookup.
        /// </summary>
        private string _serviceid;
        /// <summary>
        /// Holds NEW, EDIT or VIEW. It decides whether the draft is loaded, whether fields are
        /// editable, and whether closing asks for confirmation.
        /// </summary>
        private ServiceActionEnum _action;
        /// <summary>
        /// Guards LoadDraftData because OnViewAppearing runs on every appearance; without it,
        /// returning to the page would reapply the draft over current selections.
        /// </summary>
        private bool _draftLoaded;

        #endregion



        #region --- Properties ---

        /// <summary>
        /// Set by LoadLookups. A non-null value means the lookup call already succeeded, so later
        /// appearances skip it.
        /// </summary>
        public CCCLookupsJsonModel CCCLookups { get; set; }

        /// <summary>
        /// Empty for a new form until the first SaveDraft fills it from the server. Whether it is
        /// empty decides between creating and updating the draft.
        /// </summary>
        public string CRMApplicationId { get; set; }

        /// <summary>
        /// Arrives together with the CRM id, either from the first draft save or from a loaded
        /// draft. It is sent back on draft updates and on submission.
        /// </summary>
        public string OrderNumber { get; set; }

        private ObservableCollection<LookupsUiModel> caseRegardingList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel selectedCaseRegarding;
        /// <summary>
        /// A null value is ignored, so the previous choice stays.
        /// </summary>
        public LookupsUiModel SelectedCaseRegarding
        {
            get { return selectedCaseRegarding; }
            set
            {
                if (value == null)
                    return;
                SetProperty(ref selectedCaseRegarding, value);
                // The id sets which extra pickers show: "2" shows service only, "3" shows service
                // and channel, and any other id hides both. For example, picking "3" and then "1"
                // turns both flags on and then off; the old service and channel selections remain,
                // but SaveDraft then writes null for them.
                switch (value.id)
                {
                    case "2":
                        ShowService = true;
                        ShowServiceChannel = false;
                        break;
                    case "3":
                        ShowService = true;
                        ShowServiceChannel = true;
                        break;
                    default:
                        ShowService = false;
                        ShowServiceChannel = false;
                        break;
                }
            }
        }

        private ObservableCollection<LookupsUiModel> serviceList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel selectedService;
        /// <summary>
        /// A null value is ignored. The selection is kept even while ShowService is false, but
        /// draft saving and submission omit it then.
        /// </summary>
        public LookupsUiModel SelectedService
        {
            get { return selectedService; }
            set
            {
                if (value == null)
                    return;
                SetProperty(ref selectedService, value);
            }
        }

        private ObservableCollection<LookupsUiModel> serviceChannelList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel selectedServiceChannel;
        /// <summary>
        /// A null value is ignored. The channel is saved or submitted only while ShowServiceChannel
        /// is true.
        /// </summary>
        public LookupsUiModel SelectedServiceChannel
        {
            get { return selectedServiceChannel; }
            set
            {
                if (value == null)
                    return;
                SetProperty(ref selectedServiceChannel, value);
            }
        }

        private string details;
        /// <summary>
        /// Free-text description. Step2Validation rejects a null, empty or whitespace-only value.
        /// </summary>
        public string Details
        {
            get { return details; }
            set { SetProperty(ref details, value); }
        }

        private bool showService;
        /// <summary>
        /// Changed only by the SelectedCaseRegarding setter. It also gates whether the service id
        /// is saved and submitted.
        /// </summary>
        public bool ShowService
        {
            get => showService;
            set { SetProperty(ref showService, value); }
        }

        private bool showServiceChannel;
        /// <summary>
        /// Changed only by the SelectedCaseRegarding setter, and true only for case id "3". It
        /// gates whether the channel id is saved and submitted.
        /// </summary>
        public bool ShowServiceChannel
        {
            get => showServiceChannel;
            set { SetProperty(ref showServiceChannel, value); }
        }

        /// <summary>
        /// LoadDraftData matches draft ids against this list and the other two. For that reason
        /// OnViewAppearing awaits LoadLookups before restoring a draft.
        /// </summary>
        public ObservableCollection<LookupsUiModel> CaseRegardingList
        {
            get => caseRegardingList;
            set
            {
                SetProperty(ref caseRegardingList, value);
            }
        }

        public ObservableCollection<LookupsUiModel> ServiceList
        {
            get => serviceList;
            set
            {
                SetProperty(ref serviceList, value);
            }
        }

        public ObservableCollection<LookupsUiModel> ServiceChannelList
        {
            get => serviceChannelList;
            set
            {
                SetProperty(ref serviceChannelList, value);
            }
        }

        private CCCProfileJsonModel profileModel = new CCCProfileJsonModel();
        /// <summary>
        /// Carries the fields that UpdateProfile sends. CustomerID comes from CheckProfile, and the
        /// gender, nationality and emirate ids are copied in by the picker setters. Its
        /// IsCompletedProfile flag short-circuits both CheckProfile and Step1Validation.
        /// </summary>
        public CCCProfileJsonModel ProfileModel
        {
            get { return profileModel; }
            set { SetProperty(ref profileModel, value); }
        }

        ObservableCollection<DocumentUIModel> attachments;
        /// <summary>
        /// Stays null until the first fetch. It is filled only while null or empty, so attachment
        /// config is requested once per view model, after a CRM id exists.
        /// </summary>
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get { return attachments; }
            set
            {
                SetProperty(ref attachments, value);
            }
        }

        private bool _editFieldsEnabled = true;
        /// <summary>
        /// Starts true. The constructor turns it off in VIEW mode.
        /// </summary>
        public bool EditFieldsEnabled
        {
            get { return _editFieldsEnabled; }
            set { SetProperty(ref _editFieldsEnabled, value); }
        }


        private bool _completeProfile;
        /// <summary>
        /// A bindable mirror of ProfileModel.IsCompletedProfile. Wherever the profile is judged
        /// complete, the two are set to true together.
        /// </summary>
        public bool CompleteProfile
        {
            get => _completeProfile;
            set { SetProperty(ref _completeProfile, value); }
        }

        LookupsUiModel selectedEmirate;
        /// <summary>
        /// A null value is ignored. The change is raised by name rather than through SetProperty,
        /// and a non-null id is copied to ProfileModel.EmirateID for UpdateProfile.
        /// </summary>
        public LookupsUiModel SelectedEmirate
        {
            get => selectedEmirate;
            set
            {
                if (value == null) return;
                selectedEmirate = value;
                NotifyPropertyChanged("SelectedEmirate");

                if (selectedEmirate?.id != null)
                {
                    ProfileModel.EmirateID = selectedEmirate?.id;
                }
            }
        }

        private ObservableCollection<LookupsUiModel> emirateList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Replaced as a whole by LoadLookups, and only while it is still empty.
        /// </summary>
        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get => emirateList;
            set
            {
                emirateList = value;
                NotifyPropertyChanged("EmirateList");
            }
        }

        LookupsUiModel selectedNationality;
        /// <summary>
        /// Same pattern as the emirate picker. A non-null id goes into ProfileModel.NationalityID.
        /// </summary>
        public LookupsUiModel SelectedNationality
        {
            get => selectedNationality;
            set
            {
                if (value == null) return;
                selectedNationality = value;
                NotifyPropertyChanged("SelectedNationality");

                if (selectedNationality?.id != null)
                {
                    ProfileModel.NationalityID = selectedNationality?.id;
                }
            }
        }

        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get => nationalityList;
            set
            {
                nationalityList = value;
                NotifyPropertyChanged("NationalityList");
            }
        }

        LookupsUiModel selectedGender;
        /// <summary>
        /// Same pattern as the emirate picker. A non-null id goes into ProfileModel.GenderID.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get => selectedGender;
            set
            {
                if (value == null) return;
                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");

                if (selectedGender?.id != null)
                {
                    ProfileModel.GenderID = selectedGender?.id;
                }
            }
        }

        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get => genderList;
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");
            }
        }

        #endregion

        /// <summary>
        /// EDIT and VIEW mark the profile complete up front. CheckProfile then returns at once and
        /// Step1Validation goes straight to step two, and VIEW also disables editing. For those
        /// modes applicationId is the existing CRM id; for NEW it stays null until the first draft
        /// save.
        /// </summary>
        public CCCComplainViewModel(string title, string serviceId, string applicationId = null, ServiceActionEnum action = ServiceActionEnum.NEW)
        {
            Title = title;
            _serviceid = serviceId;
            CRMApplicationId = applicationId;
            _action = action;
            if (action == ServiceActionEnum.VIEW || action == ServiceActionEnum.EDIT)
            {
                CompleteProfile = ProfileModel.IsCompletedProfile = true;
                if (action == ServiceActionEnum.VIEW)
                {
                    EditFieldsEnabled = false;
                }
            }

            _draftLoaded = false;
            SetupCommands();
        }
        /// <summary>
        /// This is async void and runs on every appearance. The order matters: lookups must exist
        /// before the draft is restored, because the restore picks selections by id from those
        /// lists. CheckProfile may itself push step two when the server reports a complete profile.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            await LoadLookups();
            await CheckProfile();

            if (_action == ServiceActionEnum.EDIT || _action == ServiceActionEnum.VIEW)
            {
                if (!_draftLoaded)
                {
                    _draftLoaded = true;
                    await LoadDraftData(CRMApplicationId);
                }
            }
        }

        /// <summary>
        /// Fetches the attachment config for the service and application, then asks
        /// DocumentController for documents matching that config. A null or empty config returns an
        /// empty list and alerts that no documents are needed, except in VIEW mode. The loading
        /// overlay is hidden after the config call; if that call throws, the callers' catch blocks
        /// hide it.
        /// </summary>
        async Task<List<DocumentUIModel>> GetAttachmentDetails(string serviceId, string crmId)
        {
            CallApi.Show();
            var attachments = await ServiceCatalogController.GetAttachmentsConfig(serviceId, crmId);
            CallApi.Hide();
            if (attachments == null || !attachments.Any())
            {
                if (_action != ServiceActionEnum.VIEW)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                   ApplicationResource.NoDocsRequiredPlzSubmitApplication, ApplicationResource.OK);
                }

                return new List<DocumentUIModel>();
            }

            var docs = await DocumentController.GetDocuments(crmId, attachments);

            return new List<DocumentUIModel>(docs);

        }

        /// <summary>
        /// Reads the stored draft JSON and restores the form. Empty JSON returns silently, while
        /// JSON that deserializes to null shows a server error. The CRM id and order number are
        /// taken from the response, replacing the constructor's id. Exceptions are reported and
        /// logged but not shown.
        /// </summary>
        async Task LoadDraftData(string applicationId)
        {
            try
            {
                CallApi.Show();
                var data = await ServiceCatalogController.GetDraft(applicationId);
                CallApi.Hide();

                if (string.IsNullOrEmpty(data.DraftJson))
                    return;

                CCCComplainJsonModel draft = JsonConvert.DeserializeObject<CCCComplainJsonModel>(data.DraftJson);
                if (draft == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                    ApplicationResource.servererror, ApplicationResource.OK);

                    return;
                }

                CRMApplicationId = data.CRM_Id;
                OrderNumber = data.OrderNumber;

                // FirstOrDefault yields null for an id missing from the current lookups, and the
                // setters ignore null, so the earlier selection then stays. Setting the case
                // subject first also sets the show flags that SaveDraft and validation read.
                SelectedCaseRegarding = draft.CaseRegardingId != null
                                    ? CaseRegardingList.FirstOrDefault(x => x.id == draft.CaseRegardingId)
                                    : null;
                SelectedService = draft.servicetId != null
                                    ? ServiceList.FirstOrDefault(x => x.id == draft.servicetId)
                                    : null;
                SelectedServiceChannel = draft.channelId != null
                                    ? ServiceChannelList.FirstOrDefault(x => x.id == draft.channelId)
                                    : null;
                Details = draft.details;

                // Skipped when attachments are already loaded, so restoring a draft never
                // refetches them.
                if (AttachmentList == null || AttachmentList.Count == 0)
                {
                    var attachments = await GetAttachmentDetails(_serviceid, CRMApplicationId);
                    AttachmentList = new ObservableCollection<DocumentUIModel>(attachments);
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Serializes the current form, leaving service and channel null while their pickers are
        /// hidden. With no CRM id it creates a draft and stores the returned CRM id and order
        /// number; otherwise it updates the existing draft.
        /// </summary>
        private async Task SaveDraft(bool silent = true)
        {
            try
            {
                CCCComplainJsonModel formData = new CCCComplainJsonModel
                {
                    CaseRegardingId = selectedCaseRegarding?.id,
                    servicetId = showService ? selectedService?.id : null,
                    channelId = showServiceChannel ? selectedServiceChannel?.id : null,
                    details = details
                };

                var jsonFormData = JsonConvert.SerializeObject(formData);
                CallApi.Show();

                ServiceDraftResponse data;
                // first time save draft
                if (string.IsNullOrEmpty(CRMApplicationId))
                {
                    data = await ServiceCatalogController.SaveDraft(this._serviceid, jsonFormData, 1);
                    this.CRMApplicationId = data.CRM_Id;
                    OrderNumber = data.OrderNumber;
                }
                else
                {
                    data = await ServiceCatalogController.UpdateDraft(this.CRMApplicationId, this._serviceid, OrderNumber, jsonFormData, 1);
                }

                CallApi.Hide();

                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage,
                        ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                Console.WriteLine(ex.Message);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// View Navigation based on step passed as parameter; 
        /// </summary>
        /// <param name="currentStep"></param>
        /// <returns></returns>
        async Task ViewGoToNextStep(string currentStep)
        {
            // Step names other than the three cases fall through the switch and do nothing.
            if (currentStep == null)
                return;
            switch (currentStep)
            {
                case "step1":
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCComplainStep2(this));
                    break;
                case "step2":
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCComplainStep3(this));
                    break;
                case "step3":
                    try
                    {
                        // The three pops are queued to the main thread and run one after another
                        // without animation. They remove the step three, two and one pages,
                        // returning to whatever lies beneath the first page.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.Current.MainPage.Navigation.PopModalAsync(false);//Step3 screen
                            await App.Current.MainPage.Navigation.PopModalAsync(false);//Step2 screen
                            await App.Current.MainPage.Navigation.PopModalAsync(false);//Step1 screen
                        });
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                        Console.WriteLine(ex);
                    }
                    break;
            }
        }

        /// <summary>
        /// The command parameter picks the action: "GoToStepTwo" runs step-one validation,
        /// "GoToStepThree" runs step-two validation, and any other value submits. The validation
        /// methods are async void, so this method does not wait for them, and their own catch
        /// blocks handle their errors.
        /// </summary>
        async void NavigateToSteps(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    Step1Validation();
                }
                else if (step.Equals("GoToStepThree"))
                {
                    Step2Validation();
                }
                else
                {
                    // Sending data
                    CCCComplainJsonModel jsonModel = new CCCComplainJsonModel
                    {
                        CRMApplicationId = CRMApplicationId,
                        OrderNumber = OrderNumber,
                        mobileNumber = Settings.UserProfile.MobileNumber,
                        email = Settings.UserProfile.Email,
                        CaseRegardingId = selectedCaseRegarding.id,
                        servicetId = showService ? selectedService.id : null,
                        channelId = showServiceChannel ? selectedServiceChannel.id : null,
                        details = details
                    };
                    // Submission uses the cached user profile's mobile number and email plus the
                    // current selections. It relies on step-two validation having set a case
                    // subject and, where those pickers are shown, a service and a channel.
                    CallApi.Show();

                    var receivedTransaction = await CCCServicesController.AddComplaint(jsonModel);
                    CallApi.Hide();
                    // Only a non-null response with status 200 opens the feedback screen, passing
                    // the returned application id and the CRM id. Any other response leaves the
                    // user on the page without a message.
                    if (receivedTransaction != null && receivedTransaction.status == 200)
                    {
                        await App.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(
                            "7474",
                            receivedTransaction.applicationId,
                            false,
                            false,
                            CRMApplicationId,
                            3));
                    }
                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception e)
            {
                // Other failures hide the overlay and show a server-error alert with a try-again
                // button.
                CallApi.Hide();
                Console.WriteLine(e.Message);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.AlertError, ApplicationResource.servererror,
                    ApplicationResource.TryAgain);
            }

        }

        /// <summary>
        /// Check validation once user tap on Continue Button on Step1 of the App.
        /// </summary>
        async void Step1Validation()
        {
            try
            {
                // A profile already marked complete, from EDIT/VIEW mode or a server check, moves
                // straight to step two.
                if (ProfileModel.IsCompletedProfile)
                {
                    await Navigation.PushModalAsync(new CCCComplainStep2(this));
                    return;
                }

                // Each picker must hold a non-null item whose id is not "0". The checks run in the
                // order nationality, emirate, gender, and the first failure alerts and stops.
                if (SelectedNationality == null || SelectedNationality.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.PleaseEnter + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                    return;
                }

                if (SelectedEmirate == null || SelectedEmirate.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.PleaseEnter + " " + ApplicationResource.Emirate, ApplicationResource.OK);
                    return;
                }

                if (SelectedGender == null || SelectedGender.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.PleaseEnter + " " + ApplicationResource.Gender, ApplicationResource.OK);
                    return;
                }

                // Sends the three ids with the customer id that CheckProfile stored. On success
                // the profile is marked complete, so continuing again later skips this update. On
                // false, a server-error dialog appears and the user stays on step one.
                var profile = await UpdateProfile();

                if (profile)
                {
                    CompleteProfile = ProfileModel.IsCompletedProfile = true;
                    await Navigation.PushModalAsync(new CCCComplainStep2(this));

                    return;
                }

                ShowDialog(ApplicationResource.servererror, true);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.AlertError, ApplicationResource.servererror,
                    ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// Check validation once user tap on Continue Button on Step2 of the App.
        /// </summary>
        async void Step2Validation()
        {
            try
            {
                // Validates in order: a case subject that is set and not "0"; for id "2", a
                // service; for id "3", a service and a channel; then a non-blank description.
                // These rules mirror the visibility rules in SelectedCaseRegarding. For example,
                // subject "3" with a service but no channel stops at the channel alert.
                if (SelectedCaseRegarding == null || SelectedCaseRegarding.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.PleaseEnter + " " + ApplicationResource.CaseRegardingID, ApplicationResource.OK);
                    return;
                }

                if (SelectedCaseRegarding?.id == "2")
                {
                    if (SelectedService == null || SelectedService.id == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                            ApplicationResource.PleaseEnter + " " + ApplicationResource.services, ApplicationResource.OK);
                        return;
                    }
                }

                if (SelectedCaseRegarding?.id == "3")
                {
                    if (SelectedService == null || SelectedService.id == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                            ApplicationResource.PleaseEnter + " " + ApplicationResource.services, ApplicationResource.OK);
                        return;
                    }

                    if (SelectedServiceChannel == null || SelectedServiceChannel.id == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                            ApplicationResource.PleaseEnter + " " + ApplicationResource.ServiceChannel, ApplicationResource.OK);
                        return;
                    }

                }

                if (string.IsNullOrEmpty(Details) || string.IsNullOrWhiteSpace(Details))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.PleaseEnter + " " + ApplicationResource.Description, ApplicationResource.OK);
                    return;
                }
                // Saves silently before moving on, so step three has a CRM id to fetch attachments
                // for. If no id came back, for instance after a connection error on a first save,
                // the method stops here.
                await SaveDraft();

                if (string.IsNullOrEmpty(CRMApplicationId))
                    return;

                // Attachment config is fetched once. Later passes through step two reuse the
                // loaded list even if the case subject changed.
                if (AttachmentList == null || AttachmentList.Count == 0)
                {
                    var attachments = await GetAttachmentDetails(_serviceid, CRMApplicationId);
                    AttachmentList = new ObservableCollection<DocumentUIModel>(attachments);
                }

                // Go to Step 3
                await Navigation.PushModalAsync(new CCCComplainStep3(this));
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.AlertError, ApplicationResource.servererror,
                    ApplicationResource.TryAgain);
            }
        }

        /// <summary>
        /// Load Lookups of using C#
        /// </summary>
        /// <returns></returns>
        async Task LoadLookups()
        {
            // The lookup call runs only while CCCLookups is null, so repeat appearances reuse it.
            // If the fetch itself throws, CCCLookups stays null and the next appearance tries
            // again.
            if (CCCLookups == null)
            {
                try
                {
                    CallApi.Show();
                    CCCLookups = await CCCServicesController.GetCCCLookups();

                    // Case subjects and service channels are sorted by their ids parsed as
                    // integers, so "10" follows "9"; services keep server order. A non-numeric id
                    // makes int.Parse throw, which lands in the catch and leaves the remaining
                    // lists unbuilt.
                    if (CCCLookups?.RelatedTo?.Count != 0 && CaseRegardingList.Count == 0)
                    {
                        var sortedCaseRegarding = CCCLookups.RelatedTo.OrderBy(r => int.Parse(r.id)).ToList();
                        CaseRegardingList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(sortedCaseRegarding));
                    }

                    if (CCCLookups?.Services?.Count != 0 && ServiceList.Count == 0)
                    {
                        ServiceList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Services));
                    }

                    if (CCCLookups?.ServiceChannels?.Count != 0 && ServiceChannelList.Count == 0)
                    {
                        var sortedServiceChannel = CCCLookups.ServiceChannels.OrderBy(c => int.Parse(c.id)).ToList();
                        ServiceChannelList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(sortedServiceChannel));
                    }

                    // Each list is built only while it is still empty, so lists already on screen
                    // are never replaced.
                    if (NationalityList.Count == 0)
                    {
                        NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Nationalities));
                    }

                    if (EmirateList.Count == 0)
                    {
                        EmirateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Emirates));
                    }


                    if (GenderList.Count == 0)
                    {
                        GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Genders));
                    }
                }
                catch (Exception ex)
                {
                    // Failures go to crash reporting. The finally block hides the overlay whether
                    // or not the fetch succeeded.
                    Crashes.TrackError(ex, null);
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    CallApi.Hide();
                }
            }
        }

        /// <summary>
        /// In VIEW mode this closes straight to the root modal. Otherwise it asks for confirmation
        /// and closes only on Yes. The work is queued to the main thread, so the method returns
        /// before the dialog is answered.
        /// </summary>
        void CloseServiceMethod(object obj)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_action == ServiceActionEnum.VIEW)
                    {
                        App.PopToRootModal();
                        return;
                    }


                    var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                        ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (result)
                        App.PopToRootModal();
                });
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Back Button who save page back to the page we been before the current page.
        /// </summary>
        /// <param name="step"></param>
        async void GoToPreviousPage(object step)
        {
            // Only the "FirstStep" parameter asks for confirmation before popping; any other value
            // pops the current modal at once. Any failure shows a server-error dialog.
            try
            {
                if (step.Equals("FirstStep"))
                {
                    var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                        ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (result)
                        await Navigation.PopModalAsync();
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

        private async Task CheckProfile()
        {
            try
            {
                // Returns at once in EDIT and VIEW, because the constructor marks those profiles
                // complete. The server check therefore runs only for a NEW form whose profile is
                // not yet known to be complete.
                if (ProfileModel.IsCompletedProfile)
                    return;

                var profile = Settings.UserProfile;
                CallApi.Show();
                // Queries the server with the cached name, mobile number and Emirates ID number.
                var cccProfile =
                    await CCCServicesController.CheckProfileIsComplete(profile.FullName, profile.MobileNumber,
                        profile.EmiratesIdNumber);
                CallApi.Hide();
                // A customer id with the complete flag marks the profile complete and jumps to
                // step two immediately. An incomplete profile stores the customer id for
                // UpdateProfile, and a missing customer id shows a server error.
                if (cccProfile != null && !string.IsNullOrEmpty(cccProfile.customerID))
                {
                    if (cccProfile.isCompletedProfile)
                    {
                        CompleteProfile = ProfileModel.IsCompletedProfile = true;
                        await Navigation.PushModalAsync(new CCCComplainStep2(this));
                        return;
                    }
                    else
                    {
                        ProfileModel.CustomerID = cccProfile.customerID;
                        ProfileModel.IsCompletedProfile = false;
                    }
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.servererror, ApplicationResource.OK);

                }
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                   ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Returns the controller's result, or false after reporting any exception. Step1Validation
        /// treats false as a server error.
        /// </summary>
        async Task<bool> UpdateProfile()
        {
            try
            {
                var email = Settings.email;

                return await CCCServicesController.UpdateCCCProfile(ProfileModel.CustomerID, ProfileModel.GenderID,
                    ProfileModel.NationalityID, ProfileModel.EmirateID);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }

            return false;
        }
    }
}
