/*
 * Body of the to-whom-it-may-concern certificate, which WhomtoConcernWebRequest.PoatWhomeTosubmit
 * posts. Every field is a string, including ids and counts, so numbers travel as text. The
 * current* fields and the study* fields form two separate groups of institution, major, level and
 * duration, alongside the applicant's identity and contact details.
 */
namespace JaldeZo.Model.JsonModels
{
    public class WhomtoConcernJsonModel
    {
        public string applicantName { get; set; }
        public string currentEducationalInstitutionName { get; set; }
        public string currentMajor { get; set; }
        public string currentNumberOfYears { get; set; }
        public string currentStudyLevel { get; set; }
        public string fax { get; set; }
        public string genderId { get; set; }
        public string idNumber { get; set; }
        public string issueCountryId { get; set; }
        public string mobileNumber { get; set; }
        public string mobileNumberCode { get; set; }
        public string nationalityId { get; set; }
        public string notes { get; set; }
        public string phoneNumber { get; set; }
        public string studyCountryId { get; set; }
        public string studyEducationalInstitutionId { get; set; }
        public string studyEducationalInstitutionName { get; set; }
        public string studyLevelId { get; set; }
        public string studyMajor { get; set; }
        public string studyMajorId { get; set; }
        public string studyNumberOfCreditHours { get; set; }
        public string studyNumberOfSemesters { get; set; }
        public string studyNumberOfYears { get; set; }
        public string studyProgramId { get; set; }
        public string studySubMajor { get; set; }
        public string studyTypeId { get; set; }
    }
}
