using System;
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using JaldeZo.Helpers;
using JaldeZo.UAEPass;
using JaldeZo.DependencyServices;
using System.Web;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UAEPassWebView : BaseView
    {

       /// <summary>
       /// Set once by the constructor; it picks the message name under which a received
       /// authorization code is broadcast.
       /// </summary>
       bool isSignUp = false;

        /// <summary>
        /// Resets the stored UAE Pass results in Settings before loading the authentication URL, so
        /// values from an earlier attempt don't carry into this one.
        /// </summary>
        public UAEPassWebView(bool isSignUp = false)
        {
            InitializeComponent();
            Settings.UAEPassUserInfo = null;
            Settings.ISLogedInByUAEPass = false;
            Settings.IsRegistrationUAEPass = false;
            webView.Source = UAEPassAuthenticator.UAEPassAuthenticationUrl;
            webView.Navigating += WebView_Navigating;
            this.isSignUp = isSignUp;
            // Register to receive messages.
            MessagingCenter.Unsubscribe<string>(this, "CallBackURL");
            // Any non-empty string sent on "CallBackURL" is loaded into the web view, which raises
            // Navigating again and so passes through WebView_Navigating.
            MessagingCenter.Subscribe<string>(this, "CallBackURL", (obj) =>
            {
                try
                {
                    if (!string.IsNullOrEmpty(obj))
                    {
                        webView.Source = obj;
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        /// <summary>
        /// Every URL the web view is about to load comes here, and only URLs containing "uaepass"
        /// are acted on. A server error restarts authentication, a digital-id URL hands off to the
        /// installed app, and anything else is parsed as a query string for an error or a code.
        /// </summary>
        private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                System.Console.Error.WriteLine("URL : " + e.Url);
                if (!string.IsNullOrEmpty(e.Url) && e.Url.Contains("uaepass"))
                {
                    // After reloading the authentication page, the user is sent to the store
                    // listing for the current platform, iOS or otherwise Android.
                    if (e.Url.Contains("uaepass?error=server_error"))
                    {
                        webView.Source = UAEPassAuthenticator.UAEPassAuthenticationUrl;

                        string iosURL = $"https://apps.apple.com/ae/app/uae-pass/{(UAEPassAuthenticator.AppEnvironment == UAEPassEnvironment.Staging ? "id1377158818" : "id1377158818")}";
                        string androidURL = $"https://play.google.com/store/apps/details?id={(UAEPassAuthenticator.AppEnvironment == UAEPassEnvironment.Staging ? "ae.uaepass.mainapp" : "ae.uaepass.mainapp")}";
                        await CommonUtils.OpenURLAsync(Device.RuntimePlatform == Device.iOS ? iosURL : androidURL, true);
                    }
                    else
                    {
                       
                         // The rewritten URL is launched in the app. Navigation is cancelled only
                         // in Staging; in other environments the web view goes on loading the URL
                         // too.
                         if (DependencyService.Get<IUAEPassAuthentication>().IsAppInstalled()  && e.Url.Contains("uaepass://digitalid-users"))
                        {
                            await Launcher.TryOpenAsync(UAEPassMobileAppURL(e.Url, "successurl=", "&failureurl="));
                            if (UAEPassAuthenticator.AppEnvironment == UAEPassEnvironment.Staging)
                            {
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                string resultString = e.Url.Replace("moeuaeapp://uaepass?", "");

                NameValueCollection userData = System.Web.HttpUtility.ParseQueryString(resultString);

                string error = userData["error"];
                // An error parameter takes precedence over a code. The error value is broadcast on
                // "UAEPass_state", and on cancellation or access_denied the view is moved to a
                // static page.
                if (error != null)
                {
                    System.Console.WriteLine("UAE Pass error : " + e.Url);
                    MessagingCenter.Send<string>(error, "UAEPass_state");
                    if (resultString.Contains("cancelledOnApp") || resultString == "cancelledOnApp" || resultString.Contains("access_denied"))
                    {
                        // this part for reset web link
                        webView.Source = "https://www.portal.example/FixedAssets/404.svg";
                    }
                }
                                    else
                                    {
                                        string UAEPassCode = userData["code"];

                                        if (UAEPassCode != null)
                                        {
                                            // Both branches leave the callback page, close this
                                            // modal and then send the code. Sign-in uses
                                            // "UAEPass_code" and also calls CallApi.Show, while
                                            // sign-up uses "UAEPass_CreateUser". PopModalAsync
                                            // expects this page to have been pushed modally.
                                            if (!isSignUp)
                                            {
                                                webView.Source = "https://www.portal.example/FixedAssets/404.svg";

                                                System.Console.WriteLine("UAE Pass Code received");

                                                await Navigation.PopModalAsync();
                                                MessagingCenter.Send<string>(UAEPassCode, "UAEPass_code");
                                                CallApi.Show(null);
                                            }
                                            else
                                            {
                                                webView.Source = "https://www.portal.example/FixedAssets/404.svg";
                                                System.Console.WriteLine("UAE Pass Code received");
                                                await Navigation.PopModalAsync();
                                                MessagingCenter.Send<string>(UAEPassCode, "UAEPass_CreateUser");


                                            }                                        
                                        }
                                        else
                                        {
                                            // With neither an error nor a code, the whole
                                            // remaining query string is broadcast as the state.
                                            System.Console.WriteLine("UAE Pass Status : " + resultString);
                                            MessagingCenter.Send<string>(resultString, "UAEPass_state");
                                            if (resultString.Contains("cancelledOnApp") || resultString == "cancelledOnApp" || resultString.Contains("access_denied"))
                                            {
                                                // this part for reset web link
                                                webView.Source = "https://www.portal.example/FixedAssets/404.svg"; 
                                            }
                                        }
                                    }
                                }
                           }
                       }
            }
            catch(Exception ex)
            {
                // Exceptions are logged here because an async void handler has no caller that
                // could await and catch them.
                ex.LogException();
            }
        }

        public string UAEPassMobileAppURL(string STR, string FirstString, string LastString)
        {

            int Pos1 = STR.IndexOf(FirstString) + FirstString.Length;
            int Pos2 = STR.IndexOf(LastString);
            string FinalString;
            FinalString = STR.Substring(Pos1, Pos2 - Pos1);
            string alertUrl = STR.Replace(FinalString, "moeuaeapp://uaepass?url=" + FinalString);
            // Staging targets the QA app by swapping the URL scheme.
            if (UAEPassAuthenticator.AppEnvironment == UAEPassEnvironment.Staging)
            {
                alertUrl = alertUrl.Replace("uaepass://", "uaepassqa://");
            }

            return alertUrl;
        }

        /// <summary>
        /// Tapping close pops this modal, and failures are logged rather than thrown.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        /// <summary>
        /// Runs each time the page disappears, including after a code is received, and asks the
        /// platform IClearWebCookies service to clear web data.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<IClearWebCookies>().ClearData();
        }
    }
}
