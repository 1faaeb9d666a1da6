/*
 * Code-behind for one registration page step that shows a shared view model, rounds its header's
 * corners as the page scrolls, stops text-to-speech when the page is left and rewrites three date
 * entries to month/day/year as they change. Layout direction is fixed once at construction from
 * the saved language, while the view model is wired on every appearance.
 */
using System;

using Xamarin.Forms;

using JaldeZo.ViewModels;
using JaldeZo.Interfaces;

namespace JaldeZo.Views
{
    public partial class RegistrationStudentsHomeTrack6 : BaseView
    {
        /// <summary>
        /// Supplied by the caller and kept for the page's lifetime, so the same instance is rewired
        /// each time the page appears.
        /// </summary>
        RegistrationStudentsHomeTrackVM _registrationStudentsHomeTrackVM;

        public RegistrationStudentsHomeTrack6(RegistrationStudentsHomeTrackVM registrationStudentsHomeTrackVM)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; anything else, null included, gives
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _registrationStudentsHomeTrackVM = registrationStudentsHomeTrackVM;
        }

        #region Method

        protected override void OnAppearing()
        {
            base.OnAppearing();
            newBaseViewModel.WireViewModel(this, _registrationStudentsHomeTrackVM);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Scroll offset goes to the header as a float, e.g. a scroll of 120 passes 120f.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // Any failure resets the header to offset 0 and writes the message to the console.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        //passportDateofissue
        private void passportDateofissue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                DateTime date;
                // Unparsable text leaves date at DateTime.MinValue, so the field shows January 1
                // of year 1; "2020-3-5" becomes "03/05/2020".
                DateTime.TryParse(passportDateofissue.Text, out date);
                // Assigning Text raises TextChanged again, which re-parses the already formatted
                // string.
                passportDateofissue.Text = date.ToString("MM/dd/yyyy");
            }
            catch (Exception)
            {

            }
        }

        //studentPassportDateofExpiry
        private void studentPassportDateofExpiry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                try
                {
                    DateTime date;
                    // Same parse-and-reformat as the issue date, applied to the expiry field.
                    DateTime.TryParse(studentPassportDateofExpiry.Text, out date);
                    studentPassportDateofExpiry.Text = date.ToString("MM/dd/yyyy");
                }
                catch (Exception)
                {

                }
            }
            catch (Exception)
            {


            }
        }
        //dateofbirth
        private void dateofBirth_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                try
                {
                    DateTime date;
                    // Same parse-and-reformat, applied to the birth date field.
                    DateTime.TryParse(dateofBirth.Text, out date);
                    dateofBirth.Text = date.ToString("MM/dd/yyyy");
                }
                catch (Exception)
                {

                }
            }
            catch (Exception)
            {
                
            }
        }
        #endregion
    }
}
