/*
 * Page code-behind that builds its view model from the constructor arguments and hands the page
 * and view model to newBaseViewModel.WireViewModel. The view model's Init command runs only on the
 * page's first appearance. Scroll offsets are forwarded to the header view, and text-to-speech is
 * stopped whenever the page disappears.
 */
using System;
using JaldeZo.API.Model;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;
using Rg.Plugins.Popup.Extensions;
using System.Collections.ObjectModel;
using JaldeZo.Model.UiModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationStep1 : BaseView
    {
        /// <summary>
        /// Created once in the constructor and reused on every appearance, so its state survives
        /// when the page is shown again.
        /// </summary>
        private CertificateEquivalencyHigherEducationVMNew _vm;
        /// <summary>
        /// Guards Init so that returning to this page does not run it a second time.
        /// </summary>
        bool _isLoaded;
        public CertificateEquivalencyHigherEducationStep1(string serviceId = "",
                                      string applicationId = "",
                                      bool isEdit = true,
                                      ServiceStatusEnum serviceStatus = ServiceStatusEnum.New,
                                      string backendRequestId = null,
            ServiceDraftResponse serviceDraftResponse = null,
            ObservableCollection<DocumentUIModel> attachments = null,
            string title = null)
        {
            InitializeComponent();
            // Only the saved language "ar" gives right-to-left layout; any other value, including
            // null, gives left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // All constructor arguments pass through unchanged, in the same order.
            _vm = new CertificateEquivalencyHigherEducationVMNew (serviceId, applicationId, isEdit, serviceStatus, backendRequestId, serviceDraftResponse, attachments, title);
            newBaseViewModel.WireViewModel(this, _vm);
        }

        private void ScrollView_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                // The header's corners follow the vertical scroll offset.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If that fails, the header is reset as if at offset zero and the error is only
                // written to the console.
                gridHeaderView.OnCornerChangeing(0f);
                Console.WriteLine(ex.Message);
            }
        }

        private void CheckBox2_CheckChanged(object sender, EventArgs e)
        {
        }

        private void CheckBox1_CheckChanged(object sender, EventArgs e)
        {
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page is no longer shown.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_isLoaded)
            {
                // The flag is set before Execute, so an appearance during Init does not start it
                // again.
                _isLoaded = true;
                _vm.Init.Execute();
            }

        }

    }
}
