/*
 * Maps FAQ group DTOs to models, keeping the Id and using the Arabic name only when the saved
 * language is "ar". The Select is lazy, so the language is read per item as the result is
 * enumerated.
 */
using JaldeZo.Helpers;
using JaldeZo.Model;
using System.Collections.Generic;
using System.Linq;

namespace JaldeZo.Helpers.ModelConverters
{
    public static class FaqConverter
    {
        public static IEnumerable<FaqQuestionGroup> ToModel(this IEnumerable<FaqQuestionGroupDto> questions)
        {
            return questions.Select(question => new FaqQuestionGroup
            {
                Id = question.Id,
                Name = Settings.SavedLanguage == "ar" ? question.ArabicName : question.EnglishName
            });
        }
    }
}
