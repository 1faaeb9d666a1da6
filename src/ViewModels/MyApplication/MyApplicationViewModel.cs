/*
 * Backs the screen that lists the signed-in user's applications and lets the user open, edit, pay
 * for or download documents of each one. The list moves through three stages:
 * ApplicationController.GetMyApplications fills tempApplicationList, ChangeSelectedHeader narrows
 * it by status tab into tempSearchApplications, and OnSearchKeyChanged narrows that by search text
 * into MyApplicationList, which the view binds. ActionMenuCommandExecute stores the tapped
 * application and sets the Show* flags for its menu. The edit, view and pay commands then check
 * the product catalogue and call NavigateToApplicationPage, which opens a modal page chosen by
 * product number. InitExecute must run before tab changes: it loads the list and then builds
 * HeaderList.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.EquivalencyHE;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;
using JaldeZo.Views;
using JaldeZo.Views.Services;
using JaldeZo.Views.Services.AttestationHE;
using JaldeZo.Views.Services.CertificateEquivalencyHigherEducation;
using JaldeZo.Views.Services.EquivalencyAndAttestations;
using JaldeZo.Views.Services.EMSAT_Exams;
using JaldeZo.Views.Services.GE_Service;
using JaldeZo.Views.Services.GE_Service.GEOutsideCountry;
using JaldeZo.Views.Services.GE_Service.TransfereInside;
using JaldeZo.Views.Services.GE_Service.TransfereOutside;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.ViewModels.MyApplication
{
    /// <summary>
    /// Holds the list, tab, search and action-menu state for one applications screen, and exposes
    /// the commands the view binds to.
    /// </summary>
    public class MyApplicationViewModel : newBaseViewModel
    {

        #region PROPERTIES
        /// <summary>
        /// The list the view shows: the current tab's applications, further filtered while a search
        /// key is set.
        /// </summary>
        private ObservableCollection<MyApplicationUIModel> myApplicationList;
        private ObservableCollection<SelectionUIModel> headerList;
        private SelectionUIModel selectedHeader;
        private MyApplicationUIModel selectedApplication;
        private bool showActionMenu;
        private bool showEditOption;
        private bool _ShowViewOption;
        private bool isRefreshing;
        private string searchKey;
        /// <summary>
        /// True when nothing is shown; it is recomputed after each load, tab change and search.
        /// </summary>
        private bool isEmpty;
        private bool showProccedToPayment;
        /// <summary>
        /// The complete unfiltered result of the last successful load, kept in server order. Every
        /// tab filter starts from this list.
        /// </summary>
        public List<MyApplicationUIModel> tempApplicationList = new List<MyApplicationUIModel>();
        /// <summary>
        /// The current tab's subset, which searches filter. Clearing the search key restores
        /// MyApplicationList from it.
        /// </summary>
        private List<MyApplicationUIModel> tempSearchApplications = new List<MyApplicationUIModel>();
        /// <summary>
        /// Set while a non-empty search key has matches, and cleared when the key is blank, nothing
        /// matches or filtering throws.
        /// </summary>
        private bool showSearchList;



        /// <summary>
        /// Each command's last argument closes whatever CallApi.Show opened, so a failing handler
        /// does not leave it on screen.
        /// </summary>
        public DelegateCommand<SelectionUIModel> ChangeSelectedHeaderCommand => new BaseCommandHandler<SelectionUIModel>(ChangeSelectedHeader);
        public DelegateCommand EditApplicationCommand => new BaseCommandHandler(EditApplicationCommandExecute, () => CommonUtils.IsNavigating,
           (Exception ex) =>
           {
               CallApi.Hide();
           });
        public DelegateCommand<object> ActionMenuCommand => new BaseCommandHandler<object>(ActionMenuCommandExecute, () => CommonUtils.IsNavigating,
           (Exception ex) =>
           {
               CallApi.Hide();
           });
        public DelegateCommand<object> ViewFullCommentCommand => new BaseCommandHandler<object>(ViewFullCommentCommandExecute, () => CommonUtils.IsNavigating,
           (Exception ex) =>
           {
               CallApi.Hide();
           });
        public DelegateCommand ProceedToPayCommand => new BaseCommandHandler(ProceedToPayExecute, () => CommonUtils.IsNavigating,
           (Exception ex) =>
           {
               CallApi.Hide();
           });
        public DelegateCommand<object> DownloadPDFCommand => new BaseCommandHandler<object>(DownlaodPDfCommandExecute, () => CommonUtils.IsNavigating, (ex) =>
        {
            CallApi.Hide();
        });
        public DelegateCommand ViewApplicationCommand => new BaseCommandHandler(ViewApplicationCommandExecute, () => CommonUtils.IsNavigating, (ex) =>
        {
            CallApi.Hide();

        });
        /// <summary>
        /// A Xamarin.Forms Command rather than a handler, so that ExecuteRefreshCommand can manage
        /// IsRefreshing itself around the reload.
        /// </summary>
        public System.Windows.Input.ICommand RefreshCommand { get; protected set; }
        public ObservableCollection<MyApplicationUIModel> MyApplicationList
        {
            get => myApplicationList;
            set => SetProperty(ref myApplicationList, value);
        }
        public ObservableCollection<SelectionUIModel> HeaderList
        {
            get => headerList;
            set => SetProperty(ref headerList, value);
        }
        public SelectionUIModel SelectedHeader
        {
            get => selectedHeader;
            set => SetProperty(ref selectedHeader, value);
        }
        public MyApplicationUIModel SelectedApplication
        {
            get => selectedApplication;
            set => SetProperty(ref selectedApplication, value);
        }
        public bool ShowActionMenu
        {
            get => showActionMenu;
            set => SetProperty(ref showActionMenu, value);
        }
        public bool ShowEditOption
        {
            get => showEditOption;
            set => SetProperty(ref showEditOption, value);
        }
        public bool ShowViewOption
        {
            get => _ShowViewOption;
            set => SetProperty(ref _ShowViewOption, value);
        }
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }
        /// <summary>
        /// Each change of the key runs OnSearchKeyChanged, which rebuilds MyApplicationList.
        /// Setting it to string.Empty is how ChangeSelectedHeader resets the search.
        /// </summary>
        public string SearchKey
        {
            get => searchKey;
            set => SetProperty(ref searchKey, value, OnSearchKeyChanged);
        }
        public bool IsEmpty
        {
            get => isEmpty;
            set => SetProperty(ref isEmpty, value);
        }
        public bool ShowProccedToPayment
        {
            get => showProccedToPayment;
            set => SetProperty(ref showProccedToPayment, value);
        }
        public bool ShowSearchList
        {
            get => showSearchList;
            set => SetProperty(ref showSearchList, value);
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// The optional selection pre-selects a status tab. It is only stored here, and
        /// InitHeaderList applies it after the list has loaded.
        /// </summary>
        public MyApplicationViewModel(SelectionUIModel selection = null)
        {
            MyApplicationList = new ObservableCollection<MyApplicationUIModel>();
            // Assigns the backing field directly, so no change notification is raised for the
            // starting value.
            isEmpty = true;
            HeaderList = new ObservableCollection<SelectionUIModel>();
            // Init is the load entry point inherited from the base view model. It runs
            // InitExecute, and its error callback closes CallApi.
            Init = new BaseCommandHandler(InitExecute, () => CommonUtils.IsNavigating,
            (Exception ex) =>
            {
                CallApi.Hide();
            });
            RefreshCommand = new Xamarin.Forms.Command(ExecuteRefreshCommand);

            if (selection != null)
            {
                SelectedHeader = selection;
            }
        }
        #endregion

        #region FUNCTIONS
        /// <summary>
        /// Filters the current tab's applications by the search key. A blank key shows the whole
        /// tab, no match shows an empty list, and a match shows only the matching entries.
        /// </summary>
        private void OnSearchKeyChanged()
        {
            // A blank or whitespace key ends the search: the unfiltered tab subset is shown again
            // and IsEmpty is recomputed for it.
            if (StringHelper.IsNullOrWhiteSpace(SearchKey))
            {
                ShowSearchList = false;
                MyApplicationList = new ObservableCollection<MyApplicationUIModel>(tempSearchApplications);
                IsEmpty = MyApplicationList.Count == 0;
                return;
            }
            ShowSearchList = true;
            string searchKey = SearchKey.ToLower();
            try
            {
                // If no tab filter has filled the search base yet, it is seeded from what is
                // currently displayed. This way the first search before any tab change still has
                // data.
                if (tempSearchApplications == null || !tempSearchApplications.Any())
                {
                    tempSearchApplications = new List<MyApplicationUIModel>(MyApplicationList);
                }
                // Lower-cases both sides so that the match ignores case. For example, the key
                // "ABC" becomes "abc" and matches a BackendRequestId of "req-abc1". An entry is
                // kept when any of the three fields contains the key.
                var filterList = tempSearchApplications.Where(i =>
                i.ServiceName.ToLower().Contains(searchKey) ||
                i.ServiceName_Search.ToLower().Contains(searchKey) ||
                i.BackendRequestId.ToLower().Contains(searchKey));
                // The filter is lazy, so Any() is where the predicates first run, inside the try.
                if (!filterList.Any())
                {
                    ShowSearchList = false;
                    IsEmpty = true;
                    MyApplicationList = new ObservableCollection<MyApplicationUIModel>();
                    return;
                }
                IsEmpty = false;
                MyApplicationList = new ObservableCollection<MyApplicationUIModel>(filterList);
                ShowSearchList = true;
            }
            catch (Exception e)
            {
                // Any exception while filtering only hides the search list. MyApplicationList
                // keeps its previous contents.
                ShowSearchList = false;
            }
        }

        /// <summary>
        /// Marks the chosen tab in HeaderList and filters tempApplicationList to the statuses that
        /// tab groups. The result becomes the new search base, it is shown newest first, and the
        /// search key is cleared.
        /// </summary>
        public void ChangeSelectedHeader(SelectionUIModel selected)
        {
            if (tempApplicationList != null || tempApplicationList.Count > 0)
            {
                // Matches by Id rather than by reference, because the tab passed in may be a
                // separate object, such as the one given to the constructor. Exactly the entries
                // with that Id end up selected.
                HeaderList.ForEach(x => { if (x.Id == selected.Id) { x.IsSelected = true; } else { x.IsSelected = false; } });
                selected.IsSelected = true;
                // Re-reads the selected tab from HeaderList, so SelectedHeader refers to the
                // list's own entry.
                SelectedHeader = HeaderList.FirstOrDefault(x => x.IsSelected == true);

                // Starts from the full list, so any tab Id that the switch does not match shows
                // every application.
                var myApplications = tempApplicationList;
                // The "All" tab has Id 0, which is no member of HeaderStatusListEnum, so it falls
                // to default and stays unfiltered. The InProgress tab groups four statuses and
                // Completed groups two, while the other tabs map one to one.
                switch ((HeaderStatusListEnum)selected.Id)
                {
                    case HeaderStatusListEnum.InProgress:
                        myApplications = tempApplicationList.Where(x => x.StatusCode == ServiceStatusEnum.Submitted
                        || x.StatusCode == ServiceStatusEnum.InProgress
                        || x.StatusCode == ServiceStatusEnum.Paid
                        || x.StatusCode == ServiceStatusEnum.InitialVerification).ToList();
                        break;
                    case HeaderStatusListEnum.Completed:
                        myApplications = tempApplicationList.Where(x => x.StatusCode == ServiceStatusEnum.Approved
                        || x.StatusCode == ServiceStatusEnum.Rejected).ToList();
                        break;
                    case HeaderStatusListEnum.Returned:
                        myApplications = tempApplicationList.Where(x => x.StatusCode == ServiceStatusEnum.Returned).ToList();
                        break;
                    case HeaderStatusListEnum.Draft:
                        myApplications = tempApplicationList.Where(x => x.StatusCode == ServiceStatusEnum.Draft).ToList();
                        break;
                    case HeaderStatusListEnum.PendingPayment:
                        myApplications = tempApplicationList.Where(x => x.StatusCode == ServiceStatusEnum.PendingPayment).ToList();
                        break;
                    default:
                        break;
                }
                // The search base is stored unsorted. Only the displayed copy below is ordered by
                // CreationDate, newest first.
                tempSearchApplications = myApplications;
                MyApplicationList = new ObservableCollection<MyApplicationUIModel>(myApplications.OrderByDescending(x => x.CreationDate));
                IsEmpty = MyApplicationList == null || MyApplicationList.Count == 0;
                // Clears any search left over from the previous tab, so the new tab opens
                // unfiltered.
                SearchKey = string.Empty;
                ShowSearchList = false;
            }
        }


        /// <summary>
        /// Opens the selected application for editing if its product is marked MobileApplicable in
        /// the cached catalogue. Otherwise it offers to open the external address in the call
        /// instead. A Draft opens with isEdit true. PendingPayment is passed on as Draft with
        /// isEdit true. Any other status, such as Returned, is passed unchanged with isEdit false.
        /// </summary>
        private async Task EditApplicationCommandExecute()
        {
            try
            {
                if (SelectedApplication == null)
                {
                    return;
                }
                // The catalogue comes from the local DataManager cache. An empty or null cache, an
                // unknown product number and a non-mobile product all lead to the same alert.
                var lstProducts = DataManager<NewServiceUIModel>.Instance.GetAll();
                if (lstProducts != null && lstProducts.Count > 0)
                {
                    var product = lstProducts.FirstOrDefault(x => x.ProductNumber == selectedApplication.ProductNumber);
                    if (product != null)
                    {
                        if (product.MobileApplicable)
                        {
                            CallApi.Show();
                            var status = SelectedApplication.StatusCode;
                            bool isEdit = false;
                            if (SelectedApplication.StatusCode == ServiceStatusEnum.Draft)
                            {
                                isEdit = true;
                            }
                            // An application awaiting payment is reopened as a draft, so its form
                            // pages can be changed before payment.
                            if (SelectedApplication.StatusCode == ServiceStatusEnum.PendingPayment)
                            {
                                status = ServiceStatusEnum.Draft;
                                isEdit = true;
                            }
                            await NavigateToApplicationPage(SelectedApplication, status, isEdit);
                            CallApi.Hide();
                            // Closes the action menu once navigation has returned.
                            ShowEditOption = ShowActionMenu = false;
                            return;

                        }
                        else
                        {
                            // The web address opens only if the user confirms the alert. On Cancel
                            // the method simply ends.
                            if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                            {
                                await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                        {
                            await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                            return;
                        }
                    }
                }
                else
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                    {
                        await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Hides CallApi before reporting, because the exception may come after
                // CallApi.Show in the mobile branch.
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
        }


        /// <summary>
        /// Opens the modal page for the application's product number, passing its ids and the given
        /// status or edit flag in the form each page takes. A product number that no case lists
        /// opens nothing and only hides CallApi.
        /// </summary>
        private async Task NavigateToApplicationPage(MyApplicationUIModel application, ServiceStatusEnum serviceStatus, bool isEdit = true)
        {
            CallApi.Show();
            switch (application.ProductNumber)
            {
                case "109.07.008.000":
                    // These pages take an EDIT or VIEW action, derived from isEdit, instead of a
                    // status.
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCInquiryStep1(application.ServiceName, application.ServiceId, application.ApplicationId, isEdit ? ServiceActionEnum.EDIT : ServiceActionEnum.VIEW));
                    break;
                case "109.07.009.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep1(application.ServiceName, serviceStatus, application.ServiceId, application.ApplicationId));
                    break;
                case "109.07.010.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new CCCComplainStep1(application.ServiceName, application.ServiceId, application.ApplicationId, isEdit ? ServiceActionEnum.EDIT : ServiceActionEnum.VIEW));
                    break;
                case "109.12.004.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepOnePage(application.ServiceId, serviceStatus, application.ApplicationId, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.10.020.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EmsatNewExamStep1Page(application.ServiceId, serviceStatus, application.ApplicationId, isEdit, application.ServiceName));
                    break;
                case "109.10.020.001":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EmsatRetakeExamStep1Page(application.ServiceId, serviceStatus, application.ApplicationId, isEdit, application.ServiceName));
                    break;
                case "109.12.003.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new AttestationGEStep1(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.12.017.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new IssueEmsatCertificateNonCurrentGrade12Step1(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.12.011.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyAndAttestationPageStep2(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.ServiceName));
                    break;
                case "109.12.025.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep1(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.BackendRequestId, null, application.ServiceName));
                    break;
                case "109.12.026.000":
                    // This product's page needs the saved draft. If there is no draft, or its
                    // DraftJson is empty, no page opens.
                    var result = await ServiceCatalogController.GetDraft(application.ApplicationId);
                    if (result == null || string.IsNullOrEmpty(result.DraftJson))
                    {
                        CallApi.Hide();
                        return;
                    }
                    EquivalencyHESubmitJsonModel equivalencyHESubmitJsonModel = JsonConvert.DeserializeObject<EquivalencyHESubmitJsonModel>(result.DraftJson);
                    // Tests the application's real status rather than serviceStatus. For a
                    // Returned application, the attachment settings are worked out from the
                    // draft's documentsConfig and passed to the page. Any other status passes
                    // null.
                    if (application.StatusCode == ServiceStatusEnum.Returned)
                    {
                        var docs = await EquivalencyHEHelper.GetAttachmentConfig(application.ServiceId, application.ApplicationId, application.StatusCode, equivalencyHESubmitJsonModel.documentsConfig);
                        await App.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep1(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.BackendRequestId, result, docs, application.ServiceName));
                    }
                    else
                    {
                        await App.Current.MainPage.Navigation.PushModalAsync(new CertificateEquivalencyHigherEducationStep1(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.BackendRequestId, result, null, application.ServiceName));
                    }
                    break;
                case "109.10.039.000":
                    {
                        // The business-rule check runs only when the status passed in is Draft.
                        // Viewing or editing in any other status skips it.
                        if (serviceStatus == ServiceStatusEnum.Draft) //Validate business rules if draft; other cases ignored
                        {
                            CallApi.Show();
                            BusinessRuleResponseModel response = await ScholarshipController.CheckBusinessRulesByItemId(Settings.UserProfile.ItemID);
                            CallApi.Hide();
                            // A null response counts as not valid, because ?.Valid yields null,
                            // which is not true.
                            if (response?.Valid != true)
                            {
                                // Server messages come in English and Arabic. English is used only
                                // when the saved language is exactly "en".
                                bool isEnglish = Settings.SavedLanguage == "en";
                                string message;
                                // Only these three business statuses show the server's own
                                // message. Any other status, including a null response, shows the
                                // generic not-available text. In every case navigation stops after
                                // the alert.
                                switch (response?.BussinessStatus)
                                {
                                    case "Service Closed":
                                    case "Registration Closed":
                                    case "Duplicate Application":
                                        message = isEnglish ? response.MessageEnglish : response.MessageArabic;
                                        break;
                                    default:
                                        message = ApplicationResource.ServiceNotAvailable;
                                        break;
                                }
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.AlertInfo, message, ApplicationResource.OK);
                                return;
                            }
                        }
                        await App.Current.MainPage.Navigation.PushModalAsync(new ApplicationForScholarships1(application.ServiceName, application.ServiceId, application.ApplicationId, serviceStatus, application.BackendRequestId));

                        break;
                    }
                case "109.12.022.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep1(application.ServiceId, serviceStatus, application.ApplicationId, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.12.021.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep1(application.ServiceId, serviceStatus, application.ApplicationId, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.12.024.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep1(application.ServiceId, serviceStatus, application.ApplicationId, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.12.023.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep1(application.ServiceId, serviceStatus, application.ApplicationId, application.BackendRequestId, application.ServiceName));
                    break;
                case "109.12.007.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new InquireStep2(application.ServiceId, application.ApplicationId, isEdit, serviceStatus, application.BackendRequestId, null));
                    break;
                case "109.10.008.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new RegistrationStudentsHomeTrack1(application.ServiceName, application.ApplicationId, isEdit));
                    break;
                case "109.12.026.001":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalenceStep1(application.ServiceName, EquivalenceCategory.EquivalenceSchool, application.ApplicationId));
                    break;
                case "109.12.026.002":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalenceStep1(application.ServiceName, EquivalenceCategory.AtteStationSchool, application.ApplicationId));
                    break;
                case "109.10.009.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new SpecialNeedRegisterationPage(application.ServiceName, application.ApplicationId));
                    break;
                case "109.12.008.000":
                    await App.Current.MainPage.Navigation.PushModalAsync(new StudentAcadmicRecord(application.ServiceName, application.ApplicationId));
                    break;
                // These two product numbers show an error alert instead of opening a page.
                case "109.22.002.000":
                case "109.22.002.003":
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Serviceconstruction, ApplicationResource.OK);
                    break;
            }
            // Runs after every case except the two early returns above.
            CallApi.Hide();
        }
        private void ActionMenuCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Edit and pay are reset first, so flags left from a previously tapped application do
            // not carry over.
            ShowEditOption = ShowProccedToPayment = false;
            // The direct cast means the argument must be a MyApplicationUIModel. Any other type
            // throws and reaches the command's error callback.
            var selectedApplication = (MyApplicationUIModel)obj;
            // Returned is the only status in which this product offers both view and edit.
            if (selectedApplication.ProductNumber == "109.10.039.000")
            {
                switch (selectedApplication.StatusCode)
                {
                    case ServiceStatusEnum.Draft:
                        ShowViewOption = false;
                        ShowEditOption = true;
                        break;

                    case ServiceStatusEnum.Approved:
                    case ServiceStatusEnum.Rejected:
                    case ServiceStatusEnum.Canceled:
                        ShowViewOption = true;
                        ShowEditOption = false;
                        break;
                    case ServiceStatusEnum.Returned:
                        ShowViewOption = true;
                        ShowEditOption = true;
                        break;
                    case ServiceStatusEnum.InProgress:
                    case ServiceStatusEnum.Submitted:
                        ShowViewOption = true;
                        ShowEditOption = false;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (selectedApplication.StatusCode == ServiceStatusEnum.Draft ||
                    selectedApplication.StatusCode == ServiceStatusEnum.Returned
                    || selectedApplication.StatusCode == ServiceStatusEnum.PendingPayment
                    )
                {
                    ShowEditOption = true;
                }
                // For products listed in EquivalencyProductNumbers, PendingPayment offers payment
                // instead of edit. For example, a PendingPayment equivalency application shows pay
                // and view, with no edit.
                if (selectedApplication.StatusCode == ServiceStatusEnum.PendingPayment &&
                    ProductNumberConstants.EquivalencyProductNumbers.Contains(selectedApplication.ProductNumber))
                {
                    ShowEditOption = false;
                    ShowProccedToPayment = true;
                }
                // The product numbers routed to the Emsat new and retake pages never offer edit,
                // whatever their status.
                if (selectedApplication.ProductNumber == "109.10.020.000" ||
                    selectedApplication.ProductNumber == "109.10.020.001")
                {
                    ShowEditOption = false;
                }
                ShowViewOption = selectedApplication.StatusCode != ServiceStatusEnum.Draft;
            }

            ShowActionMenu = true;
            // Set last, so the edit, view and pay commands act on the application whose menu is
            // open.
            SelectedApplication = selectedApplication;
        }
        /// <summary>
        /// Shows the application's FinalComments in an alert, and ignores an argument of any other
        /// type.
        /// </summary>
        private async void ViewFullCommentCommandExecute(object obj)
        {
            if (obj is MyApplicationUIModel selectedApplication)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, selectedApplication.FinalComments, ApplicationResource.OK);
            }
        }
        /// <summary>
        /// Lists the application's documents in an action sheet and opens the chosen one in the PDF
        /// viewer. The finally block hides CallApi on every exit path.
        /// </summary>
        private async void DownlaodPDfCommandExecute(object obj)
        {
            try
            {
                if (obj is MyApplicationUIModel application)
                {
                    CallApi.Show();
                    var lst = await DocumentController.GetDocuments(application.ApplicationId);
                    CallApi.Hide();
                    if (lst != null && lst.Count > 0)
                    {
                        // Documents of this type code are shown with the fixed label "Payment
                        // Receipt" in place of their own TypeName.
                        foreach (var item in lst.Where(item => item.Type == 116020030))
                        {
                            item.TypeName = "Payment Receipt";
                        }
                        var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(ApplicationResource.ViewAttachment, ApplicationResource.Cancel, null, lst.Select(x => x.TypeName).ToArray());
                        // A dismissed sheet returns null and Cancel returns its label. Both end
                        // without loading anything.
                        if (action != null && action != ApplicationResource.Cancel)
                        {
                            CallApi.Show();
                            // The choice is matched back by label, so when two documents share a
                            // TypeName the first one is opened.
                            var selectFile = lst.Where(x => x.TypeName == action).FirstOrDefault();
                            // Only the first annotation's content is fetched. A document with no
                            // annotation opens nothing.
                            if (selectFile != null && selectFile.Annotation.FirstOrDefault() != null)
                            {
                                var doc = await DocumentController.GetDocumentContent(selectFile.Annotation.FirstOrDefault().Id);
                                await App.Current.MainPage.Navigation.PushModalAsync(new PDFViewAndDownload(doc.FileName, doc.Content, ServiceFileType.@file));
                            }
                            CallApi.Hide();
                        }
                    }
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


        /// <summary>
        /// Opens the selected application for viewing, with isEdit false, after the same catalogue
        /// check as the edit command.
        /// </summary>
        private async Task ViewApplicationCommandExecute()
        {
            try
            {
                var lstProducts = DataManager<NewServiceUIModel>.Instance.GetAll();
                if (SelectedApplication == null)
                {
                    return;
                }
                if (lstProducts != null && lstProducts.Count > 0)
                {
                    var product = lstProducts.FirstOrDefault(x => x.ProductNumber == selectedApplication.ProductNumber);
                    if (product != null)
                    {
                        if (product.MobileApplicable)
                        {
                            // This product keeps its real status, which its page and the Draft
                            // business-rule check depend on. Every other product is opened as
                            // Submitted.
                            if (SelectedApplication.ProductNumber == "109.10.039.000")
                            {
                                await NavigateToApplicationPage(SelectedApplication, SelectedApplication.StatusCode, false);
                            }
                            else
                            {
                                await NavigateToApplicationPage(SelectedApplication, ServiceStatusEnum.Submitted, false);
                            }
                            ShowEditOption = ShowActionMenu = false;
                            return;
                        }
                        else
                        {
                            if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                            {
                                await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                        {
                            await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                            return;
                        }
                    }
                }
                else
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                    {
                        await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Reloads the applications for pull-to-refresh and then reapplies the current tab through
        /// ChangeSelectedHeader. That call also resets any search. Errors are reported and
        /// IsRefreshing is always cleared.
        /// </summary>
        private async void ExecuteRefreshCommand()
        {
            try
            {
                IsRefreshing = true;
                var myApllications = await ApplicationController.GetMyApplications();
                // A null result keeps the previously loaded lists.
                if (myApllications != null)
                {
                    tempApplicationList = myApllications;
                    MyApplicationList = new ObservableCollection<MyApplicationUIModel>(myApllications.OrderByDescending(x => x.CreationDate));
                }
                // Uses the backing field. The value it gives is overwritten when
                // ChangeSelectedHeader recomputes it for the tab.
                IsEmpty = myApplicationList == null || myApplicationList.Count == 0;
                ChangeSelectedHeader(SelectedHeader);
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);
            }
            finally
            {
                IsRefreshing = false;
            }
        }


        /// <summary>
        /// Opens the selected application so it can be paid for. It passes the real status,
        /// normally PendingPayment, with isEdit false, after checking that the product is in the
        /// catalogue and MobileApplicable.
        /// </summary>
        private async Task ProceedToPayExecute()
        {
            if (SelectedApplication == null)
            {
                return;
            }
            var lstProducts = DataManager<NewServiceUIModel>.Instance.GetAll();
            var product = lstProducts?.FirstOrDefault(x => x.ProductNumber == selectedApplication.ProductNumber);
            // A missing catalogue, an unknown product and a non-mobile product all end in the same
            // alert. The method returns whether or not the user opens the address.
            if (lstProducts == null || product == null || !product.MobileApplicable)
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.Notes, ApplicationResource.MobileApplicableMsg, ApplicationResource.OK, ApplicationResource.Cancel))
                {
                    await CommonUtils.OpenURLAsync("https://services-portal.example", true);
                }
                return;
            }
            CallApi.Show();
            await NavigateToApplicationPage(SelectedApplication, SelectedApplication.StatusCode, false);
            CallApi.Hide();
            // Closes the menu and its options after returning from the payment flow.
            ShowEditOption = ShowActionMenu = ShowProccedToPayment = false;
        }

        /// <summary>
        /// Loads the applications once and then builds the status tabs. Because of the early
        /// return, a screen that already shows data is not reloaded, and reloading is left to
        /// RefreshCommand.
        /// </summary>
        private async Task InitExecute()
        {
            if (MyApplicationList.Any())
            {
                return;
            }
            CallApi.Show();
            var result = await ApplicationController.GetMyApplications();
            if (result != null)
            {
                tempApplicationList = result;
                MyApplicationList = new ObservableCollection<MyApplicationUIModel>(result.OrderByDescending(x => x.CreationDate));
            }
            // IsEmpty is derived from the loaded list before the tabs exist. InitHeaderList may
            // recompute it if a tab was pre-selected.
            IsEmpty = myApplicationList == null || myApplicationList.Count == 0;
            InitHeaderList();
            CallApi.Hide();
        }
        /// <summary>
        /// Builds one tab for each HeaderStatusListEnum member, using the resource entry named
        /// after the member in the saved language and sorted by that localized name. "All" is put
        /// first, then either "All" is selected or the pre-selected tab is reapplied.
        /// </summary>
        private void InitHeaderList()
        {
            List<HeaderStatusListEnum> statusEnum = ((HeaderStatusListEnum[])Enum.GetValues(typeof(HeaderStatusListEnum))).ToList();
            HeaderList = new ObservableCollection<SelectionUIModel>();
            var culture = new CultureInfo(Settings.SavedLanguage);
            var orders = new List<SelectionUIModel>();
            foreach (var status in statusEnum)
            {
                orders.Add(new SelectionUIModel
                {
                    Id = (int)status,
                    Name = ApplicationResource.ResourceManager.GetString(status.ToString(), culture),
                    IsSelected = false
                });
            }
            // The earlier empty HeaderList is replaced here by the sorted list.
            HeaderList = new ObservableCollection<SelectionUIModel>(orders.OrderBy(x => x.Name));
            // "All" has Id 0 and starts selected, so a fresh screen shows every application
            // without calling ChangeSelectedHeader.
            HeaderList.Insert(0, new SelectionUIModel
            {
                Id = 0,
                Name = ApplicationResource.All,
                IsSelected = true
            });
            //Check If already selected
            if (SelectedHeader == null)
            {
                SelectedHeader = HeaderList[0];
            }
            else
            {
                // A tab given to the constructor, or one kept from an earlier run, is filtered in
                // now that tempApplicationList is loaded.
                ChangeSelectedHeader(selectedHeader);
            }
        }
        #endregion

        #region ENUMS
        /// <summary>
        /// Tab ids, compared with SelectionUIModel.Id in ChangeSelectedHeader. Id 0 is left out on
        /// purpose, because it stands for the "All" tab.
        /// </summary>
        public enum HeaderStatusListEnum
        {
            InProgress = 116020007,
            Draft = 1,
            PendingPayment = 116020006,
            Returned = 116020000,
            Completed = 116020003
        }
        #endregion
    }
}
