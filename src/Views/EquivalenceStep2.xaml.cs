/*
 * Builds the form, sets right-to-left flow when the saved language is "ar", wires the given view
 * model and picks the title by service id. Scroll offsets are passed to the header view to reshape
 * its corners, the back image pops the modal page, and leaving the page stops speech.
 */
using System;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalenceStep2 : BaseView
    {
        AbsoluteLayout Detail;
        Controls.GridHeaderView gridHeaderView;
        Label titeltext, lblHeader;
        TapGestureRecognizer backButton;
        Image btnBack;
        Controls.GoldButton btn_continue;
        Plugin.InputKit.Shared.Controls.RadioButtonGroupView radioGroup;

        public EquivalenceStep2(EquivalenceStep1ViewModel vm,int serviceid)
        {
            InitializeComponent();
            this.FlowDirection = string.Equals(Helpers.Settings.SavedLanguage, "ar") ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
            if (serviceid == 12)
            {
                // Service id 12 gets the equivalence-certificate title. Because Text is bound
                // two-way to Title, the chosen text can also flow back to the binding context.
                titeltext.Text = JaldeZo.Resources.ApplicationResource.equivalencecertificate;
            }
            else
            {
                titeltext.Text = JaldeZo.Resources.ApplicationResource.CertificateequivalencyGeneralEducation;
            }

        }
        void BackButton_Tapped(System.Object sender, System.EventArgs e)
        {
            
            // The pop task is not awaited; only whether it has already faulted at this moment is
            // printed.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ee)
            {
                // If forwarding the offset throws, the header falls back to the offset-zero corner
                // state.
                gridHeaderView.OnCornerChangeing((float)0);
                Console.WriteLine(ee.Message);

            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
