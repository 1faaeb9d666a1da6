/*
 * Groups a sub-service's details with its Arabic and English additional fields.
 */
namespace JaldeZo.API.Model
{
    public class SubServiceDetails
    {
        public Details details { get; set; }
        public AdditionalFieldsArabic additionalFieldsArabic { get; set; }
        public AdditionalFieldsEnglish additionalFieldsEnglish { get; set; }
    }
}
