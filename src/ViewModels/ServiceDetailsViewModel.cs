/*
 * Reads a bound text aloud through the platform's ITextToSpeech service, but only while the
 * accessibility listening setting is on.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class ServiceDetailsViewModel : BindableBase
    {
        public ServiceDetailsViewModel()
        {

        }

        /// <summary>
        /// Every read of this property builds a new Command. Any speech in progress stops first,
        /// then only a non-empty string parameter is spoken.
        /// </summary>
        public ICommand TextToSpeechCommand => new Command((obj) =>
        {
            if (Settings.IsListening) //Accessibility..
            {
                if (DependencyService.Get<ITextToSpeech>().IsSpeaking())
                {
                    DependencyService.Get<ITextToSpeech>().Stop();
                }

                if (obj != null)
                {
                    if (obj is string text && !string.IsNullOrEmpty(text))
                    {
                        DependencyService.Get<ITextToSpeech>().Speak(text);
                    }
                }
            }
        });

    }
}
