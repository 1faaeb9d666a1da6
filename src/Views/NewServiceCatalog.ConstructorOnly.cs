/*
 * Builds the NewServiceCatalog page, a BaseView whose XAML is compiled at build time, and loads
 * its markup when constructed.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Models;
using JaldeZo.Resources;
using JaldeZo.Services;
using JaldeZo.ViewModels;
using Newtonsoft.Json;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewServiceCatalog : BaseView
    {
        public NewServiceCatalog()
        {
            // Loads the XAML-declared controls; named elements stay unset until this call returns.
            InitializeComponent();
        }
    }
}
