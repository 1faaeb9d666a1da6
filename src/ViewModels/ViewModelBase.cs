/*
 * Prism base view model. It holds the navigation service passed to its constructor, a bindable
 * title, an attestation model that rejects null, and a click flag that is cleared after a delay.
 * The navigation and destroy hooks are empty virtual methods for subclasses to override. A static
 * helper sets the default UI culture from the saved language. A text-to-speech command speaks a
 * string parameter when listening is enabled.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Localization;
using JaldeZo.Model;
using JaldeZo.Resources;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, INavigatedAware, IDestructible
    {
        public bool IsLoaded { get; set; }

        private bool _IsClicked;
        private AttestationsModel Model;
        public AttestationsModel _Model
        {

            get
            {
                return Model;
            }
            set
            {
                // Null is ignored, so once a model is set it can be replaced but not cleared, and
                // no change notification is raised.
                if (value == null)
                    return;
                Model = value;
                RaisePropertyChanged(nameof(_Model));
            }
        }

        #region Services
        protected PageNavigationService NavigationService { get; private set; }
        #endregion

        public bool IsClicked
        {
            get => _IsClicked;
            set
            {

                SetProperty(ref _IsClicked, value);

            }
        }

        /// <summary>
        /// async void: the caller does not wait. After DelayTime milliseconds (800 by default),
        /// IsClicked is set to false from a thread-pool task.
        /// </summary>
        public async void CheckClickable(int DelayTime = 800)
        {
            await Task.Delay(DelayTime);

            await Task.Run(() =>
            {

                IsClicked = false;
            });
        }
        private string title;
        /// <summary>
        /// The title.
        /// </summary>
        public string Title
        {

            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public static void Setlanguage()
        {

            // Only "ar" selects Arabic. Any other value copies DefaultThreadCurrentCulture, which
            // leaves the UI culture at the system default when that value is null.
            if (Settings.SavedLanguage == "ar")
            {
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("ar");
            }
            else
            {
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            }
        }

        public ViewModelBase(PageNavigationService navigationService)
        {
            NavigationService = navigationService;

        }

        public virtual void Destroy()
        {

        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {

        }


        /// <summary>
        /// A new Command is built on every get. When Settings.IsListening is true, it stops any
        /// speech in progress and then speaks a non-empty string parameter; a parameter that is not
        /// a string only stops speech.
        /// </summary>
        public ICommand TextToSpeechCommand
        {
            get
            {
                return new Command(
                    (obj) =>
                    {
                        if (Settings.IsListening)
                        {
                            if (DependencyService.Get<ITextToSpeech>().IsSpeaking())
                                DependencyService.Get<ITextToSpeech>().Stop();
                            if (obj is string s)
                            {
                                if (!string.IsNullOrEmpty(s))
                                    DependencyService.Get<ITextToSpeech>().Speak(s);
                            }
                        }
                    });

            }

        }
    }
}
