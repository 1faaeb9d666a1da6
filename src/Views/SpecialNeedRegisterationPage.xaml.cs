/*
 * Builds the registration page from a title, an optional request id and an edit flag, choosing
 * right-to-left layout for Arabic and attaching a new view model. Both back paths confirm exit
 * with an alert before popping the modal, the header corners follow the scroll offset, and leaving
 * the page stops any speech.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.AppModel;
using JaldeZo.Interfaces;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialNeedRegisterationPage : BaseView
    {
        int firstNavigation = 0;
        public SpecialNeedRegisterationPage(string Title, string Requestid = null, bool iseditable = false)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new SpecialNeedRegisterationViewModel(Title, null, null, Requestid, iseditable));
            // The birth date picker is limited to today or earlier, with the limit fixed when the
            // page is built.
            dateofBirthEntry.MaximumDate = DateTime.Now;
		}
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping speech here keeps text-to-speech from continuing after the page is left.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override bool OnBackButtonPressed()
        {
            // The override must return at once while the alert is awaited, so the alert runs on
            // the main thread and true is returned immediately to block the default pop.
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                {
                    await Navigation.PopModalAsync();
                }
                
                
            });
            return true;
        }

        private async void BackButton_Tapped(object sender, EventArgs e)
        {

            if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
            {
                await Navigation.PopModalAsync();
            }
            
        }


        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // For example, a ScrollY of 40 passes 40 to the header, and any error resets the
                // corners with 0.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }

        private void Btn_continue_ButtonTapped(object sender, EventArgs e)
        {
            
        }
    }
}
