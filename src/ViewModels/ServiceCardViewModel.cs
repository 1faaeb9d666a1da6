/*
 * Loads one service card's average rating and the user's favorite state, and lets the user rate
 * the service and toggle it as a favorite. Init records the service id, takes the card model from
 * the caller or fetches it by id, reads and rounds the rating, and, for a logged-in user, matches
 * the favorites list against the product number. Add and remove favorite pass the favorite record
 * id between them through _productNumber and newServiceUI.FavoriteId, and both send
 * "StatusChanged" through MessagingCenter on success. The rating value shared by the tap, send and
 * load paths is _serviceRatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model.API_models;
using JaldeZo.ViewModels;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class ServiceCardViewModel : ViewModelBase
    {
        private int _serviceId;
        /// <summary>
        /// Holds a favorite record id, either returned by AddFavorite or found during removal, not
        /// the service's product number; HandleRemoveFavorite uses it before any lookup.
        /// </summary>
        private string _productNumber = string.Empty;
        public NewServiceUIModel newServiceUI = null;
        public PageNavigationService _navigationService;
        private int _serviceRatting;
        public ICommand RattingCommand { get; set; }
        public ICommand AddFavoriteCommand { get; set; }
        public ICommand RemoveFavoriteCommand { get; set; }
        public DelegateCommand UpdateFavoriteCommand { get; set; }
        public int ServiceRatting
        {
            get => _serviceRatting;
            set
            {
                _serviceRatting = value;
                RaisePropertyChanged("ServiceRatting");
            }
        }
        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private bool isBusyTitle;
        public bool IsBusyTitle
        {
            get { return isBusyTitle; }
            set { SetProperty(ref isBusyTitle, value); }
        }
        private bool isFavorite;
        public bool IsFavorite
        {
            get { return isFavorite; }
            set
            {
                SetProperty(ref isFavorite, value);
            }
        }
        public DelegateCommand SendRatingCommand { get; set; }
        /// <summary>
        /// Null goes to the base constructor and the navigation service is kept in this class's own
        /// field; the update-favorite command is built with a null can-execute delegate.
        /// </summary>
        public ServiceCardViewModel(PageNavigationService navigationService) : base(null)
        {
            _navigationService = navigationService;
            RattingCommand = new Command(HandleRatting);
            SendRatingCommand = new BaseCommandHandler(() => HandleSendRating(), () => CommonUtils.IsNavigating);
            AddFavoriteCommand = new Command(HandleAddFavorite);
            RemoveFavoriteCommand = new Command(HandleRemoveFavorite);
            UpdateFavoriteCommand = new BaseCommandHandler(() => UpdateFavoriteCommandExecute(), null);
        }
        public async Task Init(int serviceId, NewServiceUIModel newServiceUI = null)
        {
            try
            {
                _serviceId = serviceId;
                // The id is stored first, but any rating above zero, from an earlier Init or from
                // a tap through RattingCommand, makes the call return before loading anything
                // else.
                if (this.ServiceRatting > 0)
                {
                    return;
                }

                // A model passed by the caller skips the catalog lookup by card id.
                if (newServiceUI != null)
                {
                    this.newServiceUI = newServiceUI;
                }
                else
                {
                    this.newServiceUI = await ServiceCatalogController.GetServiceByCardId(serviceId);
                }

                IsBusy = true;
                ServiceRatingApiModel resulte = await CallApi.GetServiceRating(_serviceId);
                // The status is lowercased before comparing, so "Success" or "SUCCESS" passes; a
                // null Status throws and is reported by the catch.
                if (resulte.Status.ToLower() != "success")
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    CallApi.Hide();
                    return;
                }
                // Math.Round uses banker's rounding by default: 3.5 gives 4, 2.5 gives 2, 3.6
                // gives 4; a missing ServiceCardRating or Rating gives 0.
                var rate = (int)Math.Round(resulte.ServiceCardRating?.Rating ?? 0);
                ServiceRatting = rate;

                // When the user is not logged in, IsFavorite keeps whatever value it already had.
                if (Settings.ISLogedIn)
                {
                    var result = await CheckServiceIsFavorite(this.newServiceUI?.ProductNumber);

                    IsFavorite = result;
                }
                IsBusy = false;
                return;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return;
            }
            finally
            {
                // IsBusy is cleared on every path, including the early error return and caught
                // exceptions.
                IsBusy = false;
            }
        }
        private void HandleRatting(object rate)
        {
            // The command parameter is converted as an object: the string "4" or a boxed 4 both
            // give 4, null gives 0, and a non-numeric string throws.
            ServiceRatting = Convert.ToInt32(rate);
        }
        private async void HandleSendRating()
        {
            // The busy indicator opens before the background task, and each branch hides it only
            // after its popup has run.
            CallApi.Show();

            await Task.Run(async () =>
            {
                // The value sent is whatever the last tap or Init put in _serviceRatting.
                var resulte = await CallApi.UpdateServiceRating(_serviceId, _serviceRatting);
                if (resulte.status.ToLower() != "success")
                {
                    await CommonUtils.ShowInfoPopup(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, 1000);
                    CallApi.Hide();
                }
                else
                {
                    await CommonUtils.ShowInfoPopup(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.Thanksforrating, 1000);
                    CallApi.Hide();
                }
            });
        }
        private async void HandleAddFavorite()
        {
            if (newServiceUI == null)
                return;
            CallApi.Show();

            await Task.Run(async () =>
            {
                try
                {
                    // The service's product number is stored as the favorite's Url, the same key
                    // that CheckServiceIsFavorite and HandleRemoveFavorite match on.
                    var favoriteId = await FavoriteController.AddFavorite(new FavoriteCreateModel()
                    {
                        Url = newServiceUI?.ProductNumber,
                        Name = newServiceUI?.ServiceName,
                        Type = 1,
                    });

                    // A null or empty id counts as failure: _productNumber stays as it was and no
                    // message is sent.
                    if (string.IsNullOrEmpty(favoriteId))
                    {
                        await CommonUtils.ShowInfoPopup(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, 500);
                        return;
                    }

                    _productNumber = favoriteId;

                    // Subscribers to "StatusChanged" from this sender type are told after a
                    // successful add; a successful remove sends the same message.
                    MessagingCenter.Send(this, "StatusChanged");
                    return;

                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                    return;
                }
                finally
                {
                    CallApi.Hide();
                }
            });
        }
        private async void HandleRemoveFavorite()
        {
            if (newServiceUI == null)
                return;
            CallApi.Show();

            await Task.Run(async () =>
            {
                try
                {
                    // The id is resolved in this order: _productNumber if already set; otherwise,
                    // when the model has no FavoriteId, the user's favorites are searched for one
                    // whose Url equals the product number; then FavoriteId. After a successful add
                    // in the same instance, _productNumber already holds the new id and no list is
                    // fetched.
                    if (string.IsNullOrWhiteSpace(_productNumber) && newServiceUI != null && string.IsNullOrWhiteSpace(newServiceUI.FavoriteId))
                    {
                        List<FavoriteModel> favorites = await FavoriteController.GetFavorites();
                        if (favorites != null && favorites.Count > 0)
                        {
                            FavoriteModel favorite = favorites.FirstOrDefault(x => x.Url == newServiceUI.ProductNumber);

                            if (favorite != null)
                            {
                                _productNumber = favorite.Id;
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(_productNumber) && newServiceUI != null && !string.IsNullOrWhiteSpace(newServiceUI.FavoriteId))
                    {
                        _productNumber = newServiceUI.FavoriteId;
                    }


                    // If all three sources are blank, the blank id is still passed on, and the
                    // controller's result decides which popup shows.
                    bool favoriteRemoved = await FavoriteController.RemoveFavorite(_productNumber);

                    if (!favoriteRemoved)
                    {
                        await CommonUtils.ShowInfoPopup(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SomethingWrong, 500);
                        return;
                    }


                    MessagingCenter.Send(this, "StatusChanged");
                    return;

                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                    return;
                }
                finally
                {
                    CallApi.Hide();
                }
            });
        }
        private async void UpdateFavoriteCommandExecute()
        {
            try
            {
                if (newServiceUI == null)
                    return;
                CallApi.Show();
                // Both handlers are async void and are not awaited, so IsFavorite flips as soon as
                // the request starts rather than when it finishes, and the Hide in finally runs at
                // once while each handler keeps its own Show and Hide pair.
                if (IsFavorite)
                {
                    HandleRemoveFavorite();
                }
                else
                {
                    HandleAddFavorite();
                }

                IsFavorite = !IsFavorite;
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

        private async Task<bool> CheckServiceIsFavorite(string productNumber)
        {
            // Returns false without a request for a null or empty product number, and returns
            // false when the favorites list is null or empty.
            if (string.IsNullOrEmpty(productNumber))
            {
                return false;
            }
            var favorites = await FavoriteController.GetFavorites();

            if (favorites == null)
                return false;

            if (!favorites.Any())
            {
                return false;
            }


            var invalid = favorites.FirstOrDefault(x => x.Url == productNumber);

            if (invalid == null)
            {
                return false;
            }

            // On a match, the favorite's id is stored on the card model, so HandleRemoveFavorite
            // can take it from there without fetching the list again.
            if (this.newServiceUI != null)
            {
                this.newServiceUI.FavoriteId = invalid.Id;
            }
            return true;
        }
    }
}
