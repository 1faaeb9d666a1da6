/*
 * Popup that offers payment for an application: it keeps the application and service ids, shows
 * the pending notice and number, and removes itself before acting. Pay opens PaymentPage modally;
 * close returns straight to the root modal.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    /// <summary>
    /// The payment reminder shown after a submission that needs paying: the application number, "proceed to pay" and close.
    /// </summary>
    public class PaymentView : PopupPage
    {
        private readonly string _applicationId;
        private readonly string _serviceId;

        public PaymentView(string applicationId, string serviceId, bool canClose = true)
        {
            _applicationId = applicationId;
            _serviceId = serviceId;
            // False stops a tap on the background from dismissing the popup.
            CloseWhenBackgroundIsClicked = canClose;
            var pay = new Button { StyleId = "btnProceedToPay", Text = ApplicationResource.ProceedToPay };
            pay.Clicked += Pay_Clicked;
            var close = new Button { StyleId = "btnClosePayment", Text = ApplicationResource.Close };
            close.Clicked += Close_Clicked;
            Content = new StackLayout
            {
                Padding = 20,
                Children =
                {
                    new Label { Text = ApplicationResource.PendingPayment },
                    new Label { Text = ApplicationResource.ApplicationNumber + ": " + applicationId },
                    pay,
                    close
                }
            };
        }

        private async void Pay_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is removed before the payment page is pushed; the callback ignores the
                // paid flag, so success and failure both end in App.PopToRootModal.
                await PopupNavigation.Instance.PopAsync();
                await Application.Current.MainPage.Navigation.PushModalAsync(new PaymentPage(_applicationId, paid => App.PopToRootModal(), _serviceId));
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        private async void Close_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
                App.PopToRootModal();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
