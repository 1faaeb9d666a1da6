/*
 * Code-behind for the first step page of an inquiry form. The constructor sets reading direction
 * from the saved language and wires a view model built from the title, service id, optional
 * application id and action. Back navigation, from the toolbar button or the hardware key, closes
 * the modal page, and it asks for confirmation first unless the page only views. Scrolling passes
 * the offset to the header view, and leaving the page stops text-to-speech.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using JaldeZo.ViewModels;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCCInquiryStep1 : BaseView
    {
        ServiceActionEnum _action;
        public CCCInquiryStep1(string title, string serviceId, string applicationId = null, ServiceActionEnum action = ServiceActionEnum.NEW)
        {
            InitializeComponent();
            // Only the saved language code "ar" gives right-to-left; any other value, including
            // none, gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this._action = action;
            newBaseViewModel.WireViewModel(this, new CCCInquiryViewModel(title, serviceId, applicationId, action));
        }

        async void BackButton_Tapped(System.Object sender, System.EventArgs e)
        {
            // In VIEW mode nothing is being edited, so the page closes without a prompt.
            if (_action == ServiceActionEnum.VIEW)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                {
                    await Navigation.PopModalAsync();
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The prompt is queued on the main thread so that true can be returned at once, which
            // cancels the default back navigation; the page pops only if the user confirms.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                {
                    await Navigation.PopModalAsync();
                }
            });
            return true;
        }

        void ScrollView_Scrolled(System.Object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header update throws, the header is reset to offset zero and the message
                // is logged.
                gridHeaderView.OnCornerChangeing(0f);
                System.Console.WriteLine(ex.Message);
            }
        }

        void Btn_continue_ButtonTapped(System.Object sender, System.EventArgs e)
        {
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech still playing so it does not continue after the page is gone.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
