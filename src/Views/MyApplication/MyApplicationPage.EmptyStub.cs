using JaldeZo.Model;
using JaldeZo.Pages.Login;
using JaldeZo.Utilities;
using JaldeZo.ViewModels.MyPreferences;
using JaldeZo.Views.ApplicationDocs;
using JaldeZo.Views.MyOrders;
using JaldeZo.Views.MyPreferences;
using Prism.Navigation;
using RestSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.MyApplication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyApplicationPage : ContentPage
    {

    }
}
