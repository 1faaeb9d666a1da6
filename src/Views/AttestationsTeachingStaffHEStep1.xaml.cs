/*
 * Page code-behind that, when built with a title and service id, lays out right-to-left for Arabic
 * and attaches its view model. It reshapes the header corners as the content scrolls and stops
 * text-to-speech when the page disappears.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using JaldeZo.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationsTeachingStaffHEStep1 : BaseView
    {
        public AttestationsTeachingStaffHEStep1(string Title, int serviceid = 0)
        {
            InitializeComponent();

            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this.WireViewModel<AttestationsTeachingStaffHEViewModel>(new AttestationsTeachingStaffHEViewModel(Title, serviceid,null,null));
        }

        private void BackButton_Tapped(object sender, EventArgs e) =>
          Console.WriteLine(Navigation.PopModalAsync().IsFaulted);

        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header update throws, it falls back to the unscrolled state with offset
                // 0.
                gridHeaderView.OnCornerChangeing(0f);
                Console.WriteLine(ex.Message);
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any ongoing speech once the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
