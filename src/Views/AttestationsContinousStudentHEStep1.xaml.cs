/*
 * First page of its flow: it builds a new AttestationsContinousStudentHEViewModel from the title
 * and service id, wires it to the page, lays out right-to-left for Arabic, and stops
 * text-to-speech when the page disappears.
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
    public partial class AttestationsContinousStudentHEStep1 : BaseView
    {
        public AttestationsContinousStudentHEStep1(string title, int serviceid)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // The view model is made here, so each new page gets its own view model.
            newBaseViewModel.WireViewModel(this, new AttestationsContinousStudentHEViewModel(title, serviceid));
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
