/*
 * Code-behind that sets a new VerifyAuthenticityOfEquivalencyVM directly as the binding context.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels.VerifyAuthenticityOfEquivalencyHE;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.VerifyAuthenticityOfEquivalencyHE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyAuthenticityOfEquivalencyHEPage : BaseView
    {
        public VerifyAuthenticityOfEquivalencyHEPage(string title)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Set without WireViewModel, so this constructor assigns none of BaseView's lifecycle
            // or back-button delegates, and the back button keeps its default behaviour.
            BindingContext = new VerifyAuthenticityOfEquivalencyVM(title);
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
