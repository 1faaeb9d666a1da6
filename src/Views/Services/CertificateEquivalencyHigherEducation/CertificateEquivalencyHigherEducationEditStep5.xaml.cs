/*
 * Xamarin.Forms page for the fifth edit step. It builds its XAML, wires the given edit view model,
 * and passes scroll offsets to the header grid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationEditStep5 : BaseView
    {
        public CertificateEquivalencyHigherEducationEditStep5(CertificateEquivalencyHigherEducationEditVm vm)
        {
            // Runs first so that gridHeaderView and the other named XAML elements exist before the
            // view model is wired.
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
                // On any exception the header is reset to offset 0 and the message is logged, so
                // the failure never leaves the handler.
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
