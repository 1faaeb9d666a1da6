/*
 * Binds the page to a view model supplied by the caller, passes scroll offsets to a header view,
 * and closes the page by popping the modal stack.
 */
using JaldeZo.Resources;
using JaldeZo.ViewModels.AttestationHE;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.AttestationHE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationHE_StepTwoPage : BaseView
    {
        public AttestationHE_StepTwoPage(AttestationHE_ViewModel vm)
        {
            InitializeComponent();
            // Binding to the passed instance shows whatever state the caller already holds in it.
            BindingContext = vm;
         
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {

                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ee)
            {
                // On any error the header gets offset 0, and the message is only logged.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ee.Message);
            }
        }
        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before the page closes.
            Navigation.PopModalAsync();
        }
    }
}
