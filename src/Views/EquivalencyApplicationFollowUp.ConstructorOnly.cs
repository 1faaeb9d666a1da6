/*
 * Creates the page by loading its compiled XAML layout, on top of the shared BaseView.
 */
using System.Runtime.CompilerServices;
using JaldeZo.Controls;
using JaldeZo.ViewModels;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalencyApplicationFollowUp : BaseView
    {
        public EquivalencyApplicationFollowUp()
        {
            // Named XAML elements stay null until this generated call builds the layout.
            InitializeComponent();
        }
    }
}
