/*
 * Modal enrollment page that binds to the view model passed in, mirrors its layout for Arabic,
 * reshapes the header's corners from the scroll offset, and stops text-to-speech when it
 * disappears.
 */
using System;
using JaldeZo.ViewModels;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep5 : BaseView
    {
        EnrollStudentsInPublicHEIStep1ViewModel _enrollStudentsInPublicHEIStep1VM;

        public EnrollStudentsInPublicHEIStep5(EnrollStudentsInPublicHEIStep1ViewModel enrollStudentsInPublicHEIStep1VM)
        {
            InitializeComponent();
            this.FlowDirection = JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // The same view model instance is bound here and kept in the field, so this page
            // shares state with whoever created it.
            newBaseViewModel.WireViewModel(this, enrollStudentsInPublicHEIStep1VM);
            _enrollStudentsInPublicHEIStep1VM = enrollStudentsInPublicHEIStep1VM;
        }
        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so IsFaulted only shows a failure raised before the call
            // returned.
            Console.WriteLine(this.Navigation.PopModalAsync().IsFaulted);
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // After any exception the header falls back to its zero-offset state.
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var _textToSpeech = DependencyService.Get<Interfaces.ITextToSpeech>();
            // Speech is halted whenever the page disappears.
            _textToSpeech.Stop();
        }
    }
}
