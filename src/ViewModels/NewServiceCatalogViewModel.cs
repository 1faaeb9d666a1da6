/*
 * Drives a service catalog screen: on first appearance it downloads the services, keeps an
 * unfiltered per-department master list, and derives from it the selectable service levels and the
 * department keywords. Level selection (ChangeStatus, then Filterdata) and the search panel
 * (SearchMethod) both rebuild ServiceGroupedUIs from that master list rather than from the groups
 * currently shown, so filters never compound across calls. ServiceGroupUI is the per-department
 * group bound to the list; it carries its header and a text-to-speech command. The open and close
 * commands share the IsClicked flag so that a double tap pushes or pops only one modal.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class NewServiceCatalogViewModel : newBaseViewModel
    {
        private ObservableCollection<Grouping<ServiceCatalogListUiModel, ServiceCatalogUiModel>> savedGroup = new ObservableCollection<Grouping<ServiceCatalogListUiModel, ServiceCatalogUiModel>>();
        public ICommand SelectedCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand OpenServiceCommand { get; set; }
        public ICommand HideGrideCommand { get; set; }

        public ObservableCollection<Grouping<ServiceCatalogListUiModel, ServiceCatalogUiModel>> SavedGroup
        {
            get =>
                savedGroup;
            set
            {
                savedGroup = value;
                NotifyPropertyChanged("SavedGroup");
            }
        }
        private ObservableCollection<Grouping<ServiceCatalogListUiModel, ServiceCatalogUiModel>> itemList = new ObservableCollection<Grouping<ServiceCatalogListUiModel, ServiceCatalogUiModel>>();
        public ObservableCollection<Grouping<ServiceCatalogListUiModel, ServiceCatalogUiModel>> ItemList
        {
            get => itemList;
            set
            {
                itemList = value;
                NotifyPropertyChanged("ItemList");
            }
        }

        private ObservableCollection<ServicessLevelUIModel> group = new ObservableCollection<ServicessLevelUIModel>();
        public ObservableCollection<ServicessLevelUIModel> Group
        {
            get =>
                group;
            set { group = value; NotifyPropertyChanged("Group"); }
        }

        private ServicessLevelUIModel _SelectedGroup;

        public ServicessLevelUIModel SelectedGroup
        {
            get => _SelectedGroup;
            set
            {
                SetProperty(ref _SelectedGroup, value);
            }
        }


        private ServicessLevelUIModel _selectedLevel = new ServicessLevelUIModel();
        public ServicessLevelUIModel SelectedLevel
        {
            get => _selectedLevel;
            set
            {
                _selectedLevel = value;
                NotifyPropertyChanged("SelectedLevel");
            }
        }


        private ObservableCollection<string> keyWordList = new ObservableCollection<string>();

        public ObservableCollection<string> KeyWordList
        {
            get => keyWordList;
            set
            {
                keyWordList = value;
                NotifyPropertyChanged("KeyWordList");
            }
        }


        private ObservableCollection<ServiceCatalogUiModel> serviceCatalog = new ObservableCollection<ServiceCatalogUiModel>();
        public ObservableCollection<ServiceCatalogUiModel> ServiceCatalog
        {
            get => serviceCatalog;
            set
            {
                serviceCatalog = value;
                NotifyPropertyChanged("ServiceCatalog");
            }
        }

        private ServiceCatalogListUiModel serviceCatalogList = new ServiceCatalogListUiModel();
        public ServiceCatalogListUiModel ServiceCatalogList
        {
            get => serviceCatalogList;
            set
            {
                serviceCatalogList = value;
                NotifyPropertyChanged("ServiceCatalogList");
            }
        }

        private string _txtSearchKeyWord = "";
        public string TxtSearchKeyWord
        {
            get => _txtSearchKeyWord;
            set
            {
                _txtSearchKeyWord = value;
                NotifyPropertyChanged("TxtSearchKeyWord");
            }
        }

        private string _txtServiceKeywords;
        public string TxtServiceKeywords
        {
            get => _txtServiceKeywords;
            set
            {
                _txtServiceKeywords = value;
                NotifyPropertyChanged("TxtServiceKeywords");
            }
        }

        private bool _isShow;
        public bool IsShow
        {
            get => _isShow;
            set
            {
                _isShow = value;
                NotifyPropertyChanged("IsShow");
            }
        }

        private bool _IsServiceEmpty;
        public bool IsServiceEmpty
        {
            get => _IsServiceEmpty;
            set
            {
                _IsServiceEmpty = value;
                NotifyPropertyChanged("IsServiceEmpty");
            }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                SetProperty(ref isBusy, value); ;
            }
        }

        /// <summary>
        /// Unfiltered master list built by GetServiceLevelData, one entry per department; every
        /// filter copies from it, and ServiceGroupedUIs holds only the shown result.
        /// </summary>
        private List<ServiceGroupUI> serviceGroupedUI = new List<ServiceGroupUI>();

        private ObservableCollection<ServiceGroupUI> serviceGroupedUIs;
        public ObservableCollection<ServiceGroupUI> ServiceGroupedUIs
        {
            get => serviceGroupedUIs;
            set
            {
                SetProperty(ref serviceGroupedUIs, value);
            }
        }

        /// <summary>
        /// Level whose ImageURL currently holds the Active form; ChangeStatus reverts it before
        /// highlighting the next level.
        /// </summary>
        ServicessLevelUIModel _activeItem;
        /// <summary>
        /// Level id applied once data has loaded; the default of 1 makes Filterdata show every
        /// department unfiltered.
        /// </summary>
        private int _serviceid;
        private IServiceCatalogWebRequest _iserviceCatalogWebRequest;

        /// <summary>
        /// Uses the shared ServiceCatalogWebRequest instance when none is injected. Group is still
        /// empty here, so SelectedLevel starts out null until ChangeStatus or SearchMethod sets it.
        /// </summary>
        public NewServiceCatalogViewModel(IServiceCatalogWebRequest iserviceCatalogWebRequest = null, int serviceid = 1)
        {
            _iserviceCatalogWebRequest = iserviceCatalogWebRequest ?? ServiceCatalogWebRequest.Instance;
            _serviceid = serviceid;
            IsServiceEmpty = false;
            SelectedLevel = Group.FirstOrDefault();
            SetupCommands();
        }

        private void SetupCommands()
        {
            SelectedCommand = new Command<object>(ChangeStatus);
            CloseCommand = new Command(CloseMethod);
            SearchCommand = new Command(SearchMethod);
            HideGrideCommand = new Command(HideGrideMethod);
            OpenServiceCommand = new BaseCommandHandler<NewServiceUIModel>(OpenServiceMethod, () => { return CommonUtils.IsNavigating; });
        }

        /// <summary>
        /// Toggles IsShow and discards any search result, restoring every department sorted by
        /// header, then recomputes the empty flag from that list.
        /// </summary>
        private void HideGrideMethod(object obj)
        {
            IsShow = !IsShow;
            ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(serviceGroupedUI.OrderBy(x => x.HeaderName));
            IsServiceEmpty = !ServiceGroupedUIs.Any();
        }

        /// <summary>
        /// IsClicked blocks a second push while the first is in flight; a null selection returns
        /// after calling CheckClickable, just as the normal path does.
        /// </summary>
        private async void OpenServiceMethod(NewServiceUIModel selected)
        {
            if (!IsClicked)
            {
                IsClicked = true;
                if (selected == null)
                {
                    CheckClickable();
                    return;
                }
                await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceCard(selected.ServiceCardId, null, selected), false);
            }
            CheckClickable();
        }

        /// <summary>
        /// Applies three filters in turn to a copy of the master list: department keyword, then
        /// service level, then service name text. Example: departments A {s1 at level L1, s2 at L2}
        /// and B {s3 at L2}, with level L2 and text s3, give A {s2}, B {s3}, then A {} and B {s3};
        /// the empty A is then removed, leaving only B.
        /// </summary>
        private void SearchMethod(object obj)
        {
            try
            {
                IsServiceEmpty = false;
                // If no level has been chosen yet, the first level is used; it stays null when
                // nothing has loaded.
                if (SelectedLevel?.Name == null)
                {
                    SelectedLevel = Group.FirstOrDefault();
                }
                List<ServiceGroupUI> copyService = new List<ServiceGroupUI>(serviceGroupedUI);
                if (!string.IsNullOrEmpty(TxtServiceKeywords))
                {
                    // The localized All entry keeps every department; any other keyword keeps the
                    // departments whose header contains it, ignoring case.
                    copyService = TxtServiceKeywords == ApplicationResource.All ? new List<ServiceGroupUI>(serviceGroupedUI).ToList() : serviceGroupedUI.Where(x => x.HeaderName.ToLower().Contains(TxtServiceKeywords.ToLower())).ToList();

                }

                if (!string.IsNullOrEmpty(SelectedLevel?.Name))
                {
                    // A level named any, in any casing, skips level filtering.
                    if (SelectedLevel?.Name.ToLower() != ApplicationResource.any.ToLower())
                    {
                        List<ServiceGroupUI> copySelectedKeyService = new List<ServiceGroupUI>();
                        foreach (var item in copyService)
                        {
                            // Departments are kept here even when this leaves them empty; the
                            // empty ones are removed after the text filter.
                            copySelectedKeyService.Add(new ServiceGroupUI(item.HeaderName, item.Where(x => x.ServiceGroupName == SelectedLevel.Name).ToList()));
                        }
                        if (copySelectedKeyService.Any())
                        {
                            copyService = new List<ServiceGroupUI>(copySelectedKeyService);
                        }
                        else
                        {
                            copyService = new List<ServiceGroupUI>();
                        }
                    }
                }

                if (!string.IsNullOrEmpty(TxtSearchKeyWord))
                {
                    // Builds new groups rather than filtering in place, so the groups in the
                    // master list are never changed.
                    copyService = copyService.Select(x => new ServiceGroupUI(x.HeaderName, x.Where(y => y.ServiceName.ToLower().Contains(TxtSearchKeyWord.ToLower())).ToList())).ToList();
                }
                // Drops departments that any of the filters above left with no services.
                copyService.RemoveAll(x => !x.Any());
                ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(copyService.OrderBy(x => x.HeaderName));
                IsServiceEmpty = !ServiceGroupedUIs.Any();
                IsShow = !IsShow;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                // On any failure the unfiltered master list is shown, in load order rather than
                // sorted.
                ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(serviceGroupedUI);
            }

        }

        /// <summary>
        /// Shares the IsClicked guard with OpenServiceMethod so that repeated taps pop only one
        /// modal.
        /// </summary>
        private async void CloseMethod(object obj)
        {
            if (!IsClicked)
            {
                IsClicked = true;
                await Navigation.PopModalAsync();
            }
            CheckClickable();
        }

        /// <summary>
        /// Skipped while a load is running and whenever Group already holds levels, so the request
        /// runs only until levels have loaded.
        /// </summary>
        private async Task GetServiceLevelData()
        {
            if (IsBusy) return;
            if (!ValidationUtils.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                // With no connection the modal is dismissed after the alert.
                await Navigation.PopModalAsync();
                return;
            }

            if (Group == null || Group.Count == 0)
            {
                IsBusy = true;
                try
                {
                var rawData = await ServiceCatalogController.GetServices(false);
                // Each distinct ServiceGroupName becomes one selectable level.
                var services = rawData.GroupBy(x => x.ServiceGroupName).Select(x => x.Key);
                Group = new ObservableCollection<ServicessLevelUIModel>(ServicessLevelUIModel.GetListUiFromJsonModel(services));
                // Each department becomes one header group in the master list.
                var depts = rawData.GroupBy(x => x.Department).ToList();
                serviceGroupedUI = new List<ServiceGroupUI>();
                foreach (var dept in depts)
                {
                    var temp = dept.ToList();
                    if (temp.Any())
                    {
                        serviceGroupedUI.Add(new ServiceGroupUI(dept.Key, temp));
                    }

                    // Added to the backing field without notification; the view sees the sorted,
                    // de-duplicated copy assigned below.
                    keyWordList.Add(dept.Key);
                }
                ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(serviceGroupedUI.OrderBy(x => x.HeaderName));
                KeyWordList = new ObservableCollection<string>(keyWordList.Distinct().OrderBy(x => x).ToList());
                // The All entry is read in the culture of the saved language and is always placed
                // first.
                var allString = ApplicationResource.ResourceManager.GetString("All", new System.Globalization.CultureInfo(Settings.SavedLanguage));
                KeyWordList.Insert(0, allString);
                ChangeStatus(_serviceid);
                }
                finally
                {
                    // Reset even when the request throws, so a later appearance can retry; the
                    // exception itself goes on to OnViewAppearing.
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Acts only on int parameters and ignores anything else. It unselects every level, selects
        /// the level with the matching id, filters the list to it, and swaps that level's ImageURL
        /// from the Inactive form to the Active form while swapping the previous level back. If no
        /// level has the id, SelectedGroup is null, Filterdata throws, and the server error dialog
        /// is shown.
        /// </summary>
        public void ChangeStatus(object obj)
        {
            try
            {
                if (obj != null && obj is int)
                {
                    int id = (int)obj;
                    // ToList forces the lazy Select to run, so the IsSelected reset reaches every
                    // level.
                    Group.Select(x => { x.IsSelected = false; return x; }).ToList();
                    SelectedGroup = Group.FirstOrDefault(x => x.id == id);
                    Filterdata(SelectedGroup);
                    if (_activeItem != null)
                    {
                        _activeItem.IsSelected = false;
                        _activeItem.ImageURL = _activeItem.ImageURL.Replace("Active", "Inactive");
                    }

                    SelectedGroup.ImageURL = SelectedGroup.ImageURL.Replace("Inactive", "Active");
                    SelectedGroup.IsSelected = true;
                    _activeItem = SelectedGroup;
                    SelectedLevel = Group.Where(x => x.id == SelectedGroup.id).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Level id 1 shows every department. Any other level keeps, in each department, only the
        /// services whose ServiceGroupName equals the level Name, and leaves out departments with
        /// none. The result is sorted by header.
        /// </summary>
        public void Filterdata(ServicessLevelUIModel serviceLevel)
        {
            if (serviceLevel.id == 1)
            {
                ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(serviceGroupedUI.OrderBy(x => x.HeaderName));
            }
            else
            {
                var copyService = new List<ServiceGroupUI>();
                foreach (var item in serviceGroupedUI)
                {
                    var temp = item.Select(x => x).Where(x => x.ServiceGroupName == serviceLevel.Name).ToList();
                    if (temp.Any())
                    {
                        copyService.Add(new ServiceGroupUI(item.HeaderName, temp));
                    }
                }
                ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(copyService.OrderBy(x => x.HeaderName));
            }
        }

        /// <summary>
        /// Load failures are reported here because this async void handler cannot pass exceptions
        /// to its caller.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            try
            {
                await GetServiceLevelData();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }

    /// <summary>
    /// One department's services as a list, with HeaderName serving as the group header for grouped
    /// list binding.
    /// </summary>
    public class ServiceGroupUI : List<NewServiceUIModel>
    {
        public string HeaderName { get; private set; }
        public ServiceGroupUI(string headerName, List<NewServiceUIModel> services)
            : base(services)
        {
            HeaderName = headerName;
        }

        /// <summary>
        /// A new command is created on each read. When Settings.IsListening is set, it stops any
        /// speech in progress and then speaks the parameter if it is a non-empty string; any other
        /// parameter only stops speech.
        /// </summary>
        public ICommand TextToSpeechCommand
        {
            get => new Command((obj) =>
            {
                if (Settings.IsListening)
                {
                    if (DependencyService.Get<Interfaces.ITextToSpeech>().IsSpeaking())
                    {
                        DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
                    }

                    if (obj != null)
                    {
                        string text = obj as string;
                        if (text != null && !string.IsNullOrEmpty(text))
                        {
                            DependencyService.Get<Interfaces.ITextToSpeech>().Speak(text);
                        }
                    }
                }
            });
        }
    }
}
