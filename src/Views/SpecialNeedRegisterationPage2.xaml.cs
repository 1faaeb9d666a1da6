/*
 * Code-behind for a modal page bound to a SpecialNeedRegisterationViewModel that lays itself out
 * right-to-left when the saved language is "ar", pops itself off the modal stack on back tap,
 * stops text-to-speech when it disappears, and passes the scroll offset to its header view.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialNeedRegisterationPage2 : BaseView
    {
        public SpecialNeedRegisterationPage2(SpecialNeedRegisterationViewModel vm)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);

        }



        void BackButton_Tapped(object sender,EventArgs e)
        {
            // The pop is not awaited, so the printed flag shows only the task's state at that
            // moment.
            System.Console.WriteLine(Navigation.PopModalAsync().IsFaulted);

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // Falls back to offset 0 so the header still gets a value when the scroll-driven
                // update throws.
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }

    }
}
