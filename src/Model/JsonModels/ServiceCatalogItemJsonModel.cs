/*
 * One service catalog entry: display text, keywords and group names in English and Arabic, a Value
 * string, a LocalImage string, and an int Id that defaults to 0.
 */
namespace JaldeZo.Model.JsonModels
{
    public class ServiceCatalogItemJsonModel
    {
        public string EnglishText { set; get; }
        public string ArabicText { set; get; }
        public string Value { set; get; }
        public string ServiceKeywordsEnglish { set; get; }
        public string ServiceGroupEnglish { set; get; }
        public string ServiceKeywordsArabic { set; get; }
        public string ServiceGroupArabic { set; get; }
        public string LocalImage { set; get; }
        public int Id { set; get; }

    }
}
