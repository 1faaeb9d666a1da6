/*
 * Loads the service catalog the first time the view appears, with no department list yet, and lets
 * the user search it. The full result is kept in AllServiceData; ServiceList holds what is shown.
 * MostServiceList holds each distinct department name for use as tags. Picking a tag only fills
 * the keyword. SearchCommand then filters AllServiceData into a new ServiceList and updates the
 * result count and empty flag.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.WebRequests;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class SearchViewModel : newBaseViewModel 
    {
        string _resultCount;
        bool isBusy;
        bool isEmpty;

        ObservableCollection<string> mostServiceList = new ObservableCollection<string>();
        ObservableCollection<NewServiceUIModel> serviceList = new ObservableCollection<NewServiceUIModel>();
        ObservableCollection<NewServiceUIModel> allServiceData = new ObservableCollection<NewServiceUIModel>();
        string _txtSearchKeyWord = "";

        ServicessLevelUIModel _activeItem;

        int _serviceid = 0;

        /// <summary>
        /// Falls back to the shared ServiceCatalogWebRequest instance when the constructor gets no
        /// implementation.
        /// </summary>
        IServiceCatalogWebRequest _iserviceCatalogWebRequest;


        #region Properties
        public ICommand SelectedCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand SelectedTagCommand { get; set; }
        public ObservableCollection<string> MostServiceList
        {
            get { return mostServiceList; }
            set
            {
                mostServiceList = value;
                NotifyPropertyChanged(nameof(MostServiceList));
            }
        }
        public ObservableCollection<NewServiceUIModel> ServiceList 
        {
            get { return serviceList; }
            set
            {
                serviceList = value;
                NotifyPropertyChanged(nameof(ServiceList));
            }
        }
        public ObservableCollection<NewServiceUIModel> AllServiceData 
        {
            get { return allServiceData; }
            set
            {
                allServiceData = value;
                NotifyPropertyChanged(nameof(AllServiceData));
            }
        }

        public string TxtSearchKeyWord
        {
            get { return _txtSearchKeyWord; }
            set
            {
                _txtSearchKeyWord = value;
                NotifyPropertyChanged(nameof(TxtSearchKeyWord));
            }
        }
        public string ResultCount
        {
            get { return _resultCount; }
            set
            {
                _resultCount = value;
                NotifyPropertyChanged(nameof(ResultCount));
            }
        }
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
            set { SetProperty(ref isEmpty, value); }
        }

        #endregion Properties
        public SearchViewModel(IServiceCatalogWebRequest iserviceCatalogWebRequest = null)
        {

            _iserviceCatalogWebRequest = iserviceCatalogWebRequest ?? ServiceCatalogWebRequest.Instance;

            SetupCommands();
        }
        void SetupCommands()
        {

            SearchCommand = new Command(SearchMethod);
            SelectedTagCommand = new Command(SelectedTagMethod);
        }

        /// <summary>
        /// Only string parameters are copied into the keyword; anything else is ignored. No search
        /// runs here.
        /// </summary>
        void SelectedTagMethod(object obj)
        {
            if (obj != null)
            {
                var text = obj as string;
                if (text != null)
                {
                    TxtSearchKeyWord = text;
                }

            }

        }
        /// <summary>
        /// An empty keyword leaves the current list and count as they are. Otherwise the keyword
        /// and six fields of each service are lowercased and matched by substring. For example,
        /// "Visa" becomes "visa" and matches a ServiceName of "Student Visa". A match in any one
        /// field includes the service.
        /// </summary>
        void SearchMethod(object obj)
        {
            if (!string.IsNullOrEmpty(TxtSearchKeyWord))
            {
                string searchKeyWord = TxtSearchKeyWord.ToLower();
                var filteredList = AllServiceData.Where(service => (service.Department.ToLower().Contains(searchKeyWord) ||
                service.ServiceName.ToLower().Contains(searchKeyWord) ||
                service.ServiceGroupName.ToLower().Contains(searchKeyWord)
                || service.ServiceName_Search.ToLower().Contains(searchKeyWord)
                || service.ServiceGroupName_Search.ToLower().Contains(searchKeyWord)
                || service.Department_Search.ToLower().Contains(searchKeyWord)));
                // A new collection replaces ServiceList rather than changing it in place.
                // AllServiceData stays complete for later searches.
                ServiceList = new ObservableCollection<NewServiceUIModel>(filteredList.ToList());
                ResultCount = $"{filteredList.Count()} {ApplicationResource.Results}";
                IsEmpty = !ServiceList.Any();
            }

        }



        async void CloseMethod(object obj)
        {

            await App.Current.MainPage.Navigation.PopModalAsync();
        }


        /// <summary>
        /// Fetches the services and groups them by Department, so MostServiceList gets each
        /// department once, in order of first appearance. ServiceList and AllServiceData each get
        /// their own collection from the same results. An empty result or any exception shows the
        /// no-data alert, and the finally block hides the busy indicator on every path.
        /// </summary>
        async Task GetMostServiceData()
        {

            try
            {
                CallApi.Show(null);


                var results = await API.Controllers.ServiceCatalogController.GetServices(false);
                if (!results.Any())
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Nodata, ApplicationResource.OK, null);
                    return;
                }

                var AllDepartments = results.GroupBy(x => x.Department);
                MostServiceList = new ObservableCollection<string>(AllDepartments.Select(x => x.Key));
                ServiceList = new ObservableCollection<NewServiceUIModel>(results);
                AllServiceData = new ObservableCollection<NewServiceUIModel>(results);

                CallApi.Hide();
            }
            catch (Exception ex)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Nodata, ApplicationResource.OK, null);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }
        /// <summary>
        /// A load happens only while MostServiceList is empty. The field starts as an empty
        /// collection, so the first appearance loads. If a load returns nothing, the list stays
        /// empty and the next appearance tries again. A null list gives a null Count, which is not
        /// equal to 0, so no load happens.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            if (MostServiceList?.Count == 0)
            {
                await GetMostServiceData();
            }

        }
    }
}
