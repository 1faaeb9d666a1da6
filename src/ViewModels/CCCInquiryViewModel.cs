/*
 * Drives a three-step inquiry flow. Step one completes the user's profile (nationality, emirate
 * and gender), step two captures the inquiry details, and step three shows the attachments and
 * submits. Each time the view appears, the lookups are loaded once and cached, the profile is
 * checked, and for EDIT or VIEW a stored draft is loaded once. The step pages are built with this
 * same instance, so selections made on one page are still there on the next. The first draft save
 * creates a server application and keeps its CRM id and order number; later saves and the final
 * submission reuse them.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using JaldeZo.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Command = Xamarin.Forms.Command;
using JaldeZo.API.Controllers;
using Microsoft.AppCenter.Crashes;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Holds the state for all three steps. Every step page is built with this instance, so this
    /// object is the single place where the inquiry data lives while the flow is open.
    /// </summary>
    public class CCCInquiryViewModel : newBaseViewModel
    {
        
        #region variables & Properties
        /// <summary>
        /// Service catalog id given to the constructor. It is passed to draft creation, draft
        /// updates and attachment configuration lookups.
        /// </summary>
        private string _serviceid;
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
        /// Cached lookup response. Once it is non-null, LoadLookups returns at once, so the lookups
        /// are fetched only once for each instance even though OnViewAppearing can run many times.
        /// </summary>
        public CCCLookupsJsonModel CCCLookups { get; set; }
        /// <summary>
        /// Empty until the constructor supplies it, the first SaveDraft creates it, or
        /// LoadDraftData replaces it. SaveDraft uses its emptiness to choose between creating and
        /// updating a draft.
        /// </summary>
        public string CRMApplicationId { get; set; }
        /// <summary>
        /// Paired with CRMApplicationId. It is sent with draft updates and with the final
        /// submission.
        /// </summary>
        public string OrderNumber { get; set; }

        private ObservableCollection<LookupsUiModel> caseRegardingList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Null assignments are ignored, so the previous choice stays. The id also sets which
        /// follow-up pickers are visible: "2" shows only the service picker, "3" shows the service
        /// and channel pickers, and any other id hides both. Those visibility flags also decide
        /// whether the service and channel ids are saved or submitted.
        /// </summary>
        public LookupsUiModel SelectedCaseRegarding
        {
            get
            {
                return selectedCaseRegarding;
            }
            set
            {
                if (value == null) return;
                SetProperty(ref selectedCaseRegarding, value);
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
        /// <summary>
        /// Null is ignored. This id is persisted or submitted only while ShowService is true.
        /// </summary>
        public LookupsUiModel SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                if (value == null) return;
                SetProperty(ref selectedService, value);
            }
        }

        private ObservableCollection<LookupsUiModel> serviceChannelList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Null is ignored. This id is persisted or submitted only while ShowServiceChannel is
        /// true, which happens only for case-regarding id "3".
        /// </summary>
        public LookupsUiModel SelectedServiceChannel
        {
            get
            {
                return selectedServiceChannel;
            }
            set
            {
                if (value == null) return;
                SetProperty(ref selectedServiceChannel, value);
            }
        }
        /// <summary>
        /// Free-text description. Step2Validation rejects it when it is null, empty or whitespace.
        /// </summary>
        public string Details
        {
            get { return details; }
            set { SetProperty(ref details, value); }
        }
        public bool ShowService
        {
            get { return showService; }
            set { SetProperty(ref showService, value); }
        }
        public bool ShowServiceChannel
        {
            get { return showServiceChannel; }
            set { SetProperty(ref showServiceChannel, value); }
        }
        public ObservableCollection<LookupsUiModel> CaseRegardingList
        {
            get { return caseRegardingList; }
            set { SetProperty(ref caseRegardingList, value); }
        }
        public ObservableCollection<LookupsUiModel> ServiceList
        {
            get { return serviceList; }
            set { SetProperty(ref serviceList, value); }
        }
        public ObservableCollection<LookupsUiModel> ServiceChannelList
        {
            get { return serviceChannelList; }
            set { SetProperty(ref serviceChannelList, value); }
        }
        public CCCProfileJsonModel ProfileModel
        {
            get { return profileModel; }
            set { SetProperty(ref profileModel, value); }
        }
        /// <summary>
        /// Stays null until LoadDraftData or Step2Validation fetches it. Both fetch only when it is
        /// null or empty, so documents already loaded are not replaced on later passes.
        /// </summary>
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get { return attachments; }
            set { SetProperty(ref attachments, value); }
        }
        private ObservableCollection<LookupsUiModel> emirateList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Set to false only in the constructor for VIEW mode, so bound inputs can be made
        /// read-only.
        /// </summary>
        public bool EditFieldsEnabled
        {
            get => _editFieldsEnabled;
            set => SetProperty(ref _editFieldsEnabled, value);
        }

        /// <summary>
        /// Bindable copy of ProfileModel.IsCompletedProfile. Each place that marks the profile
        /// complete sets both values together.
        /// </summary>
        public bool CompleteProfile
        {
            get { return _completeProfile; }
            set { SetProperty(ref _completeProfile, value); }
        }

        /// <summary>
        /// Besides raising a change notification, the setter copies the id into
        /// ProfileModel.EmirateID, which UpdateProfile later sends. Null is ignored so the last
        /// valid choice is kept.
        /// </summary>
        public LookupsUiModel SelectedEmirate
        {
            get => selectedEmirate;
            set
            {
                if (value == null)
                    return;

                selectedEmirate = value;
                NotifyPropertyChanged("SelectedEmirate");
                if (selectedEmirate?.id != null)
                {
                    ProfileModel.EmirateID = selectedEmirate?.id;
                }
            }
        }
        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get => emirateList;
            set
            {
                emirateList = value;
                NotifyPropertyChanged("EmirateList");
            }
        }
        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();

        /// <summary>
        /// Copies the chosen id into ProfileModel.NationalityID for UpdateProfile. Null is ignored.
        /// </summary>
        public LookupsUiModel SelectedNationality
        {
            get => selectedNationality;
            set
            {
                if (value == null)
                    return;

                selectedNationality = value;
                NotifyPropertyChanged("SelectedNationality");
                if (selectedNationality?.id != null)
                {
                    ProfileModel.NationalityID = selectedNationality?.id;

                }

            }
        }
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get => nationalityList;
            set
            {
                nationalityList = value;
                NotifyPropertyChanged("NationalityList");
            }
        }
        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Copies the chosen id into ProfileModel.GenderID for UpdateProfile. Null is ignored.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get => selectedGender;
            set
            {
                if (value == null)
                    return;

                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
                if (selectedGender?.id != null)
                {
                    ProfileModel.GenderID = selectedGender?.id;
                }
            }
        }
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get => genderList;
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");
            }
        }
        /// <summary>
        /// Created up front so the constructor and the selection setters can write into it before
        /// any server data exists.
        /// </summary>
        private CCCProfileJsonModel profileModel = new CCCProfileJsonModel();
        private bool _editFieldsEnabled = true;
        /// <summary>
        /// Guards LoadDraftData. OnViewAppearing runs again each time the view reappears, for
        /// example after a modal closes. Reloading the draft then would overwrite the user's edits
        /// with the stored values.
        /// </summary>
        private bool _draftLoaded = false;
        private LookupsUiModel selectedCaseRegarding;
        private LookupsUiModel selectedService;
        private LookupsUiModel selectedServiceChannel;
        private string details;
        private bool showService;
        private bool showServiceChannel;
        private ObservableCollection<DocumentUIModel> attachments;
        /// <summary>
        /// Fixed in the constructor. It chooses draft loading, read-only mode, and whether closing
        /// asks for confirmation.
        /// </summary>
        private ServiceActionEnum _action;
        private bool _completeProfile = false;
        private LookupsUiModel selectedEmirate;
        private LookupsUiModel selectedNationality;
        private LookupsUiModel selectedGender;
        #endregion
        /// <summary>
        /// For VIEW and EDIT the profile is treated as already complete, so CheckProfile and
        /// Step1Validation skip their profile work. VIEW also disables editing. The commands are
        /// created here so they exist before the view binds to them.
        /// </summary>
        public CCCInquiryViewModel(string title, string serviceId, string applicationId = null, ServiceActionEnum action = ServiceActionEnum.NEW)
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
        /// The order matters. The lookups must be loaded before the draft, because LoadDraftData
        /// resolves the stored ids by searching the lookup lists. If the lists were empty, those
        /// searches would find nothing and the selections would stay unset.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            await LoadLookups();
            await CheckProfile();
            if (_action == ServiceActionEnum.EDIT || _action == ServiceActionEnum.VIEW)
            {
                // The flag is set before the await so that an appearance happening during the load
                // does not start a second load.
                if (!_draftLoaded)
                {
                    _draftLoaded = true;
                    await LoadDraftData(CRMApplicationId);
                }
            }
            
        }



        /// <summary>
        /// ContinueCommand and BackButton receive a string step name from the view.
        /// SaveDraftCommand receives a bool that says whether to suppress the success alert.
        /// ViewNextCommand receives the current step name for read-only navigation.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            SaveDraftCommand = new Xamarin.Forms.Command<bool>(async (silent) =>
            {
                await SaveDraft(silent);
            });
            ViewNextCommand = new Xamarin.Forms.Command<string>(async (currentStep) =>
            {
                await ViewGoToNextStep(currentStep);
            });
        }

        /// <summary>
        /// Reads the attachment configuration for the service and application, then resolves the
        /// matching documents for that CRM id. If there is no configuration, it returns an empty
        /// list. Outside VIEW mode it also tells the user that no documents are needed.
        /// </summary>
        private async Task<List<DocumentUIModel>> GetAttachmentDetails(string serviceId, string crmId)
        {
            CallApi.Show();
            var atts = await ServiceCatalogController.GetAttachmentsConfig(serviceId, crmId, null, true);
            CallApi.Hide();
            if (atts == null || !atts.Any())
            {
                if (_action != ServiceActionEnum.VIEW)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                        ApplicationResource.NoDocsRequiredPlzSubmitApplication, ApplicationResource.OK);
                }

                return new List<DocumentUIModel>();
            }

            var docs = await DocumentController.GetDocuments(crmId, atts, true);

            return new List<DocumentUIModel>(docs);
        }

        /// <summary>
        /// Fetches the stored draft and deserializes its JSON into the form model. An empty draft
        /// string returns with nothing changed. A draft that deserializes to null shows a
        /// server-error alert. Any exception hides the spinner and is reported instead of being
        /// thrown.
        /// </summary>
        private async Task LoadDraftData(string applicationId)
        {
            try
            {
                CallApi.Show();
                var draftRes = await ServiceCatalogController.GetDraft(applicationId);
                CallApi.Hide();
                if(string.IsNullOrEmpty(draftRes.DraftJson))
                {
                    return;
                }

                var draft = JsonConvert.DeserializeObject <CCCInquiryJsonModel>(draftRes.DraftJson);
                if (draft == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle,
                        ApplicationResource.servererror, ApplicationResource.OK);
                    return;
                   
                }

                // The server's ids replace the ones passed to the constructor, so later updates
                // and the submission target this draft.
                CRMApplicationId = draftRes.CRM_Id;
                OrderNumber = draftRes.OrderNumber;
                // A stored id that matches no lookup item gives null. The setter ignores null, so
                // the current selection stays, and the visibility flags come from the matched
                // case-regarding item.
                SelectedCaseRegarding = draft.inquiryTypeId != null
                    ? CaseRegardingList.FirstOrDefault(x => x.id == draft.inquiryTypeId)
                    : null;
                SelectedService = draft.servicetId != null
                    ? ServiceList.FirstOrDefault(x => x.id == draft.servicetId)
                    : null;
                SelectedServiceChannel = draft.channelId != null
                    ? ServiceChannelList.FirstOrDefault(x => x.id == draft.channelId)
                    : null;
                Details = draft.details;

                
                // Attachments are loaded only after CRMApplicationId is known, because the
                // document lookup is keyed by it.
                if (AttachmentList == null || AttachmentList.Count == 0)
                {
                    var docsRes = await GetAttachmentDetails(_serviceid, CRMApplicationId);
                    AttachmentList = new ObservableCollection<DocumentUIModel>(docsRes);
                }

            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
            }
        }

        #region save / send to ccc
        /// <summary>
        /// Serializes a snapshot of step two into JSON. The service and channel ids are included
        /// only while their pickers are visible; for example, with case-regarding "2" the channel
        /// id is stored as null even if a channel was chosen earlier. With no CRM id yet, a new
        /// draft is created and its ids are kept; otherwise the existing draft is updated. Errors
        /// are shown as alerts and not thrown.
        /// </summary>
        private async Task SaveDraft(bool silent = true)
        {
            try
            {
                var formData = new CCCInquiryJsonModel()
                {
                    inquiryTypeId = selectedCaseRegarding?.id,
                    servicetId = showService ? selectedService?.id : null,
                    channelId = showServiceChannel ? selectedServiceChannel?.id : null,
                    details = this.Details

                };
                var formDataString = JsonConvert.SerializeObject(formData);
                CallApi.Show();
                ServiceDraftResponse res;
                if (string.IsNullOrEmpty(CRMApplicationId))
                {
                    res = await ServiceCatalogController.SaveDraft(_serviceid, formDataString);
                    // If the create call returns null, CRMApplicationId stays null.
                    // Step2Validation checks for this and stops before step three.
                    CRMApplicationId = res?.CRM_Id;
                    OrderNumber = res?.OrderNumber;
                    
                }
                else
                {
                    res = await ServiceCatalogController.UpdateDraft(CRMApplicationId, _serviceid,
                        OrderNumber, formDataString);    
                }
                
                CallApi.Hide();
                // Silent is true by default, so the call from Step2Validation saves without a
                // success popup. Only callers passing false show it.
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage,
                        ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
                }
            }

            catch (JaldeZo.Helpers.ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.servererror, ApplicationResource.TryAgain);
            }

        }


        /// <summary>
        /// Navigation path for read-only viewing, which skips all validation and saving. "step1"
        /// opens step two, "step2" opens step three, and "step3" closes three modal pages. A null
        /// or unrecognised step does nothing.
        /// </summary>
        private async Task ViewGoToNextStep(string currentStep)
        {
            if (currentStep == null) return;
            switch (currentStep)
            {
                case "step1":
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCInquiryStep2(this));
                    break;
                case "step2":
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCInquiryStep3(this));
                    break;
                case "step3":
                    try
                    {
                        // The three pops run on the UI thread without animation, closing the
                        // stacked modal pages one after another.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await App.Current.MainPage.Navigation.PopModalAsync(false);
                            await App.Current.MainPage.Navigation.PopModalAsync(false);
                            await App.Current.MainPage.Navigation.PopModalAsync(false);
                        });
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                        Console.WriteLine(ex);
                    }
                   
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// "GoToStepTwo" runs the profile validation and "GoToStepThree" runs the inquiry
        /// validation. Any other parameter submits the inquiry. The validation methods are async
        /// void and handle their own errors, so this method does not wait for them.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    Step1Validation();
                } else if (step.Equals("GoToStepThree"))
                {
                    Step2Validation();
                }
                else
                {
                    // Reads selectedCaseRegarding.id directly. This depends on step two having
                    // required a case-regarding choice before this submit path can be reached. The
                    // mobile number and email come from the stored user profile.
                    var inquiry = new CCCInquiryJsonModel()
                    {
                        CRMApplicationId = CRMApplicationId,
                        OrderNumber = OrderNumber,
                        mobileNumber = Settings.UserProfile.MobileNumber,
                        Email = Settings.UserProfile.Email,
                        inquiryTypeId = selectedCaseRegarding.id,
                        servicetId = showService ? selectedService.id : null,
                        channelId = showServiceChannel ? selectedServiceChannel.id : null,
                        details = this.Details
                    };
                    CallApi.Show();
                    var response = await CCCServicesController.AddInquiry(inquiry);
                    CallApi.Hide();
                    // Only a non-null response with status 200 moves on to the happiness meter
                    // page. Any other response leaves the user on the current page with no
                    // message.
                    if (response != null && response.status == 200)
                    {
                        await App.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(7472.ToString(),
                            response.applicationId, false, false, CRMApplicationId, 3));
                    }
                }

            }
            catch (JaldeZo.Helpers.ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
        }
        /// <summary>
        /// If the profile is already complete, it goes straight to step two. Otherwise it requires
        /// nationality, emirate and gender in that order, treating id "0" as not selected, and
        /// stops at the first one missing. A successful profile update marks the profile complete
        /// and opens step two; a failed one shows a server-error dialog.
        /// </summary>
        private async void Step1Validation()
        {
            try
            {
                if (ProfileModel.IsCompletedProfile)
                {
                    await Navigation.PushModalAsync(new CCCInquiryStep2(this));
                    return;
                }
                if (SelectedNationality == null || SelectedNationality.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                      ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                    return;
                }
                if (SelectedEmirate == null || SelectedEmirate.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                      ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.Emirate, ApplicationResource.OK);
                    return;
                }
                if (SelectedGender == null || SelectedGender.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                      ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.Gender, ApplicationResource.OK);
                    return;
                }
                // UpdateProfile sends the ids that the selection setters copied into ProfileModel,
                // along with the CustomerID stored by CheckProfile.
                var profile = await UpdateProfile();
                if (profile)
                {
                    CompleteProfile = ProfileModel.IsCompletedProfile = true;
                    await Navigation.PushModalAsync(new CCCInquiryStep2(this));
                }
                else
                {
                    ShowDialog(ApplicationResource.servererror);
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                ShowDialog(ApplicationResource.servererror);
            }
          
        }
        /// <summary>
        /// Requires a case-regarding choice. Id "2" also requires a service, and id "3" requires a
        /// service and a channel. Details must contain non-whitespace text. For example, case "3"
        /// with a service chosen and channel id "0" stops at the service-channel alert. After these
        /// checks pass, it saves the draft silently, makes sure attachments are loaded, and opens
        /// step three.
        /// </summary>
        private async void Step2Validation()
        {

            try
            {
                if (SelectedCaseRegarding == null || SelectedCaseRegarding.id == "0")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                      ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " +ApplicationResource.CaseRegardingID, ApplicationResource.OK);
                    return;
                }
                if (SelectedCaseRegarding?.id == "2")
                {
                    if (SelectedService == null || SelectedService.id == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                          ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.services, ApplicationResource.OK);
                        return;
                    }
                }
                if (SelectedCaseRegarding?.id == "3")
                {
                    if (SelectedService == null || SelectedService.id == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                          ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.services, ApplicationResource.OK);
                        return;
                    }

                    if (SelectedServiceChannel == null || SelectedServiceChannel.id == "0")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                          ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.ServiceChannel, ApplicationResource.OK);
                        return;
                    }
                }
                if (String.IsNullOrEmpty(Details) || String.IsNullOrWhiteSpace(Details))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                      ApplicationResource.AlertInfo, ApplicationResource.PleaseEnter + " " + ApplicationResource.Description, ApplicationResource.OK);
                    return;
                }

                // SaveDraft handles its own errors. A failed first save therefore shows up only as
                // a still-empty CRMApplicationId, which the next check catches.
                await SaveDraft();
                if (string.IsNullOrEmpty(CRMApplicationId))
                {
                    return;
                }
               
                if(AttachmentList == null || AttachmentList.Count == 0)
                {
                    var docs = await GetAttachmentDetails(_serviceid, CRMApplicationId);
                    AttachmentList = new ObservableCollection<DocumentUIModel>(docs);
                }
                await Navigation.PushModalAsync(new CCCInquiryStep3(this));
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                ShowDialog(ApplicationResource.servererror);
            }
        }
        #endregion

        #region action methods

        /// <summary>
        /// In VIEW mode the whole modal stack closes at once. Otherwise the user must confirm
        /// leaving with a yes/no alert. The work is queued on the UI thread.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_action == ServiceActionEnum.VIEW)
                    {
                        App.PopToRootModal();
                    }
                    else
                    {
                        var dd = await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                            ApplicationResource.AlertError, ApplicationResource.exitmessage,
                            ApplicationResource.Yes, ApplicationResource.No);
                        if (dd) App.PopToRootModal();
                    }
                });
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
            }
        }


        /// <summary>
        /// From "FirstStep", leaving closes the flow, so the user must confirm. From any other
        /// step, going back only closes the current modal page.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    var dd = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (dd) await Navigation.PopModalAsync();
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);

            }
        }
        #endregion

        /// <summary>
        /// Returns at once if the lookups are cached. Each list is filled only while it is empty,
        /// so lists already bound are not replaced. Case-regarding and channel items are sorted by
        /// their numeric id; for example, ids "10", "2", "3" become 2, 3, 10 instead of the string
        /// order "10", "2", "3". A non-numeric id makes int.Parse throw, which is tracked here. The
        /// spinner is hidden in the finally block whatever happens.
        /// </summary>
        async Task LoadLookups()
        {
            try
            {
                if(CCCLookups != null) return;
                CallApi.Show();
                CCCLookups = await CCCServicesController.GetCCCLookups();
                if (CCCLookups != null && (CCCLookups.RelatedTo?.Count != 0 || CCCLookups.RelatedTo?.Count != 0) &&
                    CaseRegardingList.Count == 0)
                {
                    List<LookupsJsonModel> SortedList =
                        CCCLookups.RelatedTo.OrderBy(r => int.Parse(r.id)).ToList();
                    CaseRegardingList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(SortedList));
                }
                if (CCCLookups != null && (CCCLookups.Services?.Count != 0 || CCCLookups.Services?.Count != 0) &&
                    ServiceList.Count == 0)
                {
                    ServiceList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Services));
                }
                if (CCCLookups != null && (CCCLookups.ServiceChannels?.Count != 0 || CCCLookups.ServiceChannels?.Count != 0)
                    && ServiceChannelList.Count == 0)
                {
                    List<LookupsJsonModel> SortedList =
                        CCCLookups.ServiceChannels.OrderBy(c => int.Parse(c.id)).ToList();
                    ServiceChannelList =
                        new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(SortedList));
                }

                // The nationality, emirate and gender lists keep the order returned by the server.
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
                Crashes.TrackError(ex);
                Console.WriteLine(ex.Message);
            }
            finally
            {
                CallApi.Hide();
            }
        }


        /// <summary>
        /// Skipped when the profile is already marked complete. Otherwise it asks the server, using
        /// the stored name, mobile number and Emirates ID, whether a complete profile exists. A
        /// complete profile is marked as such and the user is taken straight to step two. An
        /// incomplete one keeps its customer id for UpdateProfile. A response without a customer id
        /// shows a server-error alert.
        /// </summary>
        async Task CheckProfile()
        {

            try
            {
                if (ProfileModel.IsCompletedProfile)
                {
                    return;
                }
                var UserProfile = Settings.UserProfile;
                CallApi.Show();
                var profileCompleted = await CCCServicesController.CheckProfileIsComplete(UserProfile.FullName,
                    UserProfile.MobileNumber, UserProfile.EmiratesIdNumber);
                CallApi.Hide();
                if (profileCompleted != null && !string.IsNullOrEmpty(profileCompleted.customerID))
                {

                    if (profileCompleted.isCompletedProfile)
                    {
                        CompleteProfile = ProfileModel.IsCompletedProfile = true;
                        await Navigation.PushModalAsync(new CCCInquiryStep2(this));

                    }
                    else
                    {
                        // UpdateProfile later needs this id to update the right customer record.
                        ProfileModel.CustomerID = profileCompleted.customerID;
                        ProfileModel.IsCompletedProfile = false;

                    }
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                              ApplicationResource.servererror, ApplicationResource.OK);
                }

            }


            catch (JaldeZo.Helpers.ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (System.Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }


        }

        /// <summary>
        /// Sends the stored customer id together with the gender, nationality and emirate ids. Any
        /// exception is reported and the method returns false, which Step1Validation shows as a
        /// server error.
        /// </summary>
        async Task<bool> UpdateProfile()
        {
            try
            {

                var mail = Settings.email;
                return await CCCServicesController.UpdateCCCProfile(ProfileModel.CustomerID, ProfileModel.GenderID, ProfileModel.NationalityID, ProfileModel.EmirateID);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            return false;
        }

       

    }

}
