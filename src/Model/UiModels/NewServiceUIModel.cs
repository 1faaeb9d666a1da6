/*
 * Holds one catalog service for list display: name, description, department and group fields,
 * audience and payment flags, a card link, favorite state and available actions. LocalImage and
 * IsFavorite go through SetProperty and StarImage raises PropertyChanged directly, so these three
 * can update a bound view. The rest are plain auto-properties. TextToSpeechCommand reads its
 * command parameter aloud through the platform ITextToSpeech service.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.JsonModels;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.Model.UiModels
{
    public class NewServiceUIModel : BaseModel
    {
        public string Id { get; set; }

        public string DurationDays { get; set; }

        /// <summary>
        /// Nullable, so a service can have no price set.
        /// </summary>
        public long? Price { get; set; }

        public string ServiceName { get; set; }

        public string ServiceName_Search { get; set; }

        public string ProductDescription { get; set; }

        public string ProductNumber { get; set; }

        public string CustomerDescription { get; set; }

        public bool IsIndividual { get; set; }

        public bool IsCorporate { get; set; }

        public bool IsActive { get; set; }

        public bool MobileApplicable { get; set; }

        public bool IsPriceCalculated { get; set; }

        public bool SkipPayment { get; set; }

        public string ServiceSubCode { get; set; }

        public string HmServiceSubCode { get; set; }

        public bool DoNotShowInPortal { get; set; }

        public Uri ServiceCardUrl { get; set; }

        public string Department { get; set; }

        public string Department_Search { get; set; }

        public int ServiceCardId { get; set; }

        public bool IsPopular { get; set; }

        public string ServiceGroupName { get; set; }

        public string ServiceGroupName_Search { get; set; }

        string localImage;
        public string LocalImage
        {
            get => localImage;
            set
            {
                SetProperty(ref localImage, value);
            }
        }


        bool isFavorite;
        public bool IsFavorite
        {
            get => isFavorite;
            set
            {
                SetProperty(ref isFavorite, value);
            }
        }

        public API.Model.AvailableAction[] AvailableActions { get; set; }

        public string FavoriteId { get; set; }

        public string FavoriteIndividualId { get; set; }

        string _starImage;
        public string StarImage
        {
            get => _starImage;
            set
            {
                _starImage = value;
                OnPropertyChanged("StarImage");
            }
        }

        /// <summary>
        /// Each read builds a new Command. When Settings.IsListening is false the command does
        /// nothing. Otherwise it first stops any speech in progress, even when there is no new
        /// text, and then speaks the parameter only if it is a non-empty string. A non-string
        /// parameter becomes null through the as cast and is ignored. Example: a parameter of ""
        /// only stops current speech.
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
                            string url = obj as string;
                            if (url != null && !string.IsNullOrEmpty(url))
                            {
                                DependencyService.Get<ITextToSpeech>().Speak(url);
                            }
                        }
                    }
                });
            }
        }
    }
}
