/*
 * Code-behind for the first step of a student enrollment form. The constructor sets layout
 * direction from the saved language, wires a view model built from its arguments and bounds the
 * date pickers against the current time. Handlers pop the modal page, drive the header's corner
 * shape from the scroll offset and stop text-to-speech when the page disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Enums;
using JaldeZo.ViewModels;
using JaldeZo.Interfaces;
using JaldeZo.Helpers;

using Flurl.Http;
using Newtonsoft.Json;
using JaldeZo.Controls;

using Xamarin.CommunityToolkit.Effects;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep1 : BaseView
    {
        public EnrollStudentsInPublicHEIStep1(string title, string serviceId, string applicationId = null, ServiceStatusEnum status = ServiceStatusEnum.New)
        {
            InitializeComponent();

            // Only the saved language "ar" gives right-to-left layout; any other value gives
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new EnrollStudentsInPublicHEIStep1ViewModel(title, serviceId, applicationId, status));

            DateTime currentDate = DateTime.Now;
            // The latest birth date the picker allows is exactly 15 years before the moment of
            // construction.
            DateTime eighteenYearsAgo = currentDate.AddYears(-15);
            dateofbirth.MaximumDate = eighteenYearsAgo;

            // Expiry dates cannot be earlier than construction time, and the passport issue date
            // cannot be later than it.
            EmirateIDExpiryDate.MinimumDate = DateTime.Now;
            PassportDateofissue.MaximumDate = DateTime.Now;
            StudentPassportDateOfExpiry.MinimumDate = DateTime.Now;
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so this logs only whether the task had already faulted when
            // it was returned.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical offset is passed as a float, and if this call throws, the corner
                // shape is reset to offset 0.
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
            // Speech is stopped whenever the page leaves view, so reading does not carry over to
            // another page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void ImageEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (emiratId.Text.Length > 0)
            {
                string emiratesId = "784" + emiratId.Text;
            }

        }
    }
}
