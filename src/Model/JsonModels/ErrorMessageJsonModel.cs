/*
 * Turns an error reply into one string for the user: UserMessage picks the Arabic or English entry
 * of errorMessages according to Settings.SavedLanguage.
 */
using JaldeZo.Helpers;

namespace JaldeZo.Model.JsonModels
{
    public class ErrorMessageJsonModel
    {
        public ErrorMessages errorMessages { get; set; }
        public string ErrorMessage { get; set; }

        public string UserMessage()
        {
            string message = null;
            if (errorMessages != null)
            {
                message = Settings.SavedLanguage == "ar" ? errorMessages.ar : errorMessages.en;
            }
            // If errorMessages is missing, or the text for that language is null or empty, the
            // result is ErrorMessage, which may itself be null.
            return string.IsNullOrEmpty(message) ? ErrorMessage : message;
        }
    }
}
