/*
 * One service catalogue record: service, sector and department names and texts in Arabic and
 * English pairs, ids and sequence codes tying the service to its main service and version, and the
 * approval trail for the admin and PMO stages. Many fields are typed object, so they hold whatever
 * JSON value arrives and need a type check before use.
 */
using System;

namespace JaldeZo.API.Model
{
    public class Details
    {
        public string id { get; set; }
        public int subServiceID { get; set; }
        public object faqArabic { get; set; }
        public object faqEnglish { get; set; }
        /// <summary>
        /// Text labels for priority, kept apart from the isPriorityService boolean below.
        /// </summary>
        public string isPariorityArabicName { get; set; }
        public string isPariorityEnglishName { get; set; }
        /// <summary>
        /// Non-nullable, so a missing value stays DateTime.MinValue rather than null; approvalPMO
        /// and submitted behave the same.
        /// </summary>
        public DateTime approvalAdmin { get; set; }
        public DateTime approvalPMO { get; set; }
        public string approverAdmin { get; set; }
        public string approverPMO { get; set; }
        /// <summary>
        /// Like the other object-typed metrics below, a number here may arrive as any JSON type.
        /// </summary>
        public object averageRating { get; set; }
        public string commentAdmin { get; set; }
        public string commentPMO { get; set; }
        public int complementarySequenceID { get; set; }
        public string customerDescriptionArabic { get; set; }
        public string customerDescriptionEnglish { get; set; }
        public object customerSatisfactionIndex { get; set; }
        public object customerSatisfactionIndexPMO { get; set; }
        public string departmentArabic { get; set; }
        public string departmentEnglish { get; set; }
        public object dependencyID { get; set; }
        public object digitationLevel { get; set; }
        public object digitationPotential { get; set; }
        public object frequencyRequestingService { get; set; }
        public string fullSequenceCode { get; set; }
        /// <summary>
        /// A boolean flag beside dependencyID, which is typed object and so has no fixed shape.
        /// </summary>
        public bool hasDependency { get; set; }
        public object isImediateDelivery { get; set; }
        public bool isPriorityService { get; set; }
        public int mainServiceID { get; set; }
        public int mainServiceVersion { get; set; }
        public int maxDigitisationLevel { get; set; }
        public object numberApprovals { get; set; }
        public object numberOfTransactions { get; set; }
        public object numberProcessTasks { get; set; }
        public object numberRequiredDocuments { get; set; }
        public object numberVisitsRequired { get; set; }
        public int obtainService_RequirementLevelID { get; set; }
        public object relSCList { get; set; }
        public string sectorArabic { get; set; }
        public string sectorEnglish { get; set; }
        public string serviceClassification { get; set; }
        public string serviceClassificationArabicName { get; set; }
        public string serviceClassificationEnglishName { get; set; }
        public string serviceDescriptionArabic { get; set; }
        public string serviceDescriptionEnglish { get; set; }
        public string serviceRequirementsArabic { get; set; }
        public string serviceRequirementsEnglish { get; set; }
        public int serviceSectorID { get; set; }
        public string serviceStandardsArabic { get; set; }
        public string serviceStandardsEnglish { get; set; }
        public string serviceStepsArabic { get; set; }
        public string serviceStepsEnglish { get; set; }
        public object serviceTypeArabic { get; set; }
        public string serviceTypeEnglish { get; set; }
        public string serviceURL { get; set; }
        public object shortServiceNameArabic { get; set; }
        public object shortServiceNameEnglish { get; set; }
        public int statusID { get; set; }
        public int subSequenceID { get; set; }
        public string subServiceNameArabic { get; set; }
        public string subServiceNameEnglish { get; set; }
        public string subServiceTypeArabicName { get; set; }
        public string subServiceTypeEnglishName { get; set; }
        public int subServiceTypeID { get; set; }
        public DateTime submitted { get; set; }
        public string submitter { get; set; }
        public object typingCentreInteraction_RequirementLevelID { get; set; }
        public int version { get; set; }
    }
}
