/*
 * Bilingual FAQ data: question lists and question groups, each wrapped in a list result. A group
 * exposes a name chosen by the saved language and a command that reads text aloud through the
 * platform text-to-speech service.
 */
using JaldeZo.Helpers;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.API.Model.API_models
{
    public class FAQApiResult
    {
        public List<FAQModel> list { get; set; }
    }
    public class FAQModel
    {
        public int questionId { get; set; }
        public string questionEn { get; set; }
        public string questionAR { get; set; }
        public string answerEN { get; set; }
        public string answerAR { get; set; }
        public int groupId { get; set; }
    }

    public class FAQGroupAPIResult
    {
        public List<FAQGroupModel> list { get; set; }
    }
    public class FAQGroupModel
    {
        public int id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
        public string Photo { get; set; }
        public string Name 
        { 
            get 
            {
                // Only the exact value "ar" picks Arabic; any other setting, null included, gets
                // English.
                return  Settings.SavedLanguage == "ar" ? arabicName : englishName;
            } 
        }
        /// <summary>
        /// Each read builds a new Command. It acts only while IsListening is set: it stops speech
        /// in progress, then speaks obj if it is a non-empty string; a non-string argument stops
        /// playback but speaks nothing.
        /// </summary>
        public ICommand TextToSpeechCommand => new Command((obj) =>
        {
            if (Helpers.Settings.IsListening)
            {
                if (DependencyService.Get<Interfaces.ITextToSpeech>().IsSpeaking())
                    DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
                if (obj != null)
                {
                    string text = obj as string;
                    if (text != null && !string.IsNullOrEmpty(text))
                        DependencyService.Get<Interfaces.ITextToSpeech>().Speak(text);
                }
            }
        });

    }
}
