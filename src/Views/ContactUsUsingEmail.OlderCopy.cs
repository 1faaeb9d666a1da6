/*
 * Code-behind for a modal contact page. The constructor binds two named elements to their own
 * TaskCountViewModel instances, mirrors the layout for Arabic, and prefills the message body from
 * saved settings. Tapping the close gesture pops the modal. The send handler warns and stops when
 * the checkbox is unticked.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.Landing;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsUsingEmail : ContentPage
    {
        public ContactUsUsingEmail()
        {
            InitializeComponent();


            // Each element gets a separate TaskCountViewModel instance, so the two do not share
            // view-model state.
            ddds.BindingContext = new TaskCountViewModel();
            MinisterGrid.BindingContext = new TaskCountViewModel();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // If no value is saved, the body keeps whatever text the XAML gives it.
            if (!string.IsNullOrEmpty(Settings.Participent))
            {
                bodyContactUs.Text = Settings.Participent;

            }
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private void OnRightMenuClosed(object sender, EventArgs e)
        {
        }

        private void OnRightMenuClosing(object sender, EventArgs e)
        {
        }

        private async void btnSend_Clicked(object sender, EventArgs e)
        {
            btnSend.OnSubmit();
            // After OnSubmit, an unticked checkbox shows a warning, calls OnSubmitQuestions on the
            // button and returns early.
            if (!checkBox.Checked)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Warning, ApplicationResource.warning_default_title, ApplicationResource.SubmissionMsg, ApplicationResource.OK, null);
                btnSend.OnSubmitQuestions();
                return;
            }

        }
    }
}
