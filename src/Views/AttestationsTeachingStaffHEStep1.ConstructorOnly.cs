/*
 * Parameterless constructor that only builds the XAML-defined controls, without setting flow
 * direction or attaching a view model.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationsTeachingStaffHEStep1 : BaseView
    {
        public AttestationsTeachingStaffHEStep1()
        {
            InitializeComponent();
        }
    }
}
