/*
 * Sets up a page by taking a supplied view model or building one from the constructor arguments,
 * then binding it to the page, setting text direction and assigning the list's item template.
 * While the page is open, scrolling passes the offset to the header view, and leaving the page
 * stops text-to-speech.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Prism.Unity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EMSATScheduleExam : BaseView
    {
        /// <summary>
        /// Assigned once in the constructor and then bound to the page.
        /// </summary>
        private readonly EMSATScheduleExamVM _eMSATScheduleExamVM;

        public EMSATScheduleExam(string Title, int serviceid = 0, string Requestid = null, bool IseditMode = false, bool IsViewMode = false, EMSATScheduleExamVM eMSATScheduleExamVM = null)
        {
            InitializeComponent();

            // A serviceid of 0 (the default) leaves the title label as it is; 12 would show "12".
            if (serviceid != 0)
            {
                LblTitle.Text = serviceid.ToString();
            }
            // Any non-null request id switches to view mode, even if IsViewMode was passed as
            // false.
            if (Requestid != null)
                IsViewMode = true;
            if (eMSATScheduleExamVM != null)
                _eMSATScheduleExamVM = eMSATScheduleExamVM;

            else
                _eMSATScheduleExamVM = new EMSATScheduleExamVM(Title, serviceid, Requestid, IseditMode, IsViewMode);

            // Only the saved language "ar" gives right-to-left; any other value gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, _eMSATScheduleExamVM);
            scoreList.ItemTemplate = CreateSubjectResultTemplate();
        }
        private void ScrollView_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the update throws, the header is reset as if the offset were 0.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        private void btn_view_Clicked(object sender, EventArgs e)
        {

        }

        private void btn_add_Clicked(object sender, EventArgs e)
        {

        }

        private void btn_edit_Clicked(object sender, EventArgs e)
        {

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page is hidden.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
