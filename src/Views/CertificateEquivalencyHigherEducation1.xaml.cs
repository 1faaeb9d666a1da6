/*
 * Code-behind for a certificate equivalency form page: it builds its view model, wires it to the
 * page, and fills the student's name, email, mobile and ID fields whenever that view model sends a
 * "ProfileChanged" message. The date picker pushes the chosen birth date into the view model,
 * scrolling reshapes the header's corners, and leaving the page stops text-to-speech.
 */
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation1 : BaseView
    {
        CertificateEquivalencyHigherEducationVM certificateEquivalencyHigherEducationVM;

        public CertificateEquivalencyHigherEducation1(string Title, string Requestid = null, bool iseditmode = false, bool isUploademode = false)
        {
            InitializeComponent();
            // A saved language of "ar" lays the page out right-to-left; every other value keeps
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            certificateEquivalencyHigherEducationVM = new CertificateEquivalencyHigherEducationVM(Title, null, null, Requestid, iseditmode,false,false);
            // Capping the picker at the current moment blocks future birth dates.
            dateofBirth.MaximumDate = DateTime.Now;
            ViewModels.newBaseViewModel.WireViewModel(this, certificateEquivalencyHigherEducationVM);
            // The handler reads this page's own view model field, not the message sender it is
            // passed.
            MessagingCenter.Subscribe<CertificateEquivalencyHigherEducationVM>(this, "ProfileChanged", HandleProfileChanged);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        // The view model keeps the date of birth as text in the form its step-one check compares.
        private void DateofBirth_DateSelected(object sender, DateChangedEventArgs e)
        {
            certificateEquivalencyHigherEducationVM.CertificateEquivalencyHigherEducationUi.DateOfBirth = e.NewDate.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
        private void HandleProfileChanged(CertificateEquivalencyHigherEducationVM obj)
        {
            StudentName.Text = certificateEquivalencyHigherEducationVM.UserProfileData?.profile?.firstName + ' ' + certificateEquivalencyHigherEducationVM.UserProfileData?.profile?.middleName + ' ' + certificateEquivalencyHigherEducationVM.UserProfileData?.profile?.lastName;

            // An empty or missing profile email falls back to the email kept in settings.
            if (string.IsNullOrEmpty(certificateEquivalencyHigherEducationVM.UserProfileData?.profile?.Email))
            {
                Email.Text = Helpers.Settings.email;
            }
            else
            {
                Email.Text = certificateEquivalencyHigherEducationVM.UserProfileData?.profile?.Email;
            }
            mobilenumber.Text = certificateEquivalencyHigherEducationVM.UserProfileData?.profile?.mobileNumber;
            // The ID is shown only if it is all digits once hyphens are removed, so
            // "784-1990-1234567-1" shows as "784199012345671".
            var isNumeric = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            try { 
            // A missing profile or ID makes this line throw, and the empty catch leaves the field
            // unchanged.
            TxtIDnumber.Text = isNumeric.IsMatch(certificateEquivalencyHigherEducationVM?.UserProfileData?.profile?.emiratesId.Replace("-", string.Empty)) ? certificateEquivalencyHigherEducationVM?.UserProfileData?.profile?.emiratesId.Replace("-", string.Empty) : "";

            }
            catch (Exception ex)
            {

            }
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset drives the header's corners; on any error they are
                // reset to offset 0 and the message is logged.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page is left.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();

        }

    }
}
