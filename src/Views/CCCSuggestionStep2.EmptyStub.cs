using JaldeZo.Models;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCCSuggestionStep2 : BaseView
    {
    }
}
