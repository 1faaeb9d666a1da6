/*
 * Creates a view whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegistrationStudentsHomeTrack4 : BaseView
	{
		public RegistrationStudentsHomeTrack4 ()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent ();
		}
	}
}
