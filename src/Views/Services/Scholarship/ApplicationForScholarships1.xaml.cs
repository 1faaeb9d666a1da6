/*
 * Sets up the scholarship application page: it picks the layout direction from the saved language,
 * attaches a view model built from the constructor arguments, and gives two bindable layouts their
 * item templates. While scrolling, it passes the vertical offset to the header view, and when the
 * page disappears it stops text-to-speech.
 */
using System;
using JaldeZo.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationForScholarships1 : BaseView
    {
        public ApplicationForScholarships1(string title, string serviceId , string applicationId = null,ServiceStatusEnum status = ServiceStatusEnum.New , string backendRequestId = null)
        {


            InitializeComponent();
            // Only the saved language "ar" gives right-to-left; any other value, including none,
            // gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this.WireViewModel(new ApplicationForScholarshipsVM(title , serviceId , applicationId ,status ,  backendRequestId));
            BindableLayout.SetItemTemplate(languagesLayout, CreateLanguageTestItemTemplate());
            // The reference template gets this page as its one parent value.
            BindableLayout.SetItemTemplate(referencesLayout, new DataTemplate(new ReferenceTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Errors from the header are logged and reported rather than thrown out of the scroll
            // handler.
            try
            {
                gridHeaderView.OnCornerChangeing((float) e.ScrollY);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ex.ReportException();
            }
        }
        
        protected override void OnDisappearing()
        {
            
            base.OnDisappearing();
            // Stops any speech still playing once the page is no longer shown.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        
        
        
        
    }
}
