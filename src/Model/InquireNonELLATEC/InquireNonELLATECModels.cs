/*
 * Defines the submit body and the draft shape of a study-abroad inquiry, plus lookup items with
 * English and Arabic names and the lists that group them. The submit model uses non-nullable ints,
 * so unchosen values are sent as 0. The draft keeps them nullable and uses different field names,
 * so moving data between the two means mapping each field one by one.
 */
using System.Collections.Generic;
using JaldeZo.Model.EquivalencyHE;

namespace JaldeZo.Model.InquireNonELLATEC
{
    public class InquireNonELLATECSubmitModel
    {
        public string crmApplicationId { get; set; }
        public string documentsConfig { get; set; }
        public string UserName { get; set; }
        public int GenderId { get; set; }
        public string StudyCountryId { get; set; }
        public int UniversityId { get; set; }
        public string CurrentUniversity { get; set; }
        public string StudyUnversity { get; set; }
        public int StudyAreaId { get; set; }
        public int StudyStartYear { get; set; }
        public string CurrentMajor { get; set; }
        public int StudyLevelId { get; set; }
        public string Notes { get; set; }
        public int CurrentStudyLevelId { get; set; }
        public int StudyProgramId { get; set; }
        public int StudyTypeId { get; set; }
        public string ApplicantName { get; set; }
        public string IdentityNo { get; set; }
        public string NationalityId { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Mobile code and number are ints, so leading zeros are lost: 0501234567 becomes
        /// 501234567. Numbers above 2,147,483,647 cannot be held.
        /// </summary>
        public int MobileExt { get; set; }
        public int Mobile { get; set; }
        public string Phone { get; set; }
    }

    public class InquireNonELLATECDraftModel
    {
        public string crmApplicationId { get; set; }
        public string studyCountry { get; set; }
        /// <summary>
        /// Holds the chosen university as an int id, while a free-text name goes in
        /// universityNameIfother.
        /// </summary>
        public int? universityName { get; set; }
        public string universityNameIfother { get; set; }
        public int? studyLevel { get; set; }
        public int? studyLevelId { get; set; }
        public int? yearofStudyStart { get; set; }
        public string majorSubject { get; set; }
        public string details { get; set; }
        public int? previousCertificatelevel { get; set; }
        public int? typeOfStudy { get; set; }
        public string applicantName { get; set; }
        public string emiratesId { get; set; }
        public string nationality { get; set; }
        public string email { get; set; }
        public int? mobExt { get; set; }
        /// <summary>
        /// The draft keeps the mobile as a string, unlike the int Mobile of the submit model.
        /// </summary>
        public string mobile { get; set; }
        public string altphoneNumber { get; set; }
        /// <summary>
        /// Reuses the category reply from the equivalency models.
        /// </summary>
        public InstituteCategoryResponse category { get; set; }
    }

    public class InquireLookupItem
    {
        public int id { get; set; }
        public string nameEN { get; set; }
        public string nameAR { get; set; }
    }

    public class InquireAboutStudyProgramStudyAbroadLookup
    {
        public List<InquireLookupItem> studyAreas { get; set; }
        public List<InquireLookupItem> studyLevels { get; set; }
        public List<InquireLookupItem> studyTypes { get; set; }
        public List<InquireLookupItem> mobileCodes { get; set; }
    }
}
