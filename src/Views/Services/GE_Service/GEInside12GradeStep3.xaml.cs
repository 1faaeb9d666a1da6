/*
 * Shows step three of a modal flow that shares a GEInside12GradeViewModel, with the layout
 * mirrored for Arabic. The on-screen back control and the hardware back button both close the
 * modal. Each time the page appears, it puts actionButtons into a visual state chosen from the
 * view model's application status.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.ViewModels.Equivalency;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GEInside12GradeStep3 : ContentPage
    {
        /// <summary>
        /// Holds the same instance as BindingContext so GoToState can read the status.
        /// </summary>
        GEInside12GradeViewModel vm;
        public GEInside12GradeStep3(GEInside12GradeViewModel gEInside12GradeViewModel)
        {
            InitializeComponent();

            BindingContext = gEInside12GradeViewModel;
            vm = gEInside12GradeViewModel;
            // Runs only at construction, so a language change takes effect only on a new page
            // instance.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

       
        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
        }
        async void BackButton_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            // Returning true marks the press handled, so the platform adds no navigation of its
            // own.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page refreshes the button state.
            GoToState();
        }
        void GoToState()
        {

            // New and Draft both map to "New"; any other status changes no state, leaving the
            // buttons as they were.
            switch (vm._applicationStatus)
            {
                case ServiceStatusEnum.New:
                case ServiceStatusEnum.Draft:
                    VisualStateManager.GoToState(actionButtons, "New");
                    break;
                case ServiceStatusEnum.Returned:
                    VisualStateManager.GoToState(actionButtons, "Returned");
                    break;
            }
        }
    }
}
