/*
 * Builds an EmsatRetakeExamViewModel from the constructor arguments and binds the page to it, runs
 * its Init command each time the page appears, passes the vertical scroll offset to the header so
 * its corners follow scrolling, and closes the page from the modal stack when back is tapped.
 */
using JaldeZo.Enums;
using JaldeZo.Resources;
using JaldeZo.ViewModels.EMSAT_Exams;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.EMSAT_Exams
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmsatRetakeExamStep1Page : BaseView
    {
        #region Global
        EmsatRetakeExamViewModel retakeExamViewModel;
        #endregion
        #region Ctor
        public EmsatRetakeExamStep1Page(string serviceId, ServiceStatusEnum serviceStatus, string crmId = null, bool isEdit = true, string title = null)
        {
            InitializeComponent();
            retakeExamViewModel = new EmsatRetakeExamViewModel(serviceId, serviceStatus, crmId, isEdit, title);
            this.BindingContext = retakeExamViewModel;
            this.Title = "emsatExam";
        }
        #endregion

        #region Implementation
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, and the null-conditional skips the
            // call when Init is unset.
            retakeExamViewModel.Init?.Execute();
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // ScrollY is a double and is narrowed to float for the header.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header call throws, it is retried with offset 0.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        #region Events
        async void btnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            // Pops from the modal stack, so this page must have been pushed modally.
            await this.Navigation.PopModalAsync();
        }
        #endregion
    }
}
