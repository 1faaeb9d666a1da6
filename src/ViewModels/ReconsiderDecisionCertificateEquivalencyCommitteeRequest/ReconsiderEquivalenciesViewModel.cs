/*
 * Backs the page that lists the user's certificate equivalencies that can be reconsidered, and
 * opens the request form for the one tapped. The constructor stores the service, draft, status and
 * request ids and copies profile fields from Settings. The first OnViewAppearing loads the
 * equivalency list and then the service details, guarded by _isLoaded. Tapping an item runs
 * EquivalencyTapped, which asks the server whether that application is available. If it is, step
 * one of the request is pushed modally, carrying the stored ids, the status, the chosen item and
 * the title.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.ReconsiderDecisionCertificateEquivalency;
using JaldeZo.Resources;
using JaldeZo.Views.Services;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels.ReconsiderDecisionCertificateEquivalencyCommitteeRequest
{
    public class ReconsiderEquivalenciesViewModel : newBaseViewModel
    {
        #region Properties
        public ServiceDetailsModel ServiceDetails { get; set; }

        private string name;
        private string emirateID;
        private string passportNumber;
        private string unifiedNumber;
        private string email;
        private string mobileNumber;
        private ObservableCollection<ReconsiderEquivalency> _reconsiderEquivalencies;

        private UserProfile _userProfile;
        private bool _isViewMode;
        private string _backendRequestId;
        private string _serviceId;
        private string _applicationDraftId;
        private ServiceStatusEnum _serviceStatus;
        private bool _isLoaded;
        private ServiceDraftResponse _serviceDraft;

        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        /// <summary>
        /// A new command object is built each time this property is read. Its error handler hides
        /// the loading indicator.
        /// </summary>
        public DelegateCommand<object> EquivalencyTappedCommand => new BaseCommandHandler<object>(obj => EquivalencyTapped(obj), () => CommonUtils.IsNavigating, ex => CallApi.Hide());
        public ICommand SubmitCommand { get; private set; }

        public string Name { get => name; set => SetProperty(ref name, value); }
        public string EmirateID { get => emirateID; set => SetProperty(ref emirateID, value); }
        public string PassportNumber { get => passportNumber; set => SetProperty(ref passportNumber, value); }
        public string UnifiedNumber { get => unifiedNumber; set => SetProperty(ref unifiedNumber, value); }
        public string Email { get => email; set => SetProperty(ref email, value); }
        public string MobileNumber { get => mobileNumber; set => SetProperty(ref mobileNumber, value); }
        private ReconsiderEquivalencyResponse _reconsiderEquivalencyResponse = new ReconsiderEquivalencyResponse();
        public ReconsiderEquivalencyResponse ReconsiderEquivalencyResponse 
        {
            get => _reconsiderEquivalencyResponse;
            set => SetProperty(ref _reconsiderEquivalencyResponse, value);
        }
        public ObservableCollection<ReconsiderEquivalency> ReconsiderEquivalencies { get => _reconsiderEquivalencies; set => SetProperty(ref _reconsiderEquivalencies, value); }

        private ReconsiderEquivalency _reconsiderEquivalency=new ReconsiderEquivalency();
        public ReconsiderEquivalency ReconsiderEquivalency 
        { 
            get => _reconsiderEquivalency; 
            set => SetProperty(ref _reconsiderEquivalency, value); 
        }

        public UserProfile UserProfile
        {
            get { return _userProfile; }
            set
            {
                _userProfile = value;
                NotifyPropertyChanged("UserProfile");
            }
        }

        public bool IsViewMode
        {
            get { return _isViewMode; }
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }
        #endregion

        /// <summary>
        /// Only a Submitted status switches the page to view mode; every other status leaves
        /// IsViewMode false. The draft's CRM_Id is filled in only when a non-blank application id
        /// is given.
        /// </summary>
        public ReconsiderEquivalenciesViewModel(string serviceId = "", string applicationId = "", bool isEdit = true, ServiceStatusEnum serviceStatus = ServiceStatusEnum.New, string backendRequestId = null, string title=null)
        {
            Title = title;
            _backendRequestId = backendRequestId;
            _serviceId = serviceId;
            _applicationDraftId = applicationId;
            _serviceStatus = serviceStatus;
            if (_serviceStatus == ServiceStatusEnum.Submitted)
            {
                IsViewMode = true;
            }

            _serviceDraft = new ServiceDraftResponse();
            if (!string.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }

            LoadUserProfileData();
            BackButton = new Command(GoToPreviousPage);

            CloseService = new Command(CloseServiceMethod);
        }

        /// <summary>
        /// Settings.UserProfile must be set before construction, because its fields are read
        /// directly.
        /// </summary>
        private void LoadUserProfileData()
        {
            var user = Settings.UserProfile;
            Name = user.FullName;
            EmirateID = user.EmiratesIdNumber;
            PassportNumber = user.PassportNumber;
            UnifiedNumber = user.UnifiedNumber;
            Email = user.Email;
            MobileNumber = user.MobileNumber;
        }

        private void CloseServiceMethod(object obj)
        {
            // PopToLastModel is run on the main thread, so the navigation change happens on the UI
            // thread whichever thread executed the command.
            Device.BeginInvokeOnMainThread(async () =>
            {
                App.PopToLastModel();
            });
        }

        async void GoToPreviousPage(object step)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (System.Exception ex)
            {
                // Any failure to pop the modal page is shown to the user as a server error dialog.
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);

            }
        }

        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                // _isLoaded is set before the calls, so the list and service details load only
                // once per instance. A failed load is not retried when the page appears again.
                if (!_isLoaded)
                {
                    _isLoaded = true;
                    PageIsBusy = true;
                    CallApi.Show();
                    await GetEquivalencyList();
                    await GetServiceDetails(_serviceId);
                }
                CallApi.Hide();
            }
            catch (Exception ex)
            {
                PageIsBusy = false;
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                // This runs on every path, so the busy flag and the loader are cleared even after
                // the error alert.
                PageIsBusy = false;
                CallApi.Hide();
            }
        }

        async Task GetEquivalencyList()
        {
            // Without a user name no request is sent, and the list keeps its current value.
            if (string.IsNullOrWhiteSpace(Settings.UserProfile.UserName))
            {
                return;
            }
            var result = await ReconsiderDecisionCertificateEquivalencyController.GetEquivalencyList(Settings.UserProfile.UserName);
            // A null result leaves both properties unchanged. A result with no items updates
            // ReconsiderEquivalencyResponse but leaves ReconsiderEquivalencies as it was.
            if (result != null)
            {
                ReconsiderEquivalencyResponse = result;
                if (result.reconsiderEquivalency != null && result.reconsiderEquivalency.Any())
                {
                    // Items are ordered newest certificate first and then numbered in that order.
                    // index++ hands out its value before incrementing, so with three items the
                    // Index values are -1, 0 and 1.
                    var list = result.reconsiderEquivalency.OrderByDescending(x => x.CertificateDateTime).ToList();
                    int index = -1;
                    list.ForEach(x => x.Index = index++);
                    ReconsiderEquivalencies = new ObservableCollection<ReconsiderEquivalency>(list);
                }                
            }
        }

        async Task GetServiceDetails(string serviceId)
        {
            var response = await ServiceCatalogController.GetServiceDetails(serviceId);
            // When no details come back, the user sees the server error alert and ServiceDetails
            // keeps its previous value.
            if (response == null)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            ServiceDetails = response;
        }

        private async void EquivalencyTapped(object obj)
        {
            try
            {
                // A tap on anything that is not a ReconsiderEquivalency sets this property to null
                // and returns before any server call.
                ReconsiderEquivalency = obj as ReconsiderEquivalency;
                if (ReconsiderEquivalency == null)
                    return;

                CallApi.Show();
                // Eligibility is checked by ApplicationId on every tap, and the loader is hidden
                // as soon as the answer arrives.
                bool isAvailable = await ReconsiderDecisionCertificateEquivalencyController.CheckAvailability(ReconsiderEquivalency.ApplicationId);
                CallApi.Hide();
                if (!isAvailable)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.ReconsiderEquivalencyNotEligible, ApplicationResource.OK);
                    return;
                }
                // Step one opens in edit mode (true) with the stored ids, status and title, and
                // with the tapped item as the equivalency to reconsider.
                await Application.Current.MainPage.Navigation.PushModalAsync(new ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep1(_serviceId, _applicationDraftId, true, _serviceStatus, _backendRequestId, ReconsiderEquivalency,Title));
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }

        }
    }
}
