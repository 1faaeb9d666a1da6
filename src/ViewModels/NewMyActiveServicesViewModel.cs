/*
 * View model behind a list of the user's active service requests, with one action sheet per
 * request. Tapping a row's action button runs ActionCommand, which fills RequestActions with
 * labels in the current language for the actions that request offers, sets ActionSheet and sends
 * "ActionChanged" through MessagingCenter. Each action command then gets the request number as a
 * string and closes the sheet through CloseSheet. It looks the request up in UserRequests to read
 * its ServiceId and Request_Name, and picks a modal page or a schedule-exam web call by that
 * ServiceId. Nothing in this class fills UserRequests, so it must be set before any command runs.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Resources;
using Prism.Commands;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using JaldeZo.WebRequests;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using Xamarin.Forms.Xaml;
using JaldeZo.Views;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.Dtos;
using Rg.Plugins.Popup.Services;
using JaldeZo.Controls;
using System.Linq;
using JaldeZo.Enums;
using JaldeZo.Interfaces;
using JaldeZo.Model.UiModels;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// The public command properties are the view's only way in. Every handler goes through the
    /// shared UserRequests lookup and, except for the back command, through CloseSheet.
    /// </summary>
    class NewMyActiveServicesViewModel : newBaseViewModel
    {
        private DelegateCommand _goback;
        /// <summary>
        /// Serves the EMSAT print and cancel calls. The constructor falls back to the shared
        /// ScheduleExamWebRequest.Instance when it is given null.
        /// </summary>
        private IScheduleExamWebRequest _iScheduleExamWebRequest;
        private JaldeZo.Enums.DashbordType dashbordType;
        /// <summary>
        /// Every command except CloseCommand takes the request number as its parameter. The
        /// handlers act on the request only when that parameter is a string.
        /// </summary>
        public ICommand SelectItemCommand { get; set; }
        public ICommand EditItemCommand { get; set; }
        public ICommand CancelItemCommand { get; set; }
        public ICommand UploadeCommand { get; set; }
        public ICommand AddCertificateCommand { get; set; }
        public ICommand ReconsiderCommand { get; set; }
        public ICommand ActionCommand { get; set; }
        public ICommand PaymentCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand PrintCommand { get; set; }
        public ICommand RetakeCommand { get; set; }
        /// <summary>
        /// Built lazily on first read and cached in _goback, so later reads return the same command
        /// instance.
        /// </summary>
        public DelegateCommand goback
        {
            get
            {
                if (_goback == null)
                {
                    _goback = new DelegateCommand(() => goback_fun());
                }
                return _goback;
            }
        }
        /// <summary>
        /// Pops the top modal page from the navigation stack. Because the method is async void, a
        /// failure in PopModalAsync does not reach the command that invoked it.
        /// </summary>
        private async void goback_fun()
        {
            await this.Navigation.PopModalAsync();
        }

        private bool _actionSheet;

        /// <summary>
        /// True while the action sheet is open. RequestDetail sets it after filling RequestActions,
        /// and CloseSheet clears it. Every set raises the change notification, even when the value
        /// is unchanged.
        /// </summary>
        public bool ActionSheet
        {
            get { return _actionSheet; }
            set
            {
                _actionSheet= value;
                NotifyPropertyChanged("ActionSheet");
            }
        }

        private ObservableCollection<MyActiveServicesModel> _UserRequests;

        /// <summary>
        /// Every handler finds its request here with FirstOrDefault on Request_Number. If two
        /// entries share a number, the first one wins.
        /// </summary>
        public ObservableCollection<MyActiveServicesModel> UserRequests
        {
            get
            {
                return _UserRequests;
            }
            set
            {
                _UserRequests= value;
                NotifyPropertyChanged("UserRequests");
            }
        }

        /// <summary>
        /// Current selected actions
        /// </summary>
        private MyActiveServicesModel _RequestActions = new MyActiveServicesModel();
        /// <summary>
        /// RequestDetail replaces this with a new instance each time the sheet opens. Labels for
        /// actions the request does not offer therefore stay at their defaults and never carry over
        /// from the previous request.
        /// </summary>
        public MyActiveServicesModel RequestActions
        {
            get
            {
                return _RequestActions;
            }
            set
            {
                _RequestActions = value;
                NotifyPropertyChanged("RequestActions");
            }
        }

        /// <summary>
        /// SetupCommands runs here so that all command properties are set before the view binds to
        /// them. The dashboard type is only stored.
        /// </summary>
        public NewMyActiveServicesViewModel(DashbordType type , IScheduleExamWebRequest iScheduleExamWebRequest = null)
        {

            _iScheduleExamWebRequest = iScheduleExamWebRequest ?? ScheduleExamWebRequest.Instance;
            dashbordType = type;
            SetupCommands();

        }
        /// <summary>
        /// Binds each command to its handler. CloseCommand is the only one created without a
        /// parameter type.
        /// </summary>
        private void SetupCommands()
        {
            SelectItemCommand = new Command<object>(OpenViewDetail);
            EditItemCommand = new Command<object>(EditViewDetail);
            UploadeCommand = new Command<object>(UploadeDetail);
            CancelItemCommand = new Command<object>(CancelDetail);
            AddCertificateCommand = new Command<object>(AddCertificate);
            ReconsiderCommand = new Command<object>(ReconsiderCertificate);
            ActionCommand = new Command<object>(RequestDetail);
            PaymentCommand = new Command<object>(PaymentMethod);
            CloseCommand = new Command(CloseSheet);
            PrintCommand = new Command<object>(PrintMethod);
            RetakeCommand = new Command<object>(RetakeMethod);
        }


        /// <summary>
        /// Only EMSAT requests are handled; any other ServiceId closes the sheet and does nothing
        /// more. The three separate lookups each scan UserRequests for the same number.
        /// </summary>
        private async void RetakeMethod(object obj)
        {
            if (obj is string id)
            {
                CloseSheet();
                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                //Emsat
                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString())
                {
                    JaldeZo.AppClient.CashedHigherEducationModel = null;
                    var BackendRequestId = UserRequests.FirstOrDefault(x => x.Request_Number == id).BackendRequestId;
                    // Only the digits of BackendRequestId are kept, and they stay a string. For
                    // example, "REQ-00123" becomes "00123", with its leading zeros intact.
                    await Navigation.PushModalAsync(new RetakeScheduleExam(Request_Name, 7547, new string(BackendRequestId.Where(char.IsDigit).ToArray())));

                }

            }
        }



        /// <summary>
        /// Closes the sheet before checking the parameter, so even a non-string parameter closes
        /// it. Only EMSAT requests lead to a download.
        /// </summary>
        private async void PrintMethod(object obj)
        {
            CloseSheet();
            if (obj is string id)
            {
                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString())
                {
                    // HandleWebRequest returns a pair. Item1 reports success, and Item2 carries
                    // the response whose fileContent holds the file as Base64. When Item1 is
                    // false, nothing further happens here.
                    var response = await this.HandleWebRequest(_iScheduleExamWebRequest.PrintScheduleExam(id), true, ApplicationResource.Loading);
                    if (response.Item1)
                    {
                        DependencyService.Get<IMessage>().ShortAlert(JaldeZo.Resources.ApplicationResource.StartDownload);
                        // Convert.FromBase64String throws FormatException if fileContent is not
                        // valid Base64, and nothing in this method catches it.
                        var bytesarraycertificate = Convert.FromBase64String(response.Item2.fileContent);

                        // The timestamp uses the invariant culture, so the digits and the
                        // Gregorian calendar stay the same whatever the device locale is. The
                        // 14-digit stamp gives saves made in different seconds different file
                        // names.
                        DependencyService.Get<IViewPDF>().SaveViewFile(bytesarraycertificate, ServiceFileType.file, "EMSATCertificate" + DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), ".pdf");
                        // The completion alert appears three seconds after SaveViewFile returns.
                        await Task.Delay(3000);
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.downloadedSuccessfully, ApplicationResource.OK);

                    }


                }

            }
        }

        /// <summary>
        /// Close sheet methods
        /// </summary>
        private void CloseSheet()
        {
            ActionSheet = false;
            MessagingCenter.Send<NewMyActiveServicesViewModel>(this, "CloseActionSheet");
        }

        /// <summary>
        /// Shows the busy state while the payment popup is built and pushed. If no request matches,
        /// UserRequest is null and reading ServiceId throws inside the try block. The catch then
        /// clears the busy state, and the popup is not shown.
        /// </summary>
        private async void PaymentMethod(object obj)
        {
            if (obj is string id)
            {
                CloseSheet();

                ChangeBusyStatus(true, ApplicationResource.Loading);
                var UserRequest = UserRequests.FirstOrDefault(x => x.Request_Number == id);
                try
                {
                    var paymentView = new PaymentView(id, UserRequest.ServiceId);
                    // Opens PaymentView as a popup through the popup plugin's navigation, with
                    // animation on.
                    await PopupNavigation.Instance.PushAsync(paymentView, true);

                }
                catch (Exception)
                {
                    ChangeBusyStatus(false);
                }

                ChangeBusyStatus(false);
            }
        }

        /// <summary>
        /// The user is asked to confirm before the parameter or service is checked. For services
        /// other than EMSAT, a "Yes" therefore leads to no request at all.
        /// </summary>
        private async void CancelDetail(object obj)
        {

            CloseSheet();
            //(delete one message to cancel the service)
            var res = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.DeleteMessageConfirmations, ApplicationResource.Yes, ApplicationResource.No);
            if (res)
            {
                if (obj is string id)
                {
                    var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                    var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                    if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString())
                    {
                        // Only the EMSAT cancel call exists here. After a success, UserRequests is
                        // neither reloaded nor changed, so the cancelled entry stays in the list.
                        var response = await this.HandleWebRequest(_iScheduleExamWebRequest.CancelScheduleExam(id), true, ApplicationResource.Loading);
                        if (response.Item1)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.SuccessMessage, ApplicationResource.OK);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Opens the edit page for the request's service, checking the services in order. A
        /// ServiceId that matches none of the branches closes the sheet and does nothing, unlike
        /// OpenViewDetail, which shows an alert. The scholarship page is opened in Draft status,
        /// and the other edit pages get a true flag.
        /// </summary>
        private async void EditViewDetail(object obj)
        {
            if (obj is string id)
            {
                CloseSheet();

                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.SpecialNeedRegistartion).ToString())
                {
                    await Navigation.PushModalAsync(new SpecialNeedRegisterationPage(Request_Name, id));
                }
                 
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString())
                {
                    await Navigation.PushModalAsync(new EditEMSATScheduleExam(Request_Name, 0, id, true));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.RegistrationStudentTrack1).ToString())
                {
                    await Navigation.PushModalAsync(new RegistrationStudentsHomeTrack1(Request_Name, id, true));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.ApplicationforScholarships).ToString())
                {
                    await Navigation.PushModalAsync(new ApplicationForScholarships1(Request_Name, ServiceId, id, ServiceStatusEnum.Draft));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamECA).ToString())
                {
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation1(Request_Name, id, true));
                }
            }
        }

        /// <summary>
        /// Opens the read-only page for the request's service and takes the first branch whose
        /// ServiceId matches. Any ServiceId not listed shows the Serviceconstruction alert instead
        /// of a page.
        /// </summary>
        private async void OpenViewDetail(object obj)
        {

            if (obj is string id)
            {
                CloseSheet();

                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.AttestationDegree).ToString())
                {
                    // The cached service list is searched for a card whose ServiceCardId matches.
                    // If GetAll returns null or nothing matches, service is null and
                    // AttestationGEStep1 gets a null Id.
                    var service = DataManager<NewServiceUIModel>.Instance.GetAll()?.FirstOrDefault(x => x.ServiceCardId.ToString() == ServiceId);
                    await Navigation.PushModalAsync(new AttestationGEStep1(service?.Id, id, false, ServiceStatusEnum.Submitted, UserRequests.FirstOrDefault(x => x.Request_Number == id).BackendRequestId, Request_Name));

                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.AttestationSchoolCertificates).ToString())
                {
                    // AttestationSchoolCertificates and EquivalenceCertificates both open
                    // EquivalenceStep1 with the AtteStationSchool category. Only
                    // EquivalenceClassTransfer, which comes from LocalServiceEnum rather than
                    // MobileSettingEnum, uses EquivalenceSchool.
                    await Navigation.PushModalAsync(new EquivalenceStep1(Request_Name, EquivalenceCategory.AtteStationSchool, id));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.EquivalenceCertificates).ToString())
                {
                    await Navigation.PushModalAsync(new EquivalenceStep1(Request_Name, EquivalenceCategory.AtteStationSchool, id));
                }
                else if (ServiceId == ((int)LocalServiceEnum.EquivalenceClassTransfer).ToString())
                {
                    await Navigation.PushModalAsync(new EquivalenceStep1(Request_Name, EquivalenceCategory.EquivalenceSchool, id));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.StudentAcadmicRecord).ToString())
                {
                    await Navigation.PushModalAsync(new StudentAcadmicRecord(Request_Name,id));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.SpecialNeedRegistartion).ToString())
                {
                    await Navigation.PushModalAsync(new SpecialNeedRegisterationPage(Request_Name, id));
                }

                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.CCCInquryComplaintServices).ToString())
                {
                    await Navigation.PushModalAsync(new CCCInquiryStep1(Request_Name, ServiceId, id, ServiceActionEnum.VIEW));

                }

                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.CCCComplainSuggestionServices).ToString())
                {
                    await Navigation.PushModalAsync(new CCCComplainStep1(Request_Name, ServiceId, id, ServiceActionEnum.VIEW));

                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamEMSAT).ToString())
                {
                    await Navigation.PushModalAsync(new EMSATScheduleExam(Request_Name, 0, id));

                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.RegistrationStudentTrack1).ToString())
                {
                    await Navigation.PushModalAsync(new RegistrationStudentsHomeTrack1(Request_Name, id));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamECA).ToString())
                {
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation1(Request_Name, id));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.ApplicationforScholarships).ToString())
                {
                    // The scholarship page opens here in Submitted status; EditViewDetail uses
                    // Draft.
                    await Navigation.PushModalAsync(new ApplicationForScholarships1(Request_Name, ServiceId, id,ServiceStatusEnum.Submitted));
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, JaldeZo.Resources.ApplicationResource.Serviceconstruction, ApplicationResource.OK);

                }

            }
        }
        /// <summary>
        /// Opens the upload step of the request's service. Only the ECA branch passes the request
        /// number into its page's view model; the student track and scholarship branches pass null
        /// there. The reconsideration branch uses a resource title instead of Request_Name, and
        /// other services do nothing.
        /// </summary>
        private async void UploadeDetail(object obj)
        {
            if (obj is string id)
            {
                CloseSheet();

                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.RegistrationStudentTrack1).ToString())
                {
                    await Navigation.PushModalAsync(new RegistrationStudentsHomeTrack5(new RegistrationStudentsHomeTrackVM(Request_Name, null, null, null,false,true)));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamECA).ToString())
                {
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation6(new CertificateEquivalencyHigherEducationVM(Request_Name, null, null, id, false, true,false)));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.ApplicationforScholarships).ToString())
                {
                    await Navigation.PushModalAsync(new ApplicationForScholarships7(new ApplicationForScholarshipsVM(Request_Name, ServiceId, null, ServiceStatusEnum.New, null)));
                }
                else if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.ReconsiderationDecision).ToString())
                {
                    await Navigation.PushModalAsync(new RequestReconsiderationDecision3(new RequestReconsiderationDecisionVM(ApplicationResource.RequestReconsiderationDecisionTitle, null, null, null)));
                }


            }
        }
        /// <summary>
        /// Only ECA requests support adding a certificate. The request name is passed as the page
        /// title, and the first argument is null.
        /// </summary>
        private async void AddCertificate(object obj)
        {
            if (obj is string id)
            {
                CloseSheet();

                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamECA).ToString())
                {
                    var title = Request_Name;
                    await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation2(null, id, true,title));
                }
            }
        }
        /// <summary>
        /// Only ECA requests can be reconsidered. The cached AppClient.CashedHigherEducationModel
        /// is cleared before the reconsideration page opens.
        /// </summary>
        private async void ReconsiderCertificate(object obj)
        {
            if (obj is string id)
            {
                CloseSheet();

                var ServiceId = UserRequests.FirstOrDefault(x => x.Request_Number == id).ServiceId;
                var Request_Name = UserRequests.FirstOrDefault(x => x.Request_Number == id).Request_Name;

                if (ServiceId == ((int)MobileSettingEnum.ServiceSetting.scheduleExamECA).ToString())
                {
                    JaldeZo.AppClient.CashedHigherEducationModel = null;
                    await Navigation.PushModalAsync(new RequestReconsiderationDecision(ApplicationResource.RequestReconsiderationDecisionTitle, id));

                }

            }
        }


        /// <summary>
        /// Adds nothing to the base behaviour. In particular, UserRequests is not reloaded when the
        /// page appears again.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
        }


        /// <summary>
        /// Builds the sheet's content for one request by mapping each actionId to a label. The
        /// mapping is 0 view, 1 edit, 2 payment, 3 upload, 4 print, 5 cancel, 7 add certificate, 8
        /// download, 9 retake and 10 reconsider. Other ids, such as 6, are skipped. If a request
        /// lists an id twice, the later entry overwrites the earlier label.
        /// </summary>
        private void RequestDetail(object obj)
        {
            
            if (obj is string id)
            {
                RequestActions = new MyActiveServicesModel();

                // Unlike the other handlers, this looks the request up once and reuses the result
                // for the number, the name and the actions.
                var userRequest = UserRequests.FirstOrDefault(x => x.Request_Number == id);

                RequestActions.Request_Number = userRequest.Request_Number;
                RequestActions.Request_Name = userRequest.Request_Name;

                foreach (var action in userRequest.Request_Action)
                {
                    //payment
                    if (action.actionId == 2)
                    {
                        // The label comes from the first entry unless the saved language is "ar",
                        // in which case it comes from the second. For example, "en" or a null
                        // SavedLanguage reads action[0]. The ?. guards only against a null action,
                        // not against an array that is too short.
                        RequestActions.PaymentAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //view
                    if (action.actionId == 0)
                    {
                        RequestActions.ViewServiceAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //edit
                    if (action.actionId == 1)
                    {
                        RequestActions.EditServiceAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //cancel
                    if (action.actionId == 5)
                    {
                        RequestActions.CancelServiceAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //print
                    if (action.actionId == 4)
                    {
                        RequestActions.PrintServiceAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }

                    //upload 
                    if (action.actionId == 3)
                    {
                        RequestActions.UploadServiceAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //download
                    if (action.actionId == 8)
                    {
                        RequestActions.DownloadServiceAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //Add Certifcate
                    if (action.actionId == 7)
                    {
                        RequestActions.AddCertificateAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //reconsider the decision 
                    if (action.actionId == 10)
                    {
                        RequestActions.ReconsiderAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }
                    //retake 
                    if (action.actionId == 9)
                    {
                        RequestActions.RetakeAction = Settings.SavedLanguage != "ar" ? action?.action[0].Text : action?.action[1].Text;
                        continue;
                    }


                }

                // Set only after every label is filled, so the sheet opens with the complete
                // RequestActions. The "ActionChanged" message then reaches any listeners
                // registered for this view model type.
                ActionSheet = true;
                MessagingCenter.Send<NewMyActiveServicesViewModel>(this, "ActionChanged");
            }
        }
    }
}
