/*
 * Xamarin.Forms page that shares the view model it is given, mirrors its layout for Arabic, closes
 * itself as a modal on back tap, passes the scroll offset to the header view, and stops
 * text-to-speech when it goes off screen.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCCSuggestionStep3  : BaseView
    { 

        public CCCSuggestionStep3(ViewModels.CCCSuggestionViewModel vm)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; any other value, null included, gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar"
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;
            BindingContext = vm;
        } 

        void BackButton_Tapped(System.Object sender, System.EventArgs e)
        {
            // The pop is not awaited, so this logs the task's state only at the moment it starts.
            System.Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the scroll offset cannot be applied, the header is given offset 0 instead.
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops speech when the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();

        }
    }
}
