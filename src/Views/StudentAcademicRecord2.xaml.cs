/*
 * Code-behind for a page that loads its XAML, sets layout direction from the saved language and
 * attaches the given view model. It closes itself as a modal on a back tap, stops text-to-speech
 * when it disappears, and passes the vertical scroll offset to its header view.
 */
using System;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Helpers;
using Prism.Navigation;
using JaldeZo.Interfaces;
using System.ComponentModel;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAcdemicRecord2 : BaseView
    {
        private StudentAcdemicRecordViewModel _vm;
        public StudentAcdemicRecord2(StudentAcdemicRecordViewModel vm)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; any other value gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            JaldeZo.ViewModels.newBaseViewModel.WireViewModel(this, vm);
            _vm = vm;
        }
        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so this prints the task's fault state right after the call
            // starts.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception es)
            {
                // If passing the offset throws, the header is given 0 instead.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(es.Message);
            }

        }
        private void Lbl_zone_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
