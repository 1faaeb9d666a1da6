/*
 * Code-behind for a page that edits or views an EMSAT exam schedule. The constructor picks a view
 * model: either the one passed in, or a new one built from the title, service id, request id and
 * mode flags. It sets right-to-left layout for Arabic, wires the view model to the page and
 * assigns the list's item template. Scrolling feeds the offset to the header view, and leaving the
 * page stops any speech.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class EditEMSATScheduleExam : BaseView
    {

        EditEMSATScheduleExamVM _eMSATScheduleExamVM;
        public EditEMSATScheduleExam(string Title,int serviceid=0,string Requestid=null,bool IseditMode=false,bool IsViewMode=false,EditEMSATScheduleExamVM eMSATScheduleExamVM=null)
        {
            InitializeComponent();
            if (serviceid!=0)
            {
                LblTitle.Text = serviceid.ToString();
            }
            if (Requestid!=null)
            {
                // Any non-null request id, even an empty one, puts the page in view mode before
                // the view model is built, overriding the caller's flag.
                IsViewMode = true as bool? == true;
            }
            if (eMSATScheduleExamVM!=null)
            {
                // A supplied view model is used as it is, so the title, id and mode arguments do
                // not reach it.
                _eMSATScheduleExamVM= eMSATScheduleExamVM;
            }
            else
            {
             _eMSATScheduleExamVM = new EditEMSATScheduleExamVM(Title,serviceid, Requestid, IseditMode, IsViewMode);

            }
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, _eMSATScheduleExamVM);
            scoreList.ItemTemplate = CreateSubjectResultTemplate();
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // If the header throws on this offset, it is given zero instead.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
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

            // Stops text-to-speech obtained through the DependencyService, so speech does not
            // continue after the page is gone.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
