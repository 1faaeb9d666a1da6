/*
 * Hosts a student-registration form page whose view model is built from the title, optional
 * request id and edit-mode flag, then bound to the page. Back presses are intercepted to ask for
 * confirmation before closing the modal. Leaving the page stops speech output, and scrolling
 * reshapes the header's corners.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationStudentsHomeTrack1 : BaseView
    {
        /// <summary>
        /// Kept after construction so the back-button handler can read its ServiceError flag.
        /// </summary>
        private RegistrationStudentsHomeTrackVM registrationStudentsHomeTrackVM;
        public RegistrationStudentsHomeTrack1(string Titel, string Requestid = null, bool iseditmode = false)
        {
            InitializeComponent();
            // Only the saved language "ar" mirrors the layout right-to-left; any other value stays
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            registrationStudentsHomeTrackVM = new RegistrationStudentsHomeTrackVM(Titel, null, null, Requestid, iseditmode, false);
            ViewModels.newBaseViewModel.WireViewModel(this, registrationStudentsHomeTrackVM);
            // Passport issue and birth dates cannot be picked later than the moment the page is
            // built.
            passportDateofissue.MaximumDate = DateTime.Now;
            dateofBirth.MaximumDate = DateTime.Now;
        }

        protected override bool OnBackButtonPressed()
        {
            // While ServiceError is true, back presses are swallowed with no prompt, since true is
            // still returned below.
            if (!registrationStudentsHomeTrackVM.ServiceError)
            {
                // The alert is awaited in a main-thread callback because this override must return
                // synchronously.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                    }
                });
            }
            // Always cancels the default back navigation, so the page closes only through the
            // confirmed PopModalAsync.
            return true;

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page is no longer shown.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        void ScrollView_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // Any failure resets the header to its unscrolled corner state.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
