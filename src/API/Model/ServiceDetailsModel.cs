/*
 * Data shapes for one service's catalogue entry, read and written as JSON through Newtonsoft.Json:
 * a service holds its document configurations, each configuration holds attachments, and the
 * service also carries a list of sub-codes. Most properties carry an explicit JsonProperty name,
 * so renaming a C# property leaves its JSON key unchanged, while unattributed properties are read
 * and written under their C# names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JaldeZo.API.Model
{
    public class ServiceDetailsModel
    {
        [JsonProperty("serviceId")]
        public string ServiceId { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("subserviceNameEnglish")]
        public string SubserviceNameEnglish { get; set; }
        [JsonProperty("subserviceNameArabic")]
        public string SubserviceNameArabic { get; set; }
        [JsonProperty("termsAndConditionsEnglish")]
        public string TermsAndConditionsEnglish { get; set; }
        [JsonProperty("termsAndConditionsArabic")]
        public string TermsAndConditionsArabic { get; set; }
        [JsonProperty("serviceDescriptionArabic")]
        public string ServiceDescriptionArabic { get; set; }
        [JsonProperty("serviceDescriptionEnglish")]
        public string ServiceDescriptionEnglish { get; set; }
        [JsonProperty("productDescription")]
        public string ProductDescription { get; set; }
        [JsonProperty("productNumber")]
        public string ProductNumber { get; set; }
        [JsonProperty("serviceNameEN")]
        public string ServiceNameEn { get; set; }
        [JsonProperty("serviceNameAR")]
        public string ServiceNameAr { get; set; }
        /// <summary>
        /// Held as a string, so any arithmetic on the duration needs a parse first.
        /// </summary>
        [JsonProperty("durationDays")]
        public string DurationDays { get; set; }
        /// <summary>
        /// Price is a whole number here, unlike the double used by ServiceSubCode.Price.
        /// </summary>
        [JsonProperty("price")]
        public long Price { get; set; }
        [JsonProperty("isPriceCalculated")]
        public bool IsPriceCalculated { get; set; }
        [JsonProperty("isActive")]
        public bool IsActive { get; set; }
        [JsonProperty("skipPayment")]
        public bool SkipPayment { get; set; }
        [JsonProperty("serviceSubCode")]
        public string ServiceSubCode { get; set; }
        [JsonProperty("hmServiceSubCode")]
        public string HmServiceSubCode { get; set; }
        [JsonProperty("doNotShowInPortal")]
        public bool DoNotShowInPortal { get; set; }
        [JsonProperty("serviceCardURLEN")]
        public string ServiceCardUrlen { get; set; }
        [JsonProperty("serviceCardURLAR")]
        public string ServiceCardUrlar { get; set; }
        [JsonProperty("documentServiceConfigurations")]
        public DocumentServiceConfiguration[] DocumentServiceConfigurations { get; set; }
        [JsonProperty("applicationSurveyTemplate")]
        public string ApplicationSurveyTemplate { get; set; }
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft.Json matches it by its C# name,
        /// case-insensitively when reading.
        /// </summary>
        public List<ServiceSubCode> ServiceSubCodes { get; set; }
    }

    public class DocumentServiceConfiguration
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("nameEN")]
        public string NameEn { get; set; }
        [JsonProperty("nameAR")]
        public string NameAr { get; set; }
        [JsonProperty("attachments")]
        public Attachment[] Attachments { get; set; }
    }

    public class Attachment
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("serviceId")]
        public string ServiceId { get; set; }
        [JsonProperty("nameEN")]
        public string NameEn { get; set; }
        [JsonProperty("nameAR")]
        public string NameAr { get; set; }
        [JsonProperty("requirement")]
        public int Requirement { get; set; }
        [JsonProperty("documentType")]
        public long DocumentType { get; set; }
        [JsonProperty("metadata")]
        public string Metadata { get; set; }
        [JsonProperty("templateJson")]
        public string TemplateJson { get; set; }
        /// <summary>
        /// Typed as object, so Newtonsoft.Json fills it with a JToken tree rather than a concrete
        /// class.
        /// </summary>
        [JsonProperty("template")]
        public object Template { get; set; }

        /// <summary>
        /// From here down the members have no JsonProperty attribute, so they are serialized under
        /// their C# names.
        /// </summary>
        public string ApplicationId { get; set; }
        /// <summary>
        /// Alias for Id: reading or writing it reads or writes Id, so both names always hold the
        /// same value. When serialized, the value appears under both id and
        /// AttachmentConfigurationId, and on reading, whichever of the two keys comes last wins.
        /// </summary>
        public string AttachmentConfigurationId
        {
            get => Id;
            set => Id = value;
        }
        public string Content { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Nullable, so a missing size limit stays null instead of defaulting to zero.
        /// </summary>
        public int? AllowedSize { get; set; }
        public string AllowedExtensions { get; set; }
        /// <summary>
        /// Nothing here derives this list from AllowedExtensions, so the two are set separately and
        /// can differ.
        /// </summary>
        public List<string> AllowedExtensionsList { get; set; }
    }

    public class ServiceSubCode
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Subcode { get; set; }
        public double Price { get; set; }
    }

}
