/*
 * Runs a payment flow inside a web view. On each appearance it fetches payment details for the CRM
 * id, optionally puts the sub-code on the first service, posts the details to get a payment URL,
 * and loads that URL into the browser. From then on, browser navigation events drive the flow. A
 * finish.html URL ending in status=payment_deposited marks the payment completed and keeps the
 * loader up. A later service-catalog URL either checks the status with the server and reports it
 * through the submission callback, or, if nothing was deposited, closes the page and returns to
 * the confirmation page. _isPaymentCompleted and CallFirstTime are shared across these handlers.
 */
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.Payment;
using JaldeZo.Resources;
using JaldeZo.Views.Services.ConfirmationPage;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : BaseView
    {
        bool _pageIsBusy;
        /// <summary>
        /// Raises a change notification because the page is its own BindingContext, so bindings in
        /// the XAML follow this value.
        /// </summary>
        public bool PageIsBusy
        {
            get
            {
                return _pageIsBusy;
            }
            set
            {
                _pageIsBusy = value;
                OnPropertyChanged(nameof(PageIsBusy));
            }
        }
        private string _crmId;
        private Action<bool> _submissionCallBack;
        private string _serviceSubCode;
        private int _stepNum;
        /// <summary>
        /// Set to true by the navigation handlers and never set back to false here. While true, the
        /// finally blocks leave the loader showing.
        /// </summary>
        bool _isPaymentCompleted = false;
        /// <summary>
        /// Becomes true only after a "completed" status, so later service-catalog navigations are
        /// neither cancelled nor checked again.
        /// </summary>
        private bool CallFirstTime = false;
        /// <summary>
        /// stepNum is used both as the selected step and as the total step count, so the payment
        /// step is always shown as the last one, for example step 4 of 4 by default.
        /// </summary>
        public PaymentPage(string crmId, Action<bool> submissionCallBack, string serviceSubCode, int stepNum = 4)
        {
            InitializeComponent();
            _crmId = crmId;
            _submissionCallBack = submissionCallBack;
            _serviceSubCode = serviceSubCode;
            steps.StepSelected = stepNum;
            steps.Steps = stepNum;
            BindingContext = this;
            Title = "payment";
            _stepNum = stepNum;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can only be left
            // through the navigation logic below.
            return true;
        }
        private async void Browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                if (e.Url.Contains("finish.html") && e.Url.EndsWith("status=payment_deposited"))
                {
                    if (!_isPaymentCompleted)
                    {
                        _isPaymentCompleted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                // Hides the loader unless a deposit was detected; in that case the status check
                // started in browser_Navigating decides what happens next.
                if (!_isPaymentCompleted)
                {
                    CallApi.Hide();
                    PageIsBusy = IsBusy = false;
                }
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private async void GoBack(object sender, EventArgs e)
        {
            try
            {
                CallApi.Show();
                // The payment modal is popped before the stack is inspected, so the checks below
                // see only the pages under it.
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
                if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "emsatExam"))
                {
                    return;
                }
                else if (!Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "ServiceConfirmationPage"))
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(_crmId, _serviceSubCode, _stepNum, _submissionCallBack));
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                CallApi.Show();
                PageIsBusy = IsBusy = true;
                PaymentDetail paymentDetail = await PaymentController.GetPaymentDetails(_crmId);
                // When no details come back, no alert is shown; the finally block only clears the
                // busy state.
                if (paymentDetail != null)
                {
                    // Only the first service entry is changed, and only when a sub-code was given
                    // and at least one service exists.
                    if (!string.IsNullOrEmpty(_serviceSubCode) && paymentDetail.purchaseDetails != null && paymentDetail.purchaseDetails.Service != null && paymentDetail.purchaseDetails.Service.Any())
                    {
                        paymentDetail.purchaseDetails.Service[0].serviceCode = _serviceSubCode;
                    }
                    PaymentDetailUrlResponse PaymentDetailUrl = await PaymentController.PostPaymentDetail(paymentDetail);
                    // Accepts only a non-blank value starting with "http", which covers https too;
                    // anything else shows the server error alert.
                    if (PaymentDetailUrl != null && !string.IsNullOrWhiteSpace(PaymentDetailUrl.data) && PaymentDetailUrl.data.StartsWith("http"))
                    {
                        browser.Source = PaymentDetailUrl.data;
                    }
                    else
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
                PageIsBusy = IsBusy = false;
            }
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Passes the vertical scroll offset to the header; if that fails, the corners are
                // reset to offset 0.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }
        private async void browser_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                // Every navigation scrolls the page back to the top.
                scrollParent.ScrollToAsync(0, 0, true);
                if (e.Url.Contains("finish.html")&& e.Url.EndsWith("status=payment_deposited")&& !_isPaymentCompleted)
                {
                    CallApi.Show();
                    _isPaymentCompleted = true;
                    PageIsBusy = IsBusy = true;
                }
                // Cancels the navigation and clears the source, so the catalog page is never shown
                // after a deposit.
                if (e.Url.Contains("service-catalog")&& _isPaymentCompleted && !CallFirstTime)
                {
                    e.Cancel = true;
                    browser.Source = null;
                    PaymentStatus paymentStatus = await PaymentController.CheckPaymentStatus(_crmId);
                    // Only the exact status string "completed" counts as success; any other value,
                    // or null, reports false.
                    if (paymentStatus != null && paymentStatus.status == "completed")
                    {
                        CallFirstTime = true;
                        _submissionCallBack(true);
                    }
                    else
                    {
                        // CallFirstTime stays false here, so the next service-catalog navigation
                        // runs the status check again.
                        _submissionCallBack(false);
                        PageIsBusy = IsBusy = false;
                    }
                }
                else if (e.Url.Contains("service-catalog") && !_isPaymentCompleted)
                {
                    // Reaching the catalog without a deposit is handled like leaving: the page
                    // closes and the confirmation page opens.
                    GoBack(null, null);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                CallApi.Hide();
                PageIsBusy = IsBusy = false;
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
            }
            finally
            {
                if(!_isPaymentCompleted)
                {
                    PageIsBusy = IsBusy = false;
                    CallApi.Hide();
                }
            }
        }
    }
}
