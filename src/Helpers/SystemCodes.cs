/*
 * Holds code-list entries with an ID, a name and a value code. It adds a command that reads text
 * aloud through the platform ITextToSpeech service while Settings.IsListening is on.
 * SystemCodesType is a plain pair of string ID and name.
 */
using System;
using System.Windows.Input;
using JaldeZo.Enums;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Resources;
using Xamarin.Forms;

namespace JaldeZo.Helpers
{
    public class SystemCodes
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public int ValueCode { get; set; }

        public ICommand TextToSpeechCommand
        {
            get
            {
                // Each get builds a new Command. It does nothing unless IsListening is set.
                // Otherwise it stops any speech in progress, then speaks the parameter only if it
                // is a non-empty string, so a null or non-string parameter just stops speech.
                // Failures are logged and swallowed.
                return new Command((obj) =>
                {
                    try
                    {
                        if (Settings.IsListening)
                        {
                            var speaker = DependencyService.Get<ITextToSpeech>();
                            if (speaker.IsSpeaking() == true)
                            {
                                speaker.Stop();
                            }
                            if (obj != null)
                            {
                                var text = obj as string;
                                if (text != null && !string.IsNullOrEmpty(text))
                                {
                                    speaker.Speak(text);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                });
            }
        }

    }

    public class SystemCodesType
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
