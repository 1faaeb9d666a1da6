/*
 * Page that takes a view model, lays itself out right-to-left for Arabic, closes itself as a modal
 * page on back tap, passes scroll offset to its header view and stops speech when it disappears.
 */
using JaldeZo.Controls.Popup;
using JaldeZo.Controls.StepsService;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.InputKit.Shared.Models;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCCInquiryStep2 : BaseView
    {
        public CCCInquiryStep2(CCCInquiryViewModel vm)
        {
             InitializeComponent ();
            // Only the exact saved value "ar" gives right-to-left; any other value, null included,
            // gives left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
           this.WireViewModel(vm);
        }
        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so IsFaulted only shows a fault already present when the
            // call returns.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch(Exception ex)
            {
                // If applying the offset throws, the header gets offset zero instead and the
                // message goes to the console.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
          
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
