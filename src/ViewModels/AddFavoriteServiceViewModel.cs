/*
 * Lets the user mark catalog services as favorites or unmark them. When the view appears, the
 * service catalog is fetched once and grouped two ways: by service group into Group, and by
 * department into ServiceGroupedUIs sorted by header. Services whose ProductNumber is already in
 * FavouritesList get a gold star. Tapping a service toggles it: AddFavorite calls the favorites
 * API and appends the service with its returned id, while RemoveFavorite deletes by FavoriteId and
 * clears the star. FavouritesList is the caller's collection, so the caller sees these changes,
 * and each successful change is followed by a StatusChanged message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.WebRequests;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public  class AddFavoriteServiceViewModel : newBaseViewModel
    {
        #region -----------Properties-----------

        #region private members
        /// <summary>
        /// Distinct service group names; while this is null or empty, GetServiceLevelData fetches
        /// the catalog.
        /// </summary>
        ObservableCollection<ServicessLevelUIModel> group = new ObservableCollection<ServicessLevelUIModel>();

        string _txtServiceKeywords;
        string _txtSearchKeyWord = "";
        bool _isShow;

        bool _IsServiceEmpty;
        bool isBusy;
        ObservableCollection<NewServiceUIModel> _favouritesList;
        /// <summary>
        /// Working list rebuilt on each fetch before being sorted into ServiceGroupedUIs.
        /// </summary>
        List<ServiceGroupUI> serviceGroupedUI = new List<ServiceGroupUI>();

        ObservableCollection<ServiceGroupUI> serviceGroupedUIs;

        private ServicessLevelUIModel _activeItem;

        private int _serviceid;

        private IServiceCatalogWebRequest _iserviceCatalogWebRequest;

        #endregion

        #region public properterties
        /// <summary>
        /// Bound to a service tap; toggles that service's favorite state.
        /// </summary>
        public ICommand OtherServiceTappedCommand { get; set; }
        /// <summary>
        /// Bound to a remove action on a favorites entry and expects a NewServiceUIModel parameter.
        /// </summary>
        public ICommand RemoveServiceFromFavorite { get; set; }
        public ObservableCollection<ServicessLevelUIModel> Group
        {
            get => group;
            set
            {
                group = value;
                NotifyPropertyChanged("Group");
            }
        }
        public string TxtSearchKeyWord
        {
            get
            {
                return _txtSearchKeyWord;
            }
            set
            {
                _txtSearchKeyWord = value;
                NotifyPropertyChanged("TxtSearchKeyWord");
            }
        }
        public string TxtServiceKeywords
        {
            get { return _txtServiceKeywords; }
            set
            {
                _txtServiceKeywords = value;
                NotifyPropertyChanged("TxtServiceKeywords");
            }
        }
        
        public bool IsShow
        {
            get
            {
                return _isShow;
            }
            set
            {
                _isShow = value;
                NotifyPropertyChanged("IsShow");
            }
        }
        public bool IsServiceEmpty
        {
            get
            {
                return _IsServiceEmpty;
            }

            set
            {
                _IsServiceEmpty = value;
                NotifyPropertyChanged("IsServiceEmpty");
            }
        }
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value);
            }
        }
        
        public ObservableCollection<NewServiceUIModel> FavouritesList
        {
            get => _favouritesList; set
            {
                SetProperty(ref _favouritesList, value);
            }
        }
        
        /// <summary>
        /// Gives 180 only on iOS with Arabic saved; for example, Android in Arabic or iOS in
        /// English give 0.
        /// </summary>
        public int RotationLanguage => (Device.RuntimePlatform == Device.iOS && Settings.SavedLanguage == "ar") ? 180 : 0;

        public ObservableCollection<ServiceGroupUI> ServiceGroupedUIs
        {
            get => serviceGroupedUIs; set
            {
                SetProperty(ref serviceGroupedUIs, value);
            }
        }

        #endregion
        #endregion


        #region -----------Constructor-----------
        /// <summary>
        /// favouritesList is kept by reference, so every add or remove made here changes the
        /// caller's collection.
        /// </summary>
        public AddFavoriteServiceViewModel(ObservableCollection<NewServiceUIModel> favouritesList
                                             ,IServiceCatalogWebRequest iserviceCatalogWebRequest = null)
        {
            FavouritesList = favouritesList;
            // Falls back to the shared ServiceCatalogWebRequest.Instance when no request object is
            // injected.
            _iserviceCatalogWebRequest = iserviceCatalogWebRequest ?? ServiceCatalogWebRequest.Instance;
            IsServiceEmpty = false;
            SetupCommands();
        }
        #endregion


        #region -----------Methods-----------

        #region private methodst

        void SetupCommands()
        {
            // Both commands take the bound object and cast it inside their handlers.
            OtherServiceTappedCommand = new Command<object>(AddServiceInFavoriteList);
            RemoveServiceFromFavorite = new Command<object>(RemoveServiceFromFavoriteTapped);

        }
        private void RemoveServiceFromFavoriteTapped(object obj)
        {
            var servicesCatalogModel = obj as NewServiceUIModel;
            RemoveFavorite(servicesCatalogModel);
        }
        /// <summary>
        /// Deletes the server-side favorite, then mirrors the change locally: it clears the star on
        /// the matching catalog entry and removes the entry from FavouritesList. Without a
        /// FavoriteId, nothing is sent and nothing changes.
        /// </summary>
        private async void RemoveFavorite(NewServiceUIModel servicesCatalogModel)
        {
            if (string.IsNullOrWhiteSpace(servicesCatalogModel.FavoriteId))
            {
                return;
            }
            try
            {
                CallApi.Show();

                // The API call runs off the UI thread, so changes to UI-bound collections are
                // marshalled back with BeginInvokeOnMainThread.
                await Task.Run(async () =>
                {


                    if (await FavoriteController.RemoveFavorite(servicesCatalogModel.FavoriteId.ToString()))
                    {
                        // Finds the first department group holding this ProductNumber, then the
                        // entry inside it. Both lookups yield null when the service is not in the
                        // catalog.
                        var service = ServiceGroupedUIs.FirstOrDefault(x => x.FirstOrDefault(y => y.ProductNumber == servicesCatalogModel.ProductNumber) != null)?.FirstOrDefault(x => x.ProductNumber == servicesCatalogModel.ProductNumber);
                        if (service != null)
                        {
                            service.IsFavorite = false;
                            service.StarImage = null;
                        }

                        var item = FavouritesList.FirstOrDefault(x => x.ProductNumber == servicesCatalogModel.ProductNumber);
                        if (item != null)
                        {
                            // FavouritesList drives the UI through its collection-change events,
                            // so it is changed on the main thread.
                            Device.BeginInvokeOnMainThread(() => FavouritesList.Remove(item));
                        }

                        // Tells other listeners that favorites changed after a successful removal.
                        Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<AddFavoriteServiceViewModel>(this, "StatusChanged"));

                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    }

                    // Hidden inside the task on both the success and the failure path; the catch
                    // below hides it when an exception escapes.
                    CallApi.Hide();
                });
            }
            catch (Exception)
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Toggles on ProductNumber: a service not yet in FavouritesList is added. Otherwise the
        /// FavouritesList entry, not the tapped object, is passed on, since RemoveFavorite needs
        /// that entry's FavoriteId.
        /// </summary>
        void AddServiceInFavoriteList(object obj)
        {
            try
            {
                if (obj != null)
                {
                    NewServiceUIModel serviceUI = obj as NewServiceUIModel;
                    if (serviceUI != null)
                    {
                        var item = FavouritesList.FirstOrDefault(x => x.ProductNumber == serviceUI.ProductNumber);
                        if (item == null)
                        {
                            AddFavorite(serviceUI);
                        }
                        else
                        {
                            RemoveFavorite(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// A non-empty response is taken as the new favorite's id and stored on the service so a
        /// later removal can send it. An empty one shows the error alert and leaves the service
        /// unchanged.
        /// </summary>
        private async void AddFavorite(NewServiceUIModel serviceUI)
        {
            CallApi.Show();
            await Task.Run(async () =>
            {
                // Name carries the service name and Url carries the product number.
                var response = await FavoriteController.AddFavorite(new FavoriteCreateModel()
                {
                    Name = serviceUI.ServiceName,
                    Url = serviceUI.ProductNumber,
                    Type = 1,
                });

                if (string.IsNullOrEmpty(response))
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                }
                else
                {
                    serviceUI.StarImage = "gold_star.png";
                    serviceUI.IsFavorite = true;
                    serviceUI.FavoriteId = response;
                    // The add and the notification run together on the main thread, so
                    // StatusChanged is sent after the service is already in FavouritesList.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FavouritesList.Add(serviceUI);
                        MessagingCenter.Send<AddFavoriteServiceViewModel>(this, "StatusChanged");
                    });
                }

                CallApi.Hide();
            });
        }
        /// <summary>
        /// Fetches and groups the catalog only while Group is null or empty, so later appearances
        /// reuse the loaded data. When offline, it shows an alert and pops the modal page instead.
        /// </summary>
        private async Task GetServiceLevelData()
        {
            try
            {
                if (!ValidationUtils.IsConnected)
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    await Navigation.PopModalAsync();
                    return;
                }
                if (Group == null || Group.Count == 0)
                {
                    IsBusy = true;

                    var response = await ServiceCatalogController.GetServices(false);

                    if (response != null && response.Count>0)
                    {
                        // Group gets one entry per distinct ServiceGroupName.
                        var groupedServices = response.GroupBy(x => x.ServiceGroupName);

                        var list = groupedServices //conversion
                                    .Select(x => x.Key);
                        Group = new ObservableCollection<ServicessLevelUIModel>(ServicessLevelUIModel.GetListUiFromJsonModel(list)
                                                                                   );

                        // ServiceGroupedUIs gets one section per Department. For example, services
                        // in departments B, A, B give two sections, one holding two services and
                        // one holding one.
                        var serviceGroupedPerDepartment = response.GroupBy(x => x.Department).ToList();


                        serviceGroupedUI = new List<ServiceGroupUI>();

                        foreach (var item in serviceGroupedPerDepartment)
                        {
                            var serviceCatalogModellist = item.ToList();

                            if(!serviceCatalogModellist.Any())
                                continue;

                            serviceGroupedUI.Add(new ServiceGroupUI(item.Key, serviceCatalogModellist));

                            
                        }
                        // Sections are ordered by HeaderName before being published.
                        ServiceGroupedUIs = new ObservableCollection<ServiceGroupUI>(serviceGroupedUI.OrderBy(x=>x.HeaderName));

                        // Stars are reset only when favorites exist; with none, entries keep the
                        // StarImage they were built with. Example: favorites {A1} with catalog A1
                        // and B2 give A1 a gold star and B2 none.
                        if (FavouritesList != null && FavouritesList.Count>0)
                        {
                            // This is a lazy query, so it is re-read from FavouritesList for each
                            // Contains check below.
                            var productNumbers = FavouritesList.Select(x => x.ProductNumber);

                            foreach (var servicessGroup in ServiceGroupedUIs)
                            {
                                foreach (var item in servicessGroup)
                                {
                                    // IsFavorite is cleared for every entry here, and only
                                    // StarImage reflects the favorites.
                                    item.IsFavorite = false;
                                    if (productNumbers.Contains(item.ProductNumber))
                                        item.StarImage = "gold_star.png";
                                    else
                                        item.StarImage = null;
                                }
                            }
                        }



                    }
                    // Also reached when the fetch returned nothing; Group then stays empty, so the
                    // next appearance tries again.
                    IsBusy = false;
                }
            }
            catch (Exception)
            {
                // The exception is swallowed here after the loading indicator is hidden on the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
            }
        }


        #endregion

        #region public methods
        /// <summary>
        /// As an async void override, no caller can observe exceptions, so any that escape
        /// GetServiceLevelData are reported here.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            try
            {
                await GetServiceLevelData();
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);
            }
        }
        #endregion



        #endregion
    }
}
