/*
 * Response and request shapes for API calls: wrappers holding a status, a data list, an access
 * token, lookups with English and Arabic names, service details, service levels, news and policy
 * content, plus the registration form fields.
 */
using JaldeZo.API.Model;
using JaldeZo.Model;
using System.Collections.Generic;

namespace JaldeZo
{
    public class APIResultRoot
    {
        public string status { get; set; }
    }

    /// <summary>
    /// Generic wrapper: data deserializes into a list of whatever item type T the caller names.
    /// </summary>
    public class APIBase<T>
    {
        public List<T> data { get; set; }
    }

    public class Token
    {
        public string access_token { get; set; }
    }

    public class lookup
    {
        public int id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Like LookUps, contactUsApiResult and LocationsApiResult below, this type declares no
    /// members, so it reads nothing from a response.
    /// </summary>
    public class lookupresidentialtypes
    {
    }

    public class LookUps
    {
    }

    public class ServiceInquiryModel
    {
        public int id { get; set; }
        public string nameEn { get; set; }
        public string nameAr { get; set; }
    }

    /// <summary>
    /// Has the same single member as ServiceCatalogApiResult below.
    /// </summary>
    public class ServiceCatalogByIDApiResult
    {
        public SubServiceDetails subServiceDetails { get; set; }
    }

    public class ServiceCatalogApiResult
    {
        public SubServiceDetails subServiceDetails { get; set; }
    }

    public class serviceLevelApiResult
    {
        public List<ServicessLevelModel> list { get; set; }
    }

    public class NewApiResult
    {
        public List<NewsModel> list { get; set; }
    }

    public class contactUsApiResult
    {
    }

    public class LocationsApiResult
    {
    }

    public class ContentModel
    {
        public string content { get; set; }
    }

    /// <summary>
    /// Its Content is capitalised, unlike ContentModel's content.
    /// </summary>
    public class TermsConditions
    {
        public string Content { get; set; }
    }

    /// <summary>
    /// Nests a ContentModel under TermsConditionsDetails rather than using the TermsConditions type
    /// above.
    /// </summary>
    public class TermsConditionsResponse
    {
        public ContentModel TermsConditionsDetails { get; set; }
        public string status { get; set; }
    }

    public class PrivacyPolcyModel
    {
        public ContentModel PrivatePolicy { get; set; }
        public string status { get; set; }
    }

    public class registrationModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// IsValidToken is kept in the same model as the form fields.
        /// </summary>
        public bool IsValidToken { get; set; }
    }
}
