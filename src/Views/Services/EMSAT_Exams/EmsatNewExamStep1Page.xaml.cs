/*
 * Hosts the first step of a new EMSAT exam form: the constructor builds the view model from its
 * arguments and binds it, each appearance runs its Init command, and scrolling passes the vertical
 * offset to the header view.
 */
using JaldeZo.Enums;
using JaldeZo.ViewModels.EMSAT_Exams;
using System;
using Xamarin.Forms;

namespace JaldeZo.Views.Services.EMSAT_Exams
{
    public partial class EmsatNewExamStep1Page : BaseView
    {
        private EmsatNewExamViewModel newExamViewModel;
        public EmsatNewExamStep1Page(string serviceId, ServiceStatusEnum serviceStatus,
            string crmId = null, bool isEdit = true, string title = null)
        {
            InitializeComponent();
            newExamViewModel = new EmsatNewExamViewModel(serviceId, serviceStatus, crmId, isEdit, title);
            BindingContext = newExamViewModel;
            Title = "emsatExam";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Init runs on every appearance, including returns from other pages, not only on first
            // display.
            newExamViewModel.Init.Execute();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the scroll update throws, the header gets a zero offset instead.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
