/*
 * Loads the ten latest news items from GeneralController and maps them into display models for a
 * news list, with a refresh command that reruns the same load and a flag tracking when a refresh
 * is in progress.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.Views;
using Plugin.Connectivity;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class NewsViewModel : ViewModelBase
    {
        private IPageDialogService _pageDialogService;
        private PageNavigationService _navigationService;


        private NewsViewModel _SelectedNews;
        public ICommand RefreshCommand { get; set; }

        /// <summary>
        /// The refresh command awaits LoadData, which sets IsRefreshing itself.
        /// </summary>
        public NewsViewModel(PageNavigationService navigationService, IPageDialogService pageDialogService) : base(null)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            RefreshCommand = new Command(async () => await LoadData());
        }

        public NewsViewModel SelectedNews
        {
            get => _SelectedNews;
            set => SetProperty(ref _SelectedNews, value);
        }

        private ObservableCollection<NewsUIModel> _NewsList;
        public ObservableCollection<NewsUIModel> NewsList
        {
            get => _NewsList;
            set => SetProperty(ref _NewsList, value);
        }
        private bool isRefreshing;

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }


        /// <summary>
        /// Every exit path leaves IsRefreshing false, including the offline alert, a null result
        /// and a thrown exception.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                    IsRefreshing = false;
                    return;
                }
                IsRefreshing = true;
                NewApiResult result = await GeneralController.GetTopNews(10);
                IsRefreshing = false;
                if (result == null) return;

                // Each publish date is split into a two-digit day, a month abbreviation and the
                // year. The month uses the ar-AE culture when the saved language is ar and en-US
                // otherwise. A missing rollup image falls back to the is_defaultmedia value.
                NewsList = new ObservableCollection<NewsUIModel>(result.list.Select(x => new NewsUIModel
                {
                    Details = x.details,
                    Title = x.title,
                    Id = x.id,
                    day = x.publishDate.ToString("dd"),
                    month = Settings.SavedLanguage == "ar" ? x.publishDate.ToString("MMM", new CultureInfo("ar-AE")) : x.publishDate.ToString("MMM", new CultureInfo("en-US")),
                    year = x.publishDate.Year.ToString(),
                    imageUrl = x.mobileRollupImage == null ? "is_defaultmedia" : x.mobileRollupImage,
                    serverRelativeUrl = x.serverRelativeUrl

                }));
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                CommonUtils.ReportException(ex);
            }
        }
    }
}
