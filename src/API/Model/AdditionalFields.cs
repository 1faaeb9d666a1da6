/*
 * Two data holders with the same text fields about a service: description, documents, fees, time,
 * channel, links and a guide file.
 */
namespace JaldeZo.API.Model
{
    public class AdditionalFieldsEnglish
    {
        public string aboutService { get; set; }
        public string requiredDocuments { get; set; }
        public string fees { get; set; }
        public string serviceTime { get; set; }
        public string serviceChannel { get; set; }
        public string audianceUrl { get; set; }
        public string videoURL { get; set; }
        public string userGuideFile { get; set; }
        public string payment { get; set; }
    }

    /// <summary>
    /// Declares nothing of its own, so the Arabic and English data deserialize into the same shape.
    /// </summary>
    public class AdditionalFieldsArabic : AdditionalFieldsEnglish
    {
    }
}
