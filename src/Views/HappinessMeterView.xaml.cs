/*
 * Shows a satisfaction survey widget inside a web view and, once the survey finishes or the user
 * taps back, returns to the right place in the app. The constructors store the service,
 * application, payment, general and CRM values, then either build the page at once (general mode)
 * or wait for a CallHappinessMeter message from the view model. HandelHappinessMeter writes an
 * HTML page whose script loads the widget, and the widget's finish callback redirects to a fixed
 * address. Browser_Navigating catches that redirect, cancels it and chooses the next screen;
 * BackButton_Tapped repeats the same choice without the alert or payment branches.
 */
using System;
using System.Linq;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HappinessMeterView : BaseView
    {
        /// <summary>
        /// Created by the main constructor from the service id; it supplies the sequence ids and
        /// service names written into the widget attributes.
        /// </summary>
        HappinessMeterViewModel ViewModel;
       private  string _applicationId;
       private  string _serviceId;
       /// <summary>
       /// When true, finishing the survey opens the payment popup instead of leaving this page.
       /// </summary>
       private  bool _isPayment;
        /// <summary>
        /// Chooses between the general web widget, built at once, and the service widget, built
        /// only after the view model's message arrives.
        /// </summary>
        private bool _IsGeneral;
        bool _isLoaded;
        /// <summary>
        /// When empty, leaving goes to the dashboard; otherwise it opens the confirmation page for
        /// this id.
        /// </summary>
        string _crmApplicationId;
        /// <summary>
        /// Passed with the CRM id to the confirmation page; the main constructor defaults it to 4.
        /// </summary>
        int _stepNum;
        // The named-argument forms the services' view models use: the shown number, the CRM id and the step are mapped onto the main constructor.
        public HappinessMeterView(object serviceId = null, object refNumber = null, bool isPaymentRequired = false, bool isConcurrentExam = false, string applicationId = null, int stepNumber = 4,
            bool status = false, bool isfromsubmitrquest = false, string tamminapplicationid = null, bool isMusanedService = false, bool isPaymentDone = false,
            string crmApplicationId = null, string templateId = null, string decisiveId = null)
            : this(serviceId?.ToString() ?? templateId, refNumber?.ToString() ?? decisiveId, isPaymentRequired, false, crmApplicationId ?? applicationId ?? tamminapplicationid, stepNumber)
        {
        }
        /// <summary>
        /// Forwards with the payment and general flags both false, so the two boolean arguments
        /// have no effect here.
        /// </summary>
        public HappinessMeterView(string serviceId, object applicationId, bool IsCCC, bool IsPES, string crmId, int stepNum) : this(serviceId, applicationId?.ToString(), false, false, crmId, stepNum)
        {
        }
        /// <summary>
        /// Keeps the payment flag but always forwards general as false, so this overload always
        /// waits for the view model's message.
        /// </summary>
        public HappinessMeterView(object serviceid, object applicationId, bool isPayment, bool isComeFromSuccess, string crmId, int stepNum) : this(serviceid?.ToString(), applicationId?.ToString(), isPayment, false, crmId, stepNum)
        {
        }
        /// <summary>
        /// All other constructors end here; every field must be set before the general branch calls
        /// HandelHappinessMeter, because that method reads them.
        /// </summary>
        public HappinessMeterView(string serviceid,string applicationId = null,bool isPayment = false,bool isGeneral=false, string crmId=null, int stepNum=4)
        {
            InitializeComponent();
            // Arabic is laid out right to left, and any other saved language left to right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModel = new HappinessMeterViewModel(serviceid);
            _applicationId = applicationId;
            _isPayment = isPayment;
            _serviceId = serviceid;
            _IsGeneral = isGeneral;
            _crmApplicationId = crmId;
            _stepNum = stepNum;
            this.WireViewModel( ViewModel);
            if (!isGeneral)
            {
                // The handler ignores the sender it receives and reads this page's own ViewModel,
                // so the widget uses whatever sequence ids that object holds when the message is
                // sent.
                MessagingCenter.Subscribe<HappinessMeterViewModel>(this, "CallHappinessMeter", HandelHappinessMeter);
            }
            else
            {
                // General mode needs no service data, so the page is built straight away with no
                // subscription.
                HandelHappinessMeter(ViewModel);
            }
        }

        /// <summary>
        /// Each branch builds a full HTML document and sets it as the browser's source; the loader
        /// flag is raised and lowered around this synchronous work.
        /// </summary>
        void HandelHappinessMeter(HappinessMeterViewModel obj)
        {
            
            ViewModel.ShowLoader = true;
            if (!_IsGeneral)
            {
                var email = Helpers.Settings.email;
                // Script body of callback(data): both the success and failure outcomes redirect to
                // the same fixed address, which Browser_Navigating watches for.
                string html = @"{if (data === 'success') {window.location.href = 'https://www.google.com'} else {window.location.href = 'https://www.google.com'}	}";
                var html2 = "";
                HtmlWebViewSource webViewSource = new HtmlWebViewSource();
                webViewSource.SetBinding(HtmlWebViewSource.HtmlProperty, "HTMLDesc");
                string key = "";
                // The widget key depends on the platform; on any platform other than iOS or
                // Android it stays empty.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Do something iOS specific
                    key = "<IOS_HAPPINESS_METER_KEY>";
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // Do something Anroid specific
                    key = "<ANDROID_HAPPINESS_METER_KEY>";
                }
                 // Service widget: the sequence ids and both service names come from the view
                 // model, and the email comes from saved settings. Customer, transaction and
                 // Emirates ids are fixed at "0". data-on-finish calls the callback defined in the
                 // final script tag.
                 html2 = $"<!doctype html>" +
    $"<html class=\"no-js\" lang=\"\">" +
    $"<head>" +
    $" <meta charset=\"utf-8\">" +
    $"  <title></title>" +
    $"  <meta name=\"description\" content=\"\">" +
    $" <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">" +
    $"  <link rel=\"manifest\" href=\"site.webmanifest\">" +
    $" <link rel=\"apple-touch-icon\" href=\"icon.png\">" +
    $"  </head>" +
    $"<body>" +
    $"  <div class=\"page-loader js-loader\">" +
    $" <div class=\"loader-box\">" +
    $"  <div class=\"loader-circle\">" +
    $" <div class=\"lds-ring\">" +
    $" <div></div>" +
    $" <div></div>" +
    $" <div></div>" +
    $" <div></div>" +
    $" </div>" +
    $" </div>" +
    $" </div>" +
    $" </div>" +
    $" <script id = \"happiness-meter-widget-script\"" +
    $" async" +
    $" src = \"https://happinessmeter.gov.ae/webwidget/services.js\"" +
    $" data-container-id=\"happiness-meter-widget-container\"" +
    $" data-language=\"{Settings.SavedLanguage}\"" +
    $" data-key=\"{key}\"" +
    $" data-on-finish=\"callback(textStatus)\"" +
    $" data-entity-sequence-id=\"{ViewModel?.Dataentitysequenceid}\"" +
    $" data-main-service-sequence-id=\"{ViewModel?.Datamainservicesequenceid}\"" +
    $" data-subservice-sequence-id=\"{ViewModel?.Datasubservicesequenceid}\"" +
    $" data-subservice-complementary-id= \"{ViewModel?.Datasubservicecomplementaryid}\"" +
    $" data-full-sequence-code = \"{ViewModel?.Datafullsequencecode}\"" +
    $" data-service-name-en= \"{ViewModel?.Dataservicenameen}\"" +
    $" data-service-name-ar= \"{ViewModel?.Dataservicenamear}\"" +
    $" data-customer-id = \"0\"" +
    $" data-email=\"{email}\"" +
    $" data-phone=\" +971000000000\"" +
    $" data-transaction-id=\"0\"" +
    $" data-emirates-id=\"0\"" +
    $" data-version = \"latest\"" +
    $" data-delay =\"0\"" +
    $" data-mode= \"auto\"" +
    $" data-mode-click-id=\"happiness-meter-widget-button\"" +
    $" data-css-url= \"https://happinessmeter.gov.ae/webwidget/services.css\"" +
    $" data-origin-url=\"https://happinessmeter.gov.ae\"" +
    $" >" +
    $"</script>" +
    " <script> function callback(data) " + html + @" </script> </body></html> ";
                
                webViewSource.Html = html2;
                browser.Source = webViewSource;
            }
            else
            {
                // Same redirect callback as the service branch, so both modes finish through the
                // same navigation check.
                var html = @"{if (data === 'success') {window.location.href = 'https://www.google.com'} else {window.location.href = 'https://www.google.com'}	}";
                var html2 = "";
                HtmlWebViewSource webViewSource = new HtmlWebViewSource();
                webViewSource.SetBinding(HtmlWebViewSource.HtmlProperty, "HTMLDesc");
                string key = "";
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Do something iOS specific
                    key = "<IOS_HAPPINESS_METER_KEY>";
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // Do something Anroid specific
                    key = "<ANDROID_HAPPINESS_METER_KEY>";
                }

                 // General web widget: unlike the service branch it sends no service sequence ids,
                 // fixes the entity sequence id at "0" and uses fixed contact values.
                 html2 = $"<!doctype html><html class=\"no-js\" lang=\"\"> <head> <meta charset=\"utf-8\"> <title></title> <meta name=\"description\" content=\"\"> <meta name=\"viewport\" content=\"width=device-width,initial-scale=1\"> <link rel=\"manifest\" href=\"site.webmanifest\"> <link rel=\"apple-touch-icon\" href=\"icon.png\"> </head> <body> <div class=\"page-loader js-loader\"> <div class=\"loader-box\"> <div class=\"loader-circle\"> <div class=\"lds-ring\"> <div></div> <div></div> <div></div> <div></div></div> </div></div></div> <script id=\"happiness-meter-widget-web-script\"  async src=\"https://happinessmeter.gov.ae/webwidget/web.js\"" +
$" data-container-id=\"happiness-meter-widget-container\"" +
$" data-language=\"{Settings.SavedLanguage}\"" +
$" data-key=\"{key}\"" +
$" data-on-finish=\"callback(textStatus)\"" +
$" data-entity-sequence-id=\"0\"" +
$" data-customer-id=\"0\"" +
$" data-email=\"happinessmeter@happinessmeter.gov.ae\"" +
$" data-phone=\"+971000000000\"" +
$" data-transaction-id=\"0\"" +
$" data-emirates-id=\"0\"" +
$" data-version=\"latest\"" +
$" data-delay=\"0\"" +
$" data-mode=\"auto\"" +
$" data-mode-click-id=\"happiness-meter-widget-button\"" +
$" data-css-url=\"https://happinessmeter.gov.ae/webwidget/web.css\">" +
$"</script> <script>function callback(data) " + html + @"</script> </body> </html> ";
      
                webViewSource.Html = html2;
                browser.Source = webViewSource;
            }
            
        
        ViewModel.ShowLoader = false;
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page can only be left through
        /// the widget's finish redirect or the on-screen back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        private async  void Browser_Navigating(object sender,WebNavigatingEventArgs e)
        {
            try
            {
                ViewModel.ShowLoader = true;
                // The comparison includes the trailing slash that the browser adds to a bare host
                // address; any other navigation goes ahead unchanged.
                if(e.Url == "https://www.google.com/" )
                {
                    // Cancelling keeps the web view from loading the redirect target, so only the
                    // app's own navigation follows.
                    e.Cancel = true;
                    if (!_IsGeneral)
                    {
                        ViewModel.ShowLoader = false;
                        // Without an application id, the handler only shows an alert built from
                        // resource strings and the page stays open.
                        if (string.IsNullOrEmpty(_applicationId))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage, ApplicationResource.OK);
                        }
                        else
                        {
                            if (!_isPayment)
                            {
                                // When a modal titled "payment" is on the stack, one extra modal
                                // is popped without animation before the animated pop.
                                if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "payment"))
                                {
                                        await Application.Current.MainPage.Navigation.PopModalAsync(false);
                                }
                                await Application.Current.MainPage.Navigation.PopModalAsync();
                                if (string.IsNullOrEmpty(_crmApplicationId))
                                {
                                    // An absolute Prism URI starts a new navigation stack with the
                                    // dashboard as its root.
                                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                                }
                                else if (!Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "ServiceConfirmationPage"))
                                {
                                    await Application.Current.MainPage.Navigation.PushModalAsync(new Services.ConfirmationPage.ServiceConfirmationPage(_crmApplicationId, _stepNum));
                                }
                              
                            }
                            else
                            {
                                // With payment required, the payment popup opens over this page,
                                // which stays on the modal stack.
                                PaymentView _popup = new PaymentView(_applicationId, _serviceId, false)
                                {
                                };
                                await PopupNavigation.Instance.PushAsync(_popup, true);
                            }
                        }
                    }
                    else
                    {
                        // General mode has nothing to route to, so it only closes the top modal.
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged and reported but not rethrown, because an exception escaping
                // an async void handler would not reach any caller.
                Console.WriteLine(ex.Message);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                // Runs on every path, including non-matching URLs, so the loader raised at the
                // start is always cleared.
                ViewModel.ShowLoader = false;
            }
        }
      
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech output still playing when the page goes away.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        /// <summary>
        /// Follows the same routing as the survey finish, but without the missing-id alert and the
        /// payment popup; in service mode with payment set, the tap only shows and hides the
        /// loader.
        /// </summary>
        async void BackButton_Tapped(object sender,EventArgs e)
        {
            try
            {
                ViewModel.ShowLoader = true;
                if (!_IsGeneral)
                {
                    if (!_isPayment)
                    {
                        if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "payment"))
                        {
                            await Application.Current.MainPage.Navigation.PopModalAsync(false);
                        }
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                        if (string.IsNullOrEmpty(_crmApplicationId))
                        {
                            await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                        }
                        else if (!Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "ServiceConfirmationPage"))
                        {
                            await Application.Current.MainPage.Navigation.PushModalAsync(new Services.ConfirmationPage.ServiceConfirmationPage(_crmApplicationId, _stepNum));
                        }
                    }
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                ViewModel.ShowLoader = false;
            }
        }
    }
}
