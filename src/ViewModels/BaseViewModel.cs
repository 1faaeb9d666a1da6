/*
 * Provides a base view model for Xamarin.Forms pages. It exposes bindable title, busy and
 * empty-content state through NotifyPropertyChange, and it centralises how web requests are
 * awaited and how their failures become alerts. A page is connected through WireViewModel, which
 * sets the binding context, routes appearing, disappearing and back-press callbacks to overridable
 * hooks, and passes the view's DisplayAlert methods to the alert delegates before calling
 * DidWireView. HandleWebRequest wraps a request task with the CallApi loader. On failure it hands
 * the exception to ShowMessagesFromException, which picks an alert by HTTP status and, for 400
 * responses, pulls messages out of the body through a chain of JSON decoders.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.Abstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.Views;
using Flurl.Http;
using Newtonsoft.Json;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using JaldeZo.Interfaces;
using Xamarin.Forms;
using JaldeZo.Model.JsonModels;
using Plugin.Connectivity;
using Prism.AppModel;
using Prism.Ioc;
using Application = Xamarin.Forms.Application;

namespace JaldeZo.ViewModels
{
    public class newBaseViewModel : Helpers.NotifyPropertyChange
    {
        /// <summary>
        /// The two delegate signatures match the view's DisplayAlert overloads. WireViewModel
        /// assigns them, so both stay null until a view is wired.
        /// </summary>
        public delegate Task ShowAlertMessageDelegate(string title, string message, string okaybutton);

        public delegate Task<bool> ShowAlertMessageResponseDelegate(string title, string message,
            string okaybutton, string cancelButton);

        public ShowAlertMessageDelegate ShowAlertMessage;
        public ShowAlertMessageResponseDelegate ShowAlertMessageResponse;
        public DelegateCommand Init;

        private string _title = "";

        private string _pageIsBusyMessage = "";
        private bool _IsClicked;

        public INavigation Navigation { get; set; }

        /// <summary>
        /// CheckClickable clears this flag after a short delay.
        /// </summary>
        public bool IsClicked
        {
            get => this._IsClicked;
            set => SetProperty(ref _IsClicked, value);
        }

        /// <summary>
        /// Waits 800 milliseconds and then clears IsClicked from a thread-pool task, so a flag set
        /// by a tap lasts about 0.8 seconds. Because the method is async void, callers cannot await
        /// the reset.
        /// </summary>
        public async void CheckClickable()
        {
            await Task.Delay(800);
            await Task.Run(() =>
            {
                IsClicked = false;
            });

        }
        public string Title
        {
            get => _title;

            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }
        public string PageIsBusyMessage
        {

            get => this._pageIsBusyMessage;

            set
            {
                _pageIsBusyMessage = value;
                NotifyPropertyChanged("PageIsBusyMessage");
            }
        }

        private bool _pageIsBusy = false;
        public bool PageIsBusy
        {
            get
            {
                return _pageIsBusy;
            }
            set
            {
                _pageIsBusy = value;
                NotifyPropertyChanged("PageIsBusy");
            }
        }

        private bool _pageHasNoContent = false;
        public bool PageHasNoContent
        {
            get
            {
                return _pageHasNoContent;
            }
            set
            {
                _pageHasNoContent = value;
                NotifyPropertyChanged("PageHasNoContent");
            }
        }
        /// <summary>
        /// Each read builds a new Command. The command does nothing unless Settings.IsListening is
        /// on. It stops any speech in progress before speaking, so a new tap interrupts the old
        /// text. Only non-empty string parameters are spoken, and any other parameter type is
        /// ignored.
        /// </summary>
        public ICommand TextToSpeechCommand
        {

            get
            {
                return new Command((obj) =>
                {
                    if (Settings.IsListening)
                    {
                        if (DependencyService.Get<ITextToSpeech>().IsSpeaking())
                        {
                            DependencyService.Get<ITextToSpeech>().Stop();
                        }

                        if (obj != null)
                        {
                            string Str = obj as string;
                            if (Str != null && !string.IsNullOrEmpty(Str))
                            {
                                DependencyService.Get<ITextToSpeech>().Speak(Str);
                            }
                        }
                    }
                });
            }
        }


        /// <summary>
        /// A null message becomes an empty string. The message is set before the busy flag, so a
        /// view bound to both already has the new text when the busy state changes.
        /// </summary>
        public void ChangeBusyStatus(bool busy, string message = null)
        {
            this.PageIsBusyMessage = message ?? "";
            this.PageIsBusy = busy;
        }

        /// <summary>
        /// Checks run in this order: no response at all, then 400, 401, 500 and 404. Any other
        /// status, or any exception that is not a FlurlHttpException, gets the generic server-error
        /// alert.
        /// </summary>
        public async Task ShowMessagesFromException(Exception ex)
        {
            if (ex is FlurlHttpException httpWebRequestError)
            {
                // An incomplete call means no HTTP response arrived, for example because the
                // network was unreachable, so there is no status code to inspect.
                if (!httpWebRequestError.Call.Completed)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.unreachable, ApplicationResource.OK);
                    return;
                }

                if (httpWebRequestError.Call.HttpStatus == HttpStatusCode.BadRequest)
                {
                    // The 400 body is decoded into one or more messages. Each one gets its own
                    // alert, awaited in turn, so the alerts appear one after another.
                    string jsonMessage = await httpWebRequestError.Call.Response.Content.ReadAsStringAsync();
                    List<String> errorMessages = DecodeUnreasonableErrorMessageLogic(jsonMessage);
                    foreach (string errorMessage in errorMessages)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                            errorMessage,
                            ApplicationResource.OK);
                    }

                    return;
                }

                if (httpWebRequestError.Call.HttpStatus == HttpStatusCode.Unauthorized)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.Unauthorized,
                        ApplicationResource.OK);

                    // After the alert is dismissed, the current Prism application is cast to App
                    // to clear local storage and return to the login page. The cast throws if the
                    // running application is not App.
                    var application = ((App) Prism.PrismApplicationBase.Current);
                    application.GoToLoginpageAndDeleteLocalStorage();
                    return;
                }

                if (httpWebRequestError.Call.HttpStatus == HttpStatusCode.InternalServerError)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.servererror,
                        ApplicationResource.OK);

                    return;
                }

                // A 404 returns without showing any alert.
                if (httpWebRequestError.Call.HttpStatus == HttpStatusCode.NotFound)
                {
                    return;
                }

                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.servererror,
                        ApplicationResource.OK);
                    return;
                }
            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                    ApplicationResource.servererror,
                    ApplicationResource.OK);
                return;
            }
        }

        /// <summary>
        /// Tries three JSON shapes in order, and the first shape that yields at least one message
        /// wins. Each attempt swallows its own exceptions, so a failed shape simply moves on to the
        /// next one. For example, an object body makes attempt 1 throw because it is not an array,
        /// and attempt 2 then reads it as a single ErrorMessageJsonModel. The returned list is
        /// never empty.
        /// </summary>
        List<string> DecodeUnreasonableErrorMessageLogic(string jsonMessage)
        {
            List<string> errorMessages = new List<string>();

            bool CanReturnMessag()
            {
                return errorMessages.Count > 0;
            }


            // Expects a JSON array of ErrorMessageJsonModel and skips entries whose UserMessage is
            // null or empty.
            void decodeAttempt1()
            {
                try
                {
                    var errors = JsonConvert.DeserializeObject<List<ErrorMessageJsonModel>>(jsonMessage);
                    foreach (var error in errors)
                    {
                        string errMsg = error.UserMessage();
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            errorMessages.Add(errMsg);
                        }
                    }
                }
                catch (Exception)
                { }
            }

            void decodeAttempt2()
            {
                try
                {
                    var error = JsonConvert.DeserializeObject<ErrorMessageJsonModel>(jsonMessage);

                    string errMsg = error.UserMessage();
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        errorMessages.Add(errMsg);
                    }
                }
                catch (Exception)
                { }
            }

            // Expects an ApiResult with an errors list. It takes the Arabic text when the saved
            // language is "ar" and the English text otherwise. A missing errorMessages object
            // yields null, and that entry is skipped.
            void decodeAttempt3()
            {
                try
                {
                    var result = JsonConvert.DeserializeObject<ApiResult>(jsonMessage);
                    foreach (var error in result.errors)
                    {
                        string errMsg = Settings.SavedLanguage == "ar" ? error.errorMessages?.ar : error.errorMessages?.en;
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            errorMessages.Add(errMsg);
                        }
                    }
                }
                catch (Exception)
                { }
            }

            // As a last resort, shows the raw body itself, or "Invalid inputs" when the body is
            // null.
            void decodeAllAttemptsFails() => errorMessages.Add(jsonMessage ?? "Invalid inputs");

            decodeAttempt1();
            if (CanReturnMessag()) { return errorMessages; }

            decodeAttempt2();
            if (CanReturnMessag()) { return errorMessages; }

            decodeAttempt3();
            if (CanReturnMessag()) { return errorMessages; }

            decodeAllAttemptsFails();
            return errorMessages;
        }

        /// <summary>
        /// The caller has already started the request, so this method only awaits it. On success it
        /// returns (true, response). On any exception it returns (false, default) after alerting.
        /// The loader is shown only when showLoader is true, but the finally block hides it either
        /// way.
        /// </summary>
        public async Task<(bool didSucceed, JsonModel responses)> HandleWebRequest<JsonModel>(Task<JsonModel> webRequest, bool showLoader = true, string loaderMessage = null)
        {
            if (showLoader) CallApi.Show(loaderMessage);

            try
            {
                JsonModel response;
                try
                {
                    response = await webRequest;
                }
                catch (Exception ex)
                {
                    // Hides the loader before the alerts so it does not sit over them while they
                    // are awaited.
                    CallApi.Hide();
                    await ShowMessagesFromException(ex);
                    return (false, default(JsonModel));
                }


                return (true, response);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Wiring order matters: the hooks and the alert delegates are all set before DidWireView
        /// runs, so overrides can rely on them. Navigation comes from the main page when one exists
        /// and falls back to the view's own.
        /// </summary>
        public static void WireViewModel(IContentPage view, newBaseViewModel viewModel)
        {
            view.BindingContext = viewModel;
            view.OnViewAppearing = viewModel.OnViewAppearing;
            view.OnViewDisappearing = viewModel.OnViewDisappearing;
            view.OnNativeBackPressed = viewModel.OnNativeBackPressed;
            viewModel.Navigation = Application.Current?.MainPage?.Navigation ?? view.Navigation;
            viewModel.ShowAlertMessage = view.DisplayAlert;
            viewModel.ShowAlertMessageResponse = view.DisplayAlert;
            viewModel.DidWireView();
        }

        public virtual void OnViewAppearing()
        {
        }

        public virtual void OnViewDisappearing()
        {
        }

        public virtual void OnChildViewPopped()
        {
        }

        public virtual void DidWireView()
        {
        }

        /// <summary>
        /// The default clears PageIsBusy so a busy indicator does not outlive a back press, then
        /// returns false.
        /// </summary>
        public virtual bool OnNativeBackPressed()
        {
            PageIsBusy = false;
            return false;
        }

        /// <summary>
        /// Marshals the alert onto the main thread, so it can be called from background code. The
        /// call returns at once, without waiting for the alert to be dismissed.
        /// </summary>
        public static void ShowDialog(string msg, bool IsLogged = true)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, msg,
                    ApplicationResource.TryAgain);
            });
        }

        /// <summary>
        /// Returns null when the key is not found in the application resources.
        /// </summary>
        public static object GetResourceValue(string keyName)
        {
            Application.Current.Resources.TryGetValue(keyName, out object val);

            return val;
        }

        /// <summary>
        /// An absolute Prism URI replaces the navigation stack with DashboardPage. Navigation
        /// exceptions are swallowed, and the loader shown here is hidden in finally.
        /// </summary>
        public async Task NavigateToDashboard()
        {
            try
            {
                CallApi.Show();
                // Resolves the navigation service from the app container at call time rather than
                // using the Navigation property.
                await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
            }
            catch (Exception)
            {
            }
            finally
            {
                CallApi.Hide();
            }
        }
        
    }
}
