/*
 * Code-behind for a page that schedules a retake exam. The constructor builds the XAML, sets the
 * layout direction from the saved language, creates an EMSATScheduleExamVM from its own arguments
 * and hands page and view model to WireViewModel. Scrolling feeds the vertical offset to the
 * header, and leaving the page stops text-to-speech.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;
using JaldeZo.Controls;
using Prism.Navigation;
using JaldeZo.Helpers;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RetakeScheduleExam : BaseView
    {
        EMSATScheduleExamVM eMSATScheduleExamVM;
        public RetakeScheduleExam(string Title,int serviceid=0 ,string Requestid=null,bool IseditMode=false,bool IsViewMode=false)
        {
            InitializeComponent();
            if (Requestid!=null && !IseditMode)
            {
                if (IsViewMode)
                {
                    IsViewMode = true;
                }
            }
            // The application number is prefilled only for an existing request opened in neither
            // edit nor view mode.
            if (Requestid!=null && !IseditMode && !IsViewMode)
            {
                ApplicationNumber.Text = Requestid;
            }
            eMSATScheduleExamVM = new EMSATScheduleExamVM(Title,serviceid,Requestid,IseditMode,IsViewMode);
            // Only the saved language "ar" gives right-to-left layout; any other value gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, eMSATScheduleExamVM);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the offset call throws, the header is called again with an offset of 0.
                gridHeaderView.OnCornerChangeing(0f);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
