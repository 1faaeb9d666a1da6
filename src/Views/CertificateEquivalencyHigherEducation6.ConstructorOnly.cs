/*
 * Builds an XAML-compiled page deriving from BaseView; its constructor only loads the
 * markup-defined layout.
 */
using JaldeZo.Controls;
using JaldeZo.Models;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CertificateEquivalencyHigherEducation6 : BaseView
	{
		public CertificateEquivalencyHigherEducation6()
		{
			// Named XAML elements stay null until this call builds the layout.
			InitializeComponent();
		}
	}
}
