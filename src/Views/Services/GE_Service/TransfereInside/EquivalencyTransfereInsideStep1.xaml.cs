/*
 * Hosts a Xamarin.Forms page bound to an equivalency transfer view model built from the
 * constructor arguments, and runs the model's Init command each time the page appears. The header
 * back button closes the modal at once for submitted applications; otherwise it asks for
 * confirmation first. The hardware back button always asks. Scrolling reshapes the header, and
 * leaving the page stops text-to-speech.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels.Equivalency;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service.TransfereInside {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class EquivalencyTransfereInsideStep1 : ContentPage {

    EquivalencyTransfereInsideViewModel viewModel;
    /// <summary>
    /// Kept so the header back button can skip confirmation when the status is Submitted.
    /// </summary>
    ServiceStatusEnum _applicationStatus;
    public EquivalencyTransfereInsideStep1(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null) {
      InitializeComponent();
      viewModel = new EquivalencyTransfereInsideViewModel(serviceId, serviceStatus, applicationId, backendRequestId, title);

      // Only the saved value "ar" gives right-to-left layout; any other value is left-to-right.
      this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
      this.BindingContext = viewModel;
      _applicationStatus = serviceStatus;
    }

    protected override void OnAppearing() {
      base.OnAppearing();
      // Runs on every appearance, not only the first.
      this.viewModel.Init.Execute();
    }

    async void BackButton_Tapped(object sender, EventArgs e) {
      try {
        if (_applicationStatus == ServiceStatusEnum.Submitted)
          await Navigation.PopModalAsync();
        else {
          var IsOk = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
          if (IsOk)
            await Navigation.PopModalAsync();
        }
      }
      catch (Exception ex) {
        CommonUtils.ReportException(ex);
      }
    }

    protected override bool OnBackButtonPressed() {
      try {
        // The dialog is async but this override must return at once, so the dialog is queued and
        // true is returned, cancelling default back navigation; the modal pops only after Yes.
        Device.BeginInvokeOnMainThread(async () => {
          var IsOk = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
          if (IsOk)
            await Navigation.PopModalAsync();
        });
      }
      catch (Exception ex) {
        CommonUtils.ReportException(ex);
      }
      return true;
    }

    void ScrollView_Scrolled(object sender, ScrolledEventArgs e) {
      try {
        // ScrollY is a double, so it is converted to float for the header.
        gridHeaderView.OnCornerChangeing(Convert.ToSingle(e.ScrollY));
      }
      catch (Exception ex) {
        CommonUtils.ReportException(ex);
      }
    }

    protected override void OnDisappearing() {
      base.OnDisappearing();
      // Stops any speech still playing when the page goes away.
      DependencyService.Get<ITextToSpeech>().Stop();
    }
  }
}
