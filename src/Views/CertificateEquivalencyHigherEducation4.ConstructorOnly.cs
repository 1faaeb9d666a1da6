/*
 * Xamarin.Forms page deriving from BaseView; its constructor only builds the layout from its XAML.
 */
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation4 : BaseView
    {
        public CertificateEquivalencyHigherEducation4()
        {
            // Creates the XAML-declared controls, which the page needs before it can be shown.
            InitializeComponent();
        }
    }
}
