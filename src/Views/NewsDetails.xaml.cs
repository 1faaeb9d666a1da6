/*
 * Shows one news item: resolves NewsDetailsViewModel from the container, hands it the item as
 * "ItemSelected" as if navigated to, then sets the date and image itself before binding. Leaving
 * stops text-to-speech, and back pops whichever stack holds the page.
 */
using System;
using System.Linq;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    /// <summary>
    /// One news item: its image, title, date and text (opened from the news lists with the item).
    /// </summary>
    public partial class NewsDetails : ContentPage
    {
        private readonly NewsDetailsViewModel vm;

        public NewsDetails(NewsUIModel news)
        {
            InitializeComponent();
            vm = AppClient.CurrentContainer.Resolve<NewsDetailsViewModel>();
            vm.OnNavigatingTo(new NavigationParameters { { "ItemSelected", news } });
            // The date is the item's day, month and year joined by spaces; set after
            // OnNavigatingTo, it replaces any date that call set.
            vm.NewsDate = $"{news.day} {news.month} {news.year}";
            vm.ImageUrl = news.imageUrl;
            BindingContext = vm;
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private async void Back_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The page can be pushed modally or onto a navigation stack; it pops modally only
                // when it is the topmost modal page.
                if (Navigation.ModalStack.LastOrDefault() == this)
                {
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
