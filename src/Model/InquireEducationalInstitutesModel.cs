/*
 * Carries an inquiry about an educational institute: the applicant's current certificate, the
 * planned study, contact details, and attachments given as a name, an extension and content.
 * Newtonsoft.Json skips the SystemCodes selections marked JsonIgnore, so each choice reaches the
 * payload only through its matching id or code field.
 */
using JaldeZo.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JaldeZo.Model
{
    public class InquireEducationalInstitutesModel
    {
        public string currentEducationalInstitutionName { get; set; }
        public string currentStudyLevel { get; set; }
        /// <summary>
        /// Counts such as years are strings, so they go out as typed.
        /// </summary>
        public string currentNumberOfYears { get; set; }
        public string currentMajor { get; set; }
        public int? issueCountryId { get; set; }
        /// <summary>
        /// Not nullable, so it is sent as 0 when never set, unlike the nullable ids next to it.
        /// </summary>
        public int isCurrentCertificateEqualized { get; set; }

        public string studyEducationalInstitutionName { get; set; }
        public int? studyCountryId { get; set; }
        public string studyNumberOfCreditHours { get; set; }
        public int? studyLevelId { get; set; }
        public int? studyTypeId { get; set; }
        public int? studyProgramId { get; set; }
        public string studyMajor { get; set; }
        public string studyNumberOfYears { get; set; }
        public string studyNumberOfSemesters { get; set; }

        public string applicantName { get; set; }
        public int? genderId { get; set; }
        public int? nationalityId { get; set; }
        public string idNumber { get; set; }
        public string phoneNumber { get; set; }
        public string fax { get; set; }
        public string mobileNumberCode { get; set; }
        public string mobileNumber { get; set; }
        public string email { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// Stays null unless a list is assigned; null and an empty list serialize differently.
        /// </summary>
        public List<Attachment> attachments { get; set; }

        [JsonIgnore]
        public SystemCodes StudyLevel { get; set; }
        [JsonIgnore]
        public SystemCodes StudyType { get; set; }
        [JsonIgnore]
        public SystemCodes StudyProgramme { get; set; }
        [JsonIgnore]
        public SystemCodes Nationality { get; set; }
        [JsonIgnore]
        public SystemCodes SelectedMobileCode { get; set; }
    }

    public class Attachment
    {
        public string fileName { get; set; }
        public string extension { get; set; }
        /// <summary>
        /// File data travels as a string; UploadMedia.Filebase64 produces a string of this kind
        /// from a picked file.
        /// </summary>
        public string content { get; set; }
    }
}
