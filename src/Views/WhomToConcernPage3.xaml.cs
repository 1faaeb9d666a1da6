/*
 * Shows a page bound to the given WhomToCocernViewModel, mirrors its layout for Arabic, closes
 * itself as a modal page, stops text-to-speech when hidden, and reshapes the header's corners as
 * the user scrolls.
 */
using FFImageLoading.Forms;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using System;
using JaldeZo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhomToConcernPage3 : BaseView
    {
        public WhomToConcernPage3(WhomToCocernViewModel vm)
        {
            InitializeComponent();
            // Right-to-left is used only when the saved language is exactly "ar"; any other value
            // gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar"
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
          
            // The pop is not awaited, so this prints the task's fault state at the moment of the
            // call.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech still playing so it doesn't continue after the page leaves view.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the scroll offset can't be applied, the header falls back to offset 0.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
