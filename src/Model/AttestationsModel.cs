/*
 * Carries an attestation request: institute and study details, previous and transfer study, and
 * applicant contact fields. The optional ids are nullable and stay null when nothing is chosen.
 * Newtonsoft.Json skips the SystemCodes picker selections, so a selection reaches the payload only
 * if its value is copied into the matching id or code field.
 */
using JaldeZo.Helpers;
using Newtonsoft.Json;

namespace JaldeZo.Model
{
    public class AttestationsModel
    {
        public int? instituteId { get; set; }
        public int? studyLevelId { get; set; }
        public int? majorId { get; set; }
        public string graduatedYear { get; set; }
        public string studentId { get; set; }
        /// <summary>
        /// Not nullable, so it is sent as 0 when never set, unlike the nullable ids around it.
        /// </summary>
        public int purposeOfAttestation { get; set; }
        /// <summary>
        /// A string, so the count goes out exactly as typed.
        /// </summary>
        public string numberOfDocuments { get; set; }

        public int? previousStudyLevelId { get; set; }
        public string previousInstituteName { get; set; }
        public string previousMajorName { get; set; }
        public int? isPreviousCertificateAttested { get; set; }
        public string transferInstituteName { get; set; }
        public int? transferCountryId { get; set; }
        public string transferHours { get; set; }

        public string applicantName { get; set; }
        public int? genderId { get; set; }
        public int? nationalityId { get; set; }
        public string idNumber { get; set; }
        public string phoneCode { get; set; }
        public string phoneNumber { get; set; }
        public string mobileCode { get; set; }
        public string mobileNumber { get; set; }
        public string poBox { get; set; }
        public int? emirateId { get; set; }

        [JsonIgnore]
        public SystemCodes SelectedStudyLevel { get; set; }
        [JsonIgnore]
        public SystemCodes SelectedtransferCountry { get; set; }
        [JsonIgnore]
        public SystemCodes SelectedNationality { get; set; }
        [JsonIgnore]
        public SystemCodes SelectedEmirate { get; set; }
        [JsonIgnore]
        public SystemCodes SelectedMobileCode { get; set; }
    }
}
