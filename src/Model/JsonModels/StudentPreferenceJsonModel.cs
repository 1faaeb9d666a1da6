/*
 * Study preferences with typed values, unlike the all-string StudentPreference. Most first-choice
 * lookups are int? and all dates are DateTime?, so an unset choice reads as null rather than 0,
 * and an unset date reads as null rather than DateTime.MinValue. Many second-choice fields,
 * including secondCountry, secondStudyAdmissionLetter and secondLanguageScore, are dynamic. Their
 * type is known only at run time, so a wrong cast or member access fails then instead of at
 * compile time.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentPreferenceJsonModel
    {
        public int? studyLevel { get; set; }
        public int? firstCountry { get; set; }
        public string firstInstitutionCity { get; set; }
        public int? firstInstitution { get; set; }
        public int? firstStudyMajor { get; set; }
        public string firstStudySubMajor { get; set; }
        public int? firstStudyMode { get; set; }
        public string firstYearsOfStudy { get; set; }
        public DateTime? firstStudyStartDate { get; set; }
        public DateTime? firstStudyExpectedGraduationDate { get; set; }
        public string firstStudyAdmissionLetter { get; set; }
        public int? firstCurrentlyStudying { get; set; }
        public int? firstStudyNeedLanguage { get; set; }
        /// <summary>
        /// dynamic, while the other first-choice lookups are int?, so code reading it cannot rely
        /// on getting an int.
        /// </summary>
        public dynamic firstLanguageType { get; set; }
        public string firstLanguageScore { get; set; }
        public DateTime? firstLanguageDate { get; set; }
        public int? secondPreference { get; set; }
        public dynamic secondCountry { get; set; }
        public string secondInstitutionCity { get; set; }
        public dynamic secondInstitution { get; set; }
        public dynamic secondStudyMajor { get; set; }
        public string secondStudySubMajor { get; set; }
        public dynamic secondStudyMode { get; set; }
        public string secondYearsOfStudy { get; set; }
        public DateTime? secondStudyStartDate { get; set; }
        public DateTime? secondStudyExpectedGraduationDate { get; set; }
        public dynamic secondStudyAdmissionLetter { get; set; }
        public dynamic secondCurrentlyStudying { get; set; }
        public dynamic secondStudyNeedLanguage { get; set; }
        public dynamic secondLanguageType { get; set; }
        public dynamic secondLanguageScore { get; set; }
        public DateTime? secondLanguageDate { get; set; }
    }
}
