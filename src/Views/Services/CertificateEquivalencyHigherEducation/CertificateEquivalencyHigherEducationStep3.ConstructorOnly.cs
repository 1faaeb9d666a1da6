/*
 * Declares a BaseView page compiled from XAML, whose constructor only loads the controls declared
 * in its markup.
 */
using JaldeZo.ViewModels.Services.CertificateEquivalencyHigherEducation;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationStep3 : BaseView
    {
        public CertificateEquivalencyHigherEducationStep3()
        {
            // Builds the controls from the paired XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
