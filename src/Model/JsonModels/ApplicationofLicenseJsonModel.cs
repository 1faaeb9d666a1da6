/*
 * Plain data holder for a license application: the institution, the license expiry, the
 * applicant's contact details, a relationship flag with its details, and attached files. The
 * properties are settable and nothing checks them.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace JaldeZo.Model.JsonModels
{
    public class ApplicationofLicenseJsonModel
    {   
        public string educationalInstitutionName { get; set; }
        public string educationalInstitutionAddress { get; set; }
        public string licenseExpirationDate { get; set; }
        public string applicantName { get; set; }       
        public string applicantJob { get; set; }       
        public string phoneNumber { get; set; }       
        /// <summary>
        /// This is a plain bool, so it is false until set. Nothing ties it to relationshipDetails.
        /// </summary>
        public bool isHasRelationship { get; set; }      
        public string relationshipDetails { get; set; }     
        public System.Collections.Generic.List<AttachmentJsonModel> attachments { get; set; }
    }
}
