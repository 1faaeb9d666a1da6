/*
 * Page listing equivalency applications for follow-up. Its constructor uses right-to-left layout
 * when the saved language is "ar" and binds EquivalencyApplicationFollowUpVM through
 * newBaseViewModel. Scrolling passes the vertical offset to the header's corner change. Each row
 * tap reads the tapped row's EquivalencyApplicationFollowUpUiModel and opens a
 * certificate-equivalency page modally. Handler failures show the shared server-error dialog.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.UiModels;
using JaldeZo.ViewModels;
using JaldeZo.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicationResource = JaldeZo.Resources.ApplicationResource;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalencyApplicationFollowUp : BaseView
    {
        public EquivalencyApplicationFollowUp()
        {
            InitializeComponent();

            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new EquivalencyApplicationFollowUpVM());
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                try
                {
                    // If the header update throws, the inner catch calls it again with offset 0
                    // and logs the message. The outer catch sees only an exception from that
                    // second call.
                    gridHeaderView.OnCornerChangeing((float)e.ScrollY);
                }
                catch (Exception x)
                {
                    gridHeaderView.OnCornerChangeing(0);
                    Console.WriteLine(x.Message);
                }
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }
        }
        // Add certificate: the row's application opens the older flow's certificate page to add one.
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // If the sender is not a View, or its binding context is not the UI model, the
                // next line dereferences null, and the catch shows the server-error dialog.
                var application = (sender as View).BindingContext as EquivalencyApplicationFollowUpUiModel;
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation2(null, application.ApplicationNumber, true, ApplicationResource.EquivalencyApplicationFollowUpTitel));
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }
        }
        // Edit: the row's application opens in the older flow in edit mode.
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                var application = (sender as View).BindingContext as EquivalencyApplicationFollowUpUiModel;
                await Navigation.PushModalAsync(new CertificateEquivalencyHigherEducation1(ApplicationResource.EquivalencyApplicationFollowUpTitel, application.ApplicationNumber, true));
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing when the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
