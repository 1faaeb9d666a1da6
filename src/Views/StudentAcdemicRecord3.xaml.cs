/*
 * Hosts a Xamarin.Forms page for a student academic record view model. It sets right-to-left
 * layout for Arabic, stops text-to-speech when the page leaves the screen, closes itself as a
 * modal on the back tap, and passes the scroll offset to the header view.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAcdemicRecord3 : BaseView
    {
        StudentAcdemicRecordViewModel _vm;

        public StudentAcdemicRecord3(StudentAcdemicRecordViewModel vm)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; any other value, null included, gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this.WireViewModel(vm);
            _vm = vm;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so IsFaulted is read and printed right after the call
            // starts.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header throws, it is called again with offset 0.
                gridHeaderView.OnCornerChangeing((float)0);
                Console.WriteLine(ex.Message);
            }
        }

        private async void getPhotoAsync()
        {
        }
    }
}
