/*
 * Backs the About Us page. Init fetches the About Us text from GeneralController on a background
 * task while a loading indicator shows. It shows an error alert when nothing comes back and
 * publishes the result through AboutUsDetails. The two commands only navigate, either back or to
 * the AboutUsMinisters route.
 */
using System;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;

namespace JaldeZo.ViewModels
{
    public class AboutUsViewModel : ViewModelBase
    {
        #region -----------Properties-----------

        #region private members
        PageNavigationService _navigationService;
        string _nameEn;
        string _titleEn;
        string _descriptionEn;
        string _aboutUsDetails;
        private DelegateCommand _BackCommand;
        private DelegateCommand _AboutMinisterCommand;
        #endregion

        #region public properties
        public string nameEn
        {
            get { return _nameEn; }
            set { SetProperty(ref _nameEn, value); }
        }
        public string titleEn
        {
            get { return _titleEn; }
            set { SetProperty(ref _titleEn, value); }
        }

        public string descriptionEn
        {
            get { return _descriptionEn; }
            set { SetProperty(ref _descriptionEn, value); }
        }
        /// <summary>
        /// Raises its change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public string AboutUsDetails { get => _aboutUsDetails; set { _aboutUsDetails = value; RaisePropertyChanged("AboutUsDetails"); } }
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(() => { On_BackTapped(); }));
        public DelegateCommand AboutMinisterCommand => _AboutMinisterCommand ?? (_AboutMinisterCommand = new DelegateCommand(() => { AboutMister(); }));
        #endregion
        #endregion


        #region -----------Constructor-----------
        public AboutUsViewModel(PageNavigationService navigationService) : base(null)
        {
            _navigationService = navigationService;
        }
        #endregion


        #region -----------Methods-----------

        #region public methods
        /// <summary>
        /// CallApi.Hide runs only after the background task has finished, including any error alert
        /// it awaited, so the indicator stays up for the whole fetch.
        /// </summary>
        public async Task Init()
        {
            CallApi.Show();
            await Task.Run(async () =>
            {
                // The API call runs on a thread-pool task, and AboutUsDetails is assigned from
                // that task as well.
                var response = await API.Controllers.GeneralController.GetAboutUs();
                if (string.IsNullOrEmpty(response))
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                }

                // A null response becomes an empty string so the bound view never receives null.
                // An empty response still shows the alert above first.
                AboutUsDetails = response ?? string.Empty;
            });
            CallApi.Hide();
        }
        #endregion


        #region private methods
        private void On_BackTapped()
        {
            _navigationService.GoBackAsync();
        }
        /// <summary>
        /// Goes to the AboutUsMinisters route regardless of login state.
        /// </summary>
        private void AboutMister()
        {
            if (Settings.ISLogedIn)
                _navigationService.NavigateAsync("AboutUsMinisters");
            else
                _navigationService.NavigateAsync("AboutUsMinisters");
        }
        #endregion

        #endregion
    }
}
