/*
 * Code-behind for a modal form page that sets reading direction from the saved language, wires its
 * view model and picks its heading from the service id. Both the on-screen back button and the
 * hardware back button ask the user to confirm before the modal is popped. Scrolling reshapes the
 * header corners, and leaving the page stops any text-to-speech playback.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class EquivalenceStep1 : BaseView
    {
        int firstNavigation;
        
        
        public EquivalenceStep1(string Title, int serviceid, string Requestid = null)
        {
            InitializeComponent();
            // Only the saved language "ar" switches the page to right-to-left; any other value,
            // null included, gives left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this.WireViewModel(new EquivalenceStep1ViewModel(Title, serviceid, null, null, Requestid));

            // Service id 12 gets the equivalence certificate heading; every other id falls back to
            // the general education heading.
            if(serviceid==12)
            {
                titeltext.Text=JaldeZo.Resources.ApplicationResource.equivalencecertificate;
            }
            else
            {
                titeltext.Text = JaldeZo.Resources.ApplicationResource.CertificateequivalencyGeneralEducation;
            }
            // Capping the picker at the current moment keeps future birth dates from being chosen.
            dateofBirthEntry.MaximumDate = DateTime.Now;
        }

        private async void BackButton_Tapped(object sender, EventArgs e)
        {
           
            var isactionconfrimed = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No);
            if (isactionconfrimed)
            {
                await Navigation.PopModalAsync();
            }
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {

                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the corner update throws, the header is reset to its unscrolled shape rather
                // than left half-changed.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // The alert is awaited on the main thread, because this override must return
            // synchronously.
            Device.BeginInvokeOnMainThread(async () => {
                var isactionconfrimed = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No);
            if (isactionconfrimed)
            {
                await Navigation.PopModalAsync();
            }
            });
            // Returning true cancels the default back navigation, so the page closes only through
            // the confirmed pop above.
            return true;
        }

        private void Btn_continue_ButtonTapped(object sender, EventArgs e)
        {


        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Speech is stopped here so it does not keep playing after the page is gone.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
