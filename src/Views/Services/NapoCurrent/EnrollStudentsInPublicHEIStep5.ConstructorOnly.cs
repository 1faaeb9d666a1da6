/*
 * Builds this page by loading its XAML layout, which is compiled at build time, and catches any
 * exception thrown while loading.
 */
using JaldeZo.ViewModels.Services.NapoCurrent;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep5 : BaseView
    {
        public EnrollStudentsInPublicHEIStep5()
        {
            try
            {
                // Generated from the page's XAML file, this creates the controls declared there.
                InitializeComponent();
            }
            catch (System.Exception e)
            {
                e.Message.ToString();
            }
        }
    }
}
