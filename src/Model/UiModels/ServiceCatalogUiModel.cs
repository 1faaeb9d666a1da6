/*
 * Turns service catalog entries from the JSON layer into display items for the current language,
 * and gives each item a speech command. GetUiFromJsonModel sorts the entry by its English or
 * Arabic group name to pick an image key and an Id. It writes both back onto the JSON object and
 * then builds the UI object from it. The two list methods apply that mapping to each element in
 * order.
 */
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;

namespace JaldeZo.Model.UiModels
{
    public class ServiceCatalogUiModel
    {

        public string Name { get; set; }
        public string Value { get; set; }
        public string ServiceGroup { get; set; }
        public string ServiceKeywords { get; set; }
        public string LocalImage { get; set; }
        public int? Id { get; set; }


        /// <summary>
        /// Changes its argument: the input's LocalImage and Id are overwritten before the copy is
        /// made, so any values they held before are lost.
        /// </summary>
        public static ServiceCatalogUiModel GetUiFromJsonModel(ServiceCatalogItemJsonModel jsonModel)
        {
            // A match on either language's name is enough, so an entry whose English name is
            // "Public Education" gets GeneralEducation_Active and Id 3 whatever its Arabic name
            // says. The branches are tried in order and the first match wins.
            if (jsonModel?.ServiceGroupEnglish == "Public Education" || jsonModel?.ServiceGroupArabic == "تعليم عام")
            {
                jsonModel.LocalImage = "GeneralEducation_Active";
                jsonModel.Id = 3;
            }
            else if (jsonModel?.ServiceGroupEnglish == "Higher Education" || jsonModel?.ServiceGroupArabic == "تعليم عالى" || jsonModel?.ServiceGroupArabic == "تعليم عالي")
            {
                // This branch accepts two Arabic spellings, so both map to Id 2.
                jsonModel.LocalImage = "HigherEducation_Active";
                jsonModel.Id = 2;

            }
            else if (jsonModel?.ServiceGroupEnglish == "All" || jsonModel?.ServiceGroupArabic == "الكل")
            {
                jsonModel.LocalImage = "Certifications_Active";
                jsonModel.Id = 1;
            }

            else
            {
                // A group that matches none of the names above, including an entry whose names are
                // both null, falls through to School_Active and Id 4.
                jsonModel.LocalImage = "School_Active";
                jsonModel.Id = 4;
            }


            // In Arabic mode only, the two accepted spellings of the higher-education group are
            // merged into one, so the ServiceGroup shown below reads the same for both.
            if (JaldeZo.Helpers.Settings.SavedLanguage == "ar")
            {
                if (jsonModel?.ServiceGroupArabic == "تعليم عالي" || jsonModel?.ServiceGroupArabic == "تعليم عالى")
                {
                    jsonModel.ServiceGroupArabic = "تعليم عالي";
                }
            }

            // Any saved language other than "en" selects the Arabic text, keywords and group, not
            // just "ar".
            return new ServiceCatalogUiModel()
            {
                Name = Settings.SavedLanguage == "en" ? jsonModel.EnglishText : jsonModel.ArabicText,
                Value = jsonModel.Value,
                ServiceKeywords = Settings.SavedLanguage == "en" ? jsonModel.ServiceKeywordsEnglish: jsonModel.ServiceKeywordsArabic,
                ServiceGroup = Settings.SavedLanguage == "en" ? jsonModel.ServiceGroupEnglish : jsonModel.ServiceGroupArabic,
                LocalImage = jsonModel?.LocalImage,
                Id = jsonModel.Id
            };
        }

        public static List<ServiceCatalogUiModel> GetUiFromJsonList(List<ServiceCatalogItemJsonModel> jsonList)
        {
            List<ServiceCatalogUiModel> response = new List<ServiceCatalogUiModel>();
            foreach (var obj in jsonList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }

        public static List<ServiceCatalogUiModel> GetListUiFromJsonModel(List<ServiceCatalogItemJsonModel> jsonModelList)
        {
            List<ServiceCatalogUiModel> response = new List<ServiceCatalogUiModel>();
            foreach (var obj in jsonModelList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }

        /// <summary>
        /// The getter builds a new Command on each read, and the command parameter is the text to
        /// read aloud.
        /// </summary>
        public ICommand TextToSpeechCommand => new Command((obj) =>
        {
            // Does nothing unless listening mode is on. When it is on, speech already playing is
            // stopped before new text starts, so utterances never overlap.
            if (Settings.IsListening)
            {
                if (DependencyService.Get<ITextToSpeech>().IsSpeaking())
                {
                    DependencyService.Get<ITextToSpeech>().Stop();
                }

                // A parameter that is not a string, or is an empty string, stops the current
                // speech without starting new speech.
                if (obj != null)
                {
                    string text = obj as string;
                    if (text != null && !string.IsNullOrEmpty(text))
                    {
                        DependencyService.Get<ITextToSpeech>().Speak(text);
                    }

                }
            }
        });
    }
}
