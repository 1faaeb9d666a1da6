/*
 * Backs a service-search screen. It loads the service catalog through ServiceCatalogBL, turns the
 * distinct service groups into tags, and filters the catalog by a search term into display rows
 * with a localized result count. The constructor starts the tag load and wires the commands.
 * Navigating to the page starts a second fetch that fills the catalog used by loadSearchResults,
 * so a search run before that fetch finishes sees an empty list and returns zero results. Tapping
 * a tag only stores its text in enSearch, while tapping a service checks connectivity and shows an
 * alert for most titles.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Resources;
using JaldeZo.Views;
using Plugin.Connectivity;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class ServiceInquiryViewModel : ViewModelBase
    {
        #region properties

        /// <summary>
        /// Source list for loadSearchResults. It starts empty and is replaced when LoadData
        /// completes, and it is never set to null because a null fetch result becomes an empty
        /// list.
        /// </summary>
        List<ServiceCatalog> _allServiceCatalogs;
        ServiceCatalogBL _serviceCatalgoBl;
        PageNavigationService _navigationService;

        private ServiceCatalog _selectedItem;
        public ServiceCatalog SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        private ICommand _serviceComand;
        public ICommand ServiceComand
        {
            get { return _serviceComand; }
            set
            {
                _serviceComand = value;
                RaisePropertyChanged("ServiceComand");
            }
        }



        #endregion

        #region constructor

        public ServiceInquiryViewModel(PageNavigationService navigationService)
              : base(navigationService: null)
        {
            _navigationService = navigationService;
            _serviceCatalgoBl = new ServiceCatalogBL();
            _allServiceCatalogs = new List<ServiceCatalog>();
            // InitilizeContent starts an async void load that is not awaited, so the constructor
            // returns before Searchkeyword is filled.
            TagSelectedCommand = new Command<string>(HandleTagSelected);
            InitilizeContent();
            SetupCommands();
        }


        private void SetupCommands()
        {
            ServiceComand = new Command<object>(OpenServiceCard);
        }

        #endregion

        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Init runs LoadData only up to its first await, and LoadData is async void, so this
            // await does not wait for the catalog to arrive.
            await Init();
        }

        public async Task Init()
        {
            LoadData();
        }

        public async void OpenServiceCard(object obj)
        {
            if (obj != null)
            {
                // Only string parameters go on; any other type ends the method with no feedback.
                string myViewModel = obj as string;
                if (myViewModel != null)
                {
                    var connectionStat = CrossConnectivity.Current.IsConnected;
                    if (!connectionStat)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK, null);
                        return;
                    }

                    // A title containing either of these two phrases gets no alert, and this
                    // method does nothing more for it; any other title shows the
                    // Serviceconstruction message.
                    if (!myViewModel.Contains("Request for equivalence of educational qualifications Abroad higher education ") && !myViewModel.Contains("Request for equivalence of study certificate transfer classes "))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Serviceconstruction, ApplicationResource.Cancel, null);
                    }
                }
            }
        }

        private async void LoadData()
        {
            try
            {
                // If the fetch throws, the previous list stays in place and the error is only
                // reported.
                _allServiceCatalogs = await _serviceCatalgoBl.GetAllSearchServiceCatalogs() ?? new List<ServiceCatalog>();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        private void InitilizeContent()
        {
            loadMostSearchedServices();
        }

        public ICommand TagSelectedCommand { get; set; }

        /// <summary>
        /// A tag tap arrives as the tag text and only sets enSearch; filtering happens in
        /// loadSearchResults.
        /// </summary>
        private void HandleTagSelected(string keyword)
        {
            // Handle Tag selection here
            enSearch = keyword;
        }


        private ObservableCollection<string> _searchkeyword;
        public ObservableCollection<string> Searchkeyword
        {
            get { return _searchkeyword; }
            set { SetProperty(ref _searchkeyword, value); }
        }

        private List<ServiceInquiry_Model> _mostServices;
        public List<ServiceInquiry_Model> mostServices
        {
            get { return _mostServices; }
            set { SetProperty(ref _mostServices, value); }
        }

        private List<ServiceInquiry_Model> _service_List;
        public List<ServiceInquiry_Model> service_List
        {
            get { return _service_List; }
            set { SetProperty(ref _service_List, value); }
        }


        private string _resultCount;
        public string resultCount
        {
            get { return _resultCount; }
            set { SetProperty(ref _resultCount, value); }
        }

        private bool _ShowlytMostService;
        public bool ShowlytMostService
        {
            get { return _ShowlytMostService; }
            set { SetProperty(ref _ShowlytMostService, value); }
        }




        private bool _ShowlytSearchResults;
        public bool ShowlytSearchResults
        {
            get { return _ShowlytSearchResults; }
            set { SetProperty(ref _ShowlytSearchResults, value); }
        }



        private int _mostServicesCount;
        public int mostServicesCount
        {
            get { return _mostServicesCount; }
            set { SetProperty(ref _mostServicesCount, value); }
        }


        private string _enSearch;
        public string enSearch
        {
            get { return _enSearch; }
            set { SetProperty(ref _enSearch, value); }
        }


        /// <summary>
        /// Matches name case-insensitively as a substring of Text, ServiceKeywords or ServiceGroup,
        /// skipping null fields; name must be non-null or ToLower throws. For example, "pass"
        /// matches a catalog entry with Text "Passport Renewal". It yields one row whose Id comes
        /// from Value and Name from Text, with an empty description and image.
        /// </summary>
        public void loadSearchResults(string name)
        {
            name = name.ToLower();
            var searchResults = _allServiceCatalogs.Where(service =>
                (service.Text != null && service.Text.ToLower().Contains(name)) ||
                (service.ServiceKeywords != null && service.ServiceKeywords.ToLower().Contains(name)) ||
                (service.ServiceGroup != null && service.ServiceGroup.ToLower().Contains(name))
            ).Select(result => new ServiceInquiry_Model
            {
                Id = result.Value,
                Name = result.Text,
                Description = string.Empty,
                ImageUrl = string.Empty,
            });

            service_List = searchResults.ToList();
            // Count() runs the deferred query again over the same catalog, giving for example "1 "
            // followed by the localized Results word.
            resultCount = $"{searchResults.Count()} {ApplicationResource.Results}";
        }


        private async void loadMostSearchedServices()
        {
            try
            {
                var services = await _serviceCatalgoBl.GetAllSearchServiceCatalogs() ?? new List<ServiceCatalog>();
                // Distinct non-empty ServiceGroup values become the tags. For example, groups Edu,
                // null, Edu and Health give Edu and Health, and the default Distinct comparison is
                // case-sensitive.
                Searchkeyword = new ObservableCollection<string>(services.Select(x => x.ServiceGroup).Where(x => !string.IsNullOrEmpty(x)).Distinct());
                mostServicesCount = Searchkeyword.Count;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
