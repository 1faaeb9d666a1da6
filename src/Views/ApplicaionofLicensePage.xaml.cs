/*
 * Hosts a modal page bound to ApplicationofLicenseViewModel. It sets the reading direction from
 * the saved language and asks for confirmation before closing from either the on-screen back
 * control or the hardware back key. It also stops text-to-speech when hidden and passes scroll
 * offsets to the header view.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ApplicaionofLicensePage : BaseView
    {
        private int firstNavigation = 0;
        public ApplicaionofLicensePage(string Title)
        {
            InitializeComponent();
            // Arabic ("ar") lays the page out right-to-left; every other saved language uses
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            BindingContext = new ApplicationofLicenseViewModel(Title,null,null);
            ViewModels.newBaseViewModel.WireViewModel(this, BindingContext as ViewModels.newBaseViewModel);
        }
            
        async void BackButton_Tapped(object sender, System.EventArgs e)
        {
            if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
            {
                await Navigation.PopModalAsync();
            }
        }
       

        protected override bool OnBackButtonPressed()
        {
            // Returning true below cancels the default back navigation at once, so the
            // confirmation runs asynchronously on the main thread and the modal is popped only if
            // the user picks Yes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                {
                    await Navigation.PopModalAsync();
                }
            });

            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Halts any speech still playing so it does not continue after the page is gone.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        void Btn_continue_ButtonTapped(System.Object sender, System.EventArgs e)
        {
        }

        void OnScrollEventHandler(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset drives the header's corner change; a failure is only
                // written to the console.
                this.gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }

}
