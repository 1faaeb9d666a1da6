/*
 * Defines a page, compiled from XAML at build time, whose constructor does nothing but build its
 * controls from that markup.
 */
using JaldeZo.Base;
using JaldeZo.Interfaces;
using JaldeZo.Models;
using JaldeZo.Resources;
using JaldeZo.Services;
using JaldeZo.ViewModels;
using Newtonsoft.Json.Linq;
using Plugin.LatestVersion;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep1 : BaseView
    {
        public EnrollStudentsInPublicHEIStep1()
        {
            // This must run before any code touches the page's named XAML controls, since they are
            // created here.
            InitializeComponent();
        }
    }
}
