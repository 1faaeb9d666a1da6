/*
 * Lookups and submit body of the equivalency and attestation service.
 * EquivalencyAndAttestationLookupModel returns four id/name lists for institutes, study levels,
 * study types and programs, and those ids feed the int? fields of the submit body. The submit body
 * uses strings for identity and contact data and nullable ints for lookups and counts.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.ToWhomItMayConcernCertificate
{
    public class LookupModel
    {
        public int id { get; set; }
        public string Name { get; set; }
    }

    public class EquivalencyAndAttestationLookupModel
    {
        public List<LookupModel> institutes { get; set; }
        public List<LookupModel> studyLevels { get; set; }
        public List<LookupModel> studyTypes { get; set; }
        public List<LookupModel> studyPrograms { get; set; }
    }

    public class EquivalencyAndAttestationSubmitJsonModel
    {
        public string CrmApplicationId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Notes { get; set; }
        public string Details { get; set; }
        public string MobileExt { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string NationalityId { get; set; }
        public int? GenderId { get; set; }
        public string IdentityNo { get; set; }
        public string ApplicantArabicName { get; set; }
        public string ApplicantName { get; set; }
        /// <summary>
        /// Each nullable id or count is null when nothing was chosen, which keeps an unset value
        /// apart from a real 0.
        /// </summary>
        public int? StudyTypeId { get; set; }
        public int? UniversityId { get; set; }
        public int? StudyLevelId { get; set; }
        public int? MajorId { get; set; }
        public int? SubMajorId { get; set; }
        public string studyUnversity { get; set; }
        public int? CreditHours { get; set; }
        public int? NoYears { get; set; }
        public int? NoSemester { get; set; }
        public int? StudyProgramId { get; set; }
    }
}
