/*
 * Projects catalog search DTOs into models with the group, keywords and text in Arabic or English,
 * and a value that is the same in both languages. Null input gives an empty list.
 */
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Dtos;
using System.Collections.Generic;
using System.Linq;

namespace JaldeZo.Helpers.ModelConverters
{
    public static class ServiceCatalogConverter
    {
        public static IEnumerable<ServiceCatalog> ToModel(this IEnumerable<SearchServiceCatalogDto> list)
        {
            if (list is null)
                return new List<ServiceCatalog>();

            // The language is captured once, when ToModel runs, so a language change before
            // enumeration does not affect this result.
            bool isArabic = Settings.SavedLanguage == "ar";
                
            return list.Select(item => new ServiceCatalog {
                ServiceGroup = isArabic ? item.serviceGroupArabic : item.serviceGroupEnglish,
                ServiceKeywords = isArabic ? item.serviceKeywordsArabic : item.serviceKeywordsEnglish,
                Text = isArabic ? item.arabicText : item.englishText,
                Value = item.value
            });
        }
    }
}
