using JaldeZo.Constants;
using JaldeZo.ViewModels.Services.Scholarship;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationForScholarships1 : BaseView
    {
    }
}
