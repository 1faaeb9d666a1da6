using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationsContinousStudentHEStep2 : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttestationsContinousStudentHEStep2"/> class.
        /// </summary>
        /// <param name="vm">The vm.</param>
        public AttestationsContinousStudentHEStep2(AttestationsContinousStudentHEViewModel vm)
        {
            InitializeComponent();
            // Only the saved language "ar" flips the page to right-to-left; every other value,
            // including an unset one, gives left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
        }

        /// <summary>
        /// Handles the Tapped event of the BackButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so this logs only whether the task had already faulted by
            // the time it returned.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        /// <summary>
        /// Scroll view scrolled event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScrolledEventArgs"/> instance containing the event data.</param>
        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header rejects the scroll offset, reset its corners to the unscrolled
                // state so the header still has a defined shape.
                gridHeaderView.OnCornerChangeing(0f);
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Disappearing" /> event.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stop any speech still playing so it does not carry on after this page is gone.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
