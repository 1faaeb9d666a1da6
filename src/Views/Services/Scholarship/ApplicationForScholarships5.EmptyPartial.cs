using JaldeZo.ViewModels;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class ApplicationForScholarships5 : BaseView
    {
    }
}
