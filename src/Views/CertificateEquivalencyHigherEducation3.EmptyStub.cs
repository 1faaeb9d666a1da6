using DLToolkit.Forms.Controls;
using JaldeZo.Models;
using JaldeZo.Services;
using JaldeZo.Validators.Exception;
using JaldeZo.Views.Modals;
using Plugin.InputKit.Shared.Controls;
using RestSharp.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation3 : BaseView
    {

    }
}
