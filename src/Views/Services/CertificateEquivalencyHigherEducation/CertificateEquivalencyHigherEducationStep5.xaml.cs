/*
 * Step-five page using CertificateEquivalencyHigherEducationVMNew. It initializes its XAML, wires
 * the caller's view model, and drives the header grid from the ScrollView's vertical position.
 */
using System;
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationStep5 : BaseView
    {
        public CertificateEquivalencyHigherEducationStep5(CertificateEquivalencyHigherEducationVMNew vm)
        {
            // Must precede WireViewModel, since gridHeaderView and the other named elements are
            // created here.
            InitializeComponent();
            newBaseViewModel.WireViewModel(this, vm);
        }
        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);

            }
            catch (System.Exception ex)
            {
                // Any exception from the header call resets it to offset 0 and is logged to the
                // console instead of being rethrown.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
