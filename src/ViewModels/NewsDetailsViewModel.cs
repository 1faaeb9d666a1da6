/*
 * Holds the text of one news item for a details page. When navigation brings the page in, the item
 * passed under the "ItemSelected" key is copied into bindable properties that the view can
 * display.
 */
using Xamarin.Forms;
using Prism.Services;
using Prism.Navigation;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;

using JaldeZo.Views;

namespace JaldeZo.ViewModels
{
    public class NewsDetailsViewModel : ViewModelBase
    {
        private PageNavigationService _navigationService;

        private string _Header;
        private string _NewsDate;
        private string _serverRelativeUrl;
        private string _imageUrl;
        private string _Details;

        public NewsDetailsViewModel(PageNavigationService navigationService)
          : base(null)
        {
           _navigationService = navigationService;
        }

        public override void OnNavigatingTo(INavigationParameters parameters)
        {

            // The parameter must be a NewsUIModel. A value of another type makes the cast throw,
            // and a null one makes the property reads that follow throw.
            var itemSelected = (NewsUIModel)parameters["ItemSelected"];
            Header = itemSelected.Title;
            Details = itemSelected.Details; 
            serverRelativeUrl = itemSelected.serverRelativeUrl;
        }

        public string NewsDate
        {
            get { return _NewsDate; }
            set { SetProperty(ref _NewsDate, value); }
        }
        public string Header
        {
            get { return _Header; }
            set { SetProperty(ref _Header, value); }
        }
        public string serverRelativeUrl
        {
            get { return _serverRelativeUrl; }
            set { SetProperty(ref _serverRelativeUrl, value); }
        }
        public string Details
        {
            get { return _Details; }
            set { SetProperty(ref _Details, value); }
        }

        public string ImageUrl
        {
            get { return _imageUrl;}
            // Raises a change notification on every assignment, whether or not the value differs
            // from the stored one.
            set { _imageUrl = value; RaisePropertyChanged(nameof(ImageUrl)); }
        }
    }

    }
