/*
 * Loads the ministers list once, at construction, and turns each MinisterModel into an
 * AbouUsMinisterModel. Each one's name, title and description come in Arabic or English, depending
 * on Settings.SavedLanguage, and the first minister is then shown. The shown minister's text lives
 * in nameEn, titleEn and descriptionEn, which showMinisterInfo overwrites whenever a minister is
 * picked through ItemSelectedCommand, MinisterChoosenCommand or HandleMinisterChoosen(int).
 * Loading is not awaited, so the list and the first minister reach the view later through
 * property-change notifications. The back and contact commands only navigate.
 */
using System.Linq;
using System;
using Prism.Navigation;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;
using System.Windows.Input;
using JaldeZo.Helpers;
using Prism.Commands;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace JaldeZo.ViewModels
{
    public class AboutUsMinistersViewModel : ViewModelBase
    {
        #region -----------Properties-----------

        #region private members
        /// <summary>
        /// Supplies the raw ministers data, which loadMinistersData reads during construction.
        /// </summary>
        private AboutUsBL aboutUsBL = new AboutUsBL();
        PageNavigationService _navigationService;
        List<AbouUsMinisterModel> _AbouUsMinisterList;
        AbouUsMinisterModel _itemSelected;
        string _nameEn;
        string _titleEn;
        string _descriptionEn;
        string _imageUrl;
        /// <summary>
        /// Image URLs in the same order as AbouUsMinisterList, so an index into one matches the
        /// other.
        /// </summary>
        private string[] _ministersImages;
        /// <summary>
        /// Index of the minister chosen in the view; the parameterless HandleMinisterChoosen reads
        /// it when MinisterChoosenCommand runs.
        /// </summary>
        private int _ministerIndex;
        private DelegateCommand _BackCommand;
        private DelegateCommand _ContactMinisterCommand;
        private DelegateCommand<AbouUsMinisterModel> _ItemSelectedCommand;
        #endregion

        #region public properties

        public List<AbouUsMinisterModel> AbouUsMinisterList
        {
            get { return _AbouUsMinisterList; }
            set { SetProperty(ref _AbouUsMinisterList, value); }
        }
        public AbouUsMinisterModel itemSelected
        {
            get { return _itemSelected; }
            set { SetProperty(ref _itemSelected, value); }
        }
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
        public string imageUrl
        {
            get { return _imageUrl; }
            set { SetProperty(ref _imageUrl, value); }
        }
        /// <summary>
        /// Unlike the other properties, assigning this raises no change notification.
        /// </summary>
        public string[] MinistersImages { get => _ministersImages; set => _ministersImages = value; }
        public int MinisterIndex {
            get => _ministerIndex;
            set
            {
                _ministerIndex = value;
                RaisePropertyChanged("MinisterIndex");
            }
        }
        public ICommand MinisterChoosenCommand { get; set; }
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(() => { On_BackTapped(); }));
        public DelegateCommand ContactMinisterCommand => _ContactMinisterCommand ?? (_ContactMinisterCommand = new DelegateCommand(() => { ContactMinister(); }));
        public DelegateCommand<AbouUsMinisterModel> ItemSelectedCommand => _ItemSelectedCommand ?? (_ItemSelectedCommand = new DelegateCommand<AbouUsMinisterModel>((x) => { On_ItemSelectedCommand(x); }));
        #endregion
        #endregion


        #region -----------Constructor-----------
        /// <summary>
        /// loadMinistersData runs synchronously only up to its first await, so
        /// MinisterChoosenCommand is ready when the constructor finishes, but the list arrives
        /// later. Loading does not use the navigation service stored afterwards.
        /// </summary>
        public AboutUsMinistersViewModel(PageNavigationService navigationService) : base(null)
        {
            loadMinistersData();
            _navigationService = navigationService;
        }
        #endregion


        #region -----------Methods-----------

        #region private methods
        private async void On_BackTapped()
        {
            await _navigationService.GoBackAsync();
        }
        /// <summary>
        /// Navigates to the ContactUsUsingEmail route whatever the login state.
        /// </summary>
        private void ContactMinister()
        {
            if (Settings.ISLogedIn)
                _navigationService.NavigateAsync("ContactUsUsingEmail");
            else
                _navigationService.NavigateAsync("ContactUsUsingEmail");
        }
        public void On_ItemSelectedCommand(AbouUsMinisterModel item)
        {
            
            showMinisterInfo(item);

        }
        private async void loadMinistersData()
        {
            // Command(Action) binds to the parameterless HandleMinisterChoosen overload, which
            // reads MinisterIndex. It is set before the first await, so it exists as soon as
            // construction returns.
            MinisterChoosenCommand    = new Xamarin.Forms.Command(HandleMinisterChoosen);
            List<MinisterModel> ministers = await aboutUsBL.GetMinistersData();
            _AbouUsMinisterList = new List<AbouUsMinisterModel>();
            foreach (var minister in ministers)
            {
                // Any SavedLanguage other than "ar" falls back to the English fields; for example
                // "ar" gives nameAr, while "fr" gives nameEn.
                var name = (Settings.SavedLanguage == "ar") ? minister.nameAr : minister.nameEn;
                var title = (Settings.SavedLanguage == "ar") ? minister.titleAr : minister.titleEn;
                var description = (Settings.SavedLanguage == "ar") ? minister.descriptionAr : minister.descriptionEn;
                _AbouUsMinisterList.Add(new AbouUsMinisterModel
                {
                    id = minister.id,
                    name = name,
                    title = title,
                    description = description,
                    imageUrl = minister.imageUrl,
                }
                );

            }
            // The list was built in the backing field, bypassing SetProperty, so the view is told
            // of it here once it is complete.
            RaisePropertyChanged(nameof(AbouUsMinisterList));
            MinistersImages = (from minister in _AbouUsMinisterList select minister.imageUrl).ToArray();
            // A minister is preselected only when something loaded; with an empty result the name,
            // title and description stay unset.
            if (_AbouUsMinisterList.Count > 0)
                showMinisterInfo(_AbouUsMinisterList[0]);
        }

        private void HandleMinisterChoosen()
        {
            // Example: with MinisterIndex 2, the third entry of AbouUsMinisterList is shown.
            showMinisterInfo(_AbouUsMinisterList[_ministerIndex]);

        }

        /// <summary>
        /// Does the same as the parameterless overload, but takes the index from the caller instead
        /// of MinisterIndex.
        /// </summary>
        public void HandleMinisterChoosen(int index)
        {
            
            showMinisterInfo(_AbouUsMinisterList[index]);

        }

        /// <summary>
        /// Copies the item's already-localized text into the bound fields, so despite their En
        /// suffix they hold Arabic when that language was chosen during loading. imageUrl is not
        /// touched here.
        /// </summary>
        public void showMinisterInfo(AbouUsMinisterModel item)
        {

            nameEn = item.name;
            titleEn = item.title;
            descriptionEn = item.description;
        }

        #endregion
        #endregion


    }
}
