/*
 * Shows a modal page whose reading direction follows the saved language and whose header corners
 * follow the scroll offset. Leaving the page stops any text-to-speech playback.
 */
using System;
using Microsoft.AppCenter.Crashes;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationsTeachingStaffHEStep2 : BaseView
    {
        public AttestationsTeachingStaffHEStep2(AttestationsTeachingStaffHEViewModel vm)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left layout; any other value, including
            // null, gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, vm);
        }

        void BackButton_Tapped(System.Object sender, System.EventArgs e)
        {
            // The pop is not awaited, so the logged flag shows the task's state at the moment of
            // the call.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the scroll update throws, the header is redrawn as if at offset 0.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech so it does not keep playing after the page is gone.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
