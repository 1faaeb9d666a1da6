/*
 * Backs a customer charter page that shows one image, whose URL depends on the saved language,
 * along with a back command. The constructor only stores the navigation service, so Init must be
 * called for URLImage to be set.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Helpers;
using JaldeZo.Model;
using Prism.Commands;
using Prism.Navigation;
using Prism.Unity;

namespace JaldeZo.ViewModels
{
    public class CustomerCharterViewModel : ViewModelBase
    {
        #region Command objects

        #endregion
        PageNavigationService _navigationService;


        string _nameEn;
        public CustomerCharterViewModel(PageNavigationService navigationService):base(null)
        {
            _navigationService = navigationService;
        }

        string _titleEn;
        string _URLImage;

        private DelegateCommand _BackCommand;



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
        public string URLImage
        {
            get { return _URLImage; }
            set { SetProperty(ref _URLImage, value); }
        }

        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(On_BackTapped));


        /// <summary>
        /// A saved language of exactly "ar" picks the Arabic image; any other value, including
        /// null, picks the English one.
        /// </summary>
        public void Init()
        {
            URLImage = Settings.SavedLanguage=="ar"? "https://www.ministry.example/Ar/SiteAssets/CustomerCharterAr.PNG" : "https://www.ministry.example/Ar/SiteAssets/CustomerCharterEn.PNG";
        }

        /// <summary>
        /// The navigation task is not awaited, so the page may still be on screen when this method
        /// returns.
        /// </summary>
        void On_BackTapped()
        {
            _navigationService.GoBackAsync();
        }
    }
}
