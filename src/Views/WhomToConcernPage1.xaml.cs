/*
 * A Xamarin.Forms page that lays itself out right-to-left for Arabic and binds a
 * WhomToCocernViewModel built from the given title. Both the on-screen back button and the
 * hardware back button ask for confirmation before popping the modal. Scrolling reshapes the
 * header corners.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhomToConcernPage1 : BaseView
    {
       
        int firstNavigation = 0;
        public WhomToConcernPage1(string Title)
        {
            InitializeComponent();
            // Only the saved language "ar" gets right-to-left; any other value gets left-to-right.
            this.FlowDirection = (Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);

            this.WireViewModel<WhomToCocernViewModel>(new WhomToCocernViewModel(Title,null,null));
        }
        
     
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any text-to-speech still playing when the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        async void BackButton_Tapped(object sender, EventArgs e)
        {
            var ress = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

            if (ress)
                await Navigation.PopModalAsync();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true at once cancels the default back navigation, so the page is popped
            // only if the user answers Yes.
            Device.BeginInvokeOnMainThread(
          async () =>
          {
              var ress = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

              if (ress)
                  await Navigation.PopModalAsync();

          });
            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // If this throws, the header is reset to offset zero and the message is logged.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message); 
            }
        }

        private  void Btn_continue_ButtonTapped(object sender, EventArgs e)
        {
        }
    }
}
