/*
 * Code-behind for a registration form page. The constructor builds a view model from the service
 * id and form type and binds to it, each appearance runs the view model's Init command, scrolling
 * passes the vertical offset to a header view, and two tap handlers flip boolean flags on the view
 * model.
 */
using JaldeZo.ViewModels.EMSAT_Exams;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.EMSAT_Exams
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmsatExamRegisterFormPage : BaseView
    {
        EmsatExamRegisterFormViewModel formViewModel;

        public EmsatExamRegisterFormPage(string serviceId, int formType)
        {
            InitializeComponent();
            // The view model is kept in a field so that the handlers below change the same
            // instance the bindings read.
            formViewModel = new EmsatExamRegisterFormViewModel(serviceId, formType);
            BindingContext = formViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first, and does nothing while Init is null.
            formViewModel.Init?.Execute();
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the offset update throws, the header is given an offset of zero instead.
                gridHeaderView.OnCornerChangeing(0f);
                System.Console.WriteLine(ex.Message);
            }
        }

        private void IsBirthCertificate_Tapped(object sender, EventArgs e)
        {
            // Each tap inverts the current value, so two taps restore it.
            formViewModel.IsBirthCertificate = !formViewModel.IsBirthCertificate;
        }
        private void IsMedicalReport_Tapped(object sender, EventArgs e)
        {
            formViewModel.IsMedicalReport = !formViewModel.IsMedicalReport;
        }
    }
}
