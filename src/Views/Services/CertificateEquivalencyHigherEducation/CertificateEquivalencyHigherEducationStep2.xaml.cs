/*
 * Builds row templates for detail controls and routes each control's delete event to this page, so
 * a row can ask the page to remove its entry.
 */
using JaldeZo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    public partial class CertificateEquivalencyHigherEducationStep2 : BaseView
    {
        public CertificateEquivalencyHigherEducationStep2() : base()
        {
            this.InitializeComponent();
        }

        private DataTemplate CreatePreviousStudyDetailTemplate()
        {
            // The factory runs once for each item the template renders, so every previous-study
            // control gets its own subscription to this page's delete handler.
            return new DataTemplate(() =>
            {
                var detailsControl = new PreviousAcademicDertificateDetailsControl();
                detailsControl.DeletePreviousStudyDetailTapped += this.DeletePreviousStudyDetail;
                return detailsControl;
            });
        }

        private DataTemplate CreateTravelDetailTemplate()
        {
            // Same per-item wiring as the previous-study template, for travel detail rows.
            return new DataTemplate(() =>
            {
                var travelControl = new TravelDetailsControl();
                travelControl.DeleteTravelDetailTapped += this.DeleteTravelDetailTapped;
                return travelControl;
            });
        }
    }
}
