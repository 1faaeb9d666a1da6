/*
 * Code-behind for a modal form page: it builds the XAML, sets reading direction from the saved
 * language and binds a StudentAcdemicRecordViewModel made from the title and optional request id.
 * Both back buttons ask for confirmation before popping the modal, and leaving the page stops
 * text-to-speech.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAcadmicRecord : BaseView
    {
        public StudentAcadmicRecord(string Title, string Requestid = null)
        {
            InitializeComponent();

            // Only the saved language "ar" switches to right-to-left; any other value keeps
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ?  FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            this.WireViewModel<StudentAcdemicRecordViewModel>(new StudentAcdemicRecordViewModel(Title, null, null, Requestid));
            // Future birth dates can't be picked; the cap is the time the page was built.
            dateofBirthEntry.MaximumDate = DateTime.Now;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech still playing so it doesn't outlive the page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if(await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                {
                    await this.Navigation.PopModalAsync();
                }
                
            });
            // Returning true blocks the default back navigation; the page closes only if the user
            // confirms the alert queued above.
            return true;
        }

        private async void BackButton_Tapped(object sender, EventArgs e)
        {
            if(await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
            {
                await this.Navigation.PopModalAsync();
            }
            
        }

        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {

                // The header's corners follow the vertical offset; on failure they reset to offset
                // 0.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch(Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }

        }

        private void Btn_continue_ButtonTapped(object sender, EventArgs e)
        {
        }
    }
}
