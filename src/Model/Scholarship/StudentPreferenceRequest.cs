/*
 * Gathers a student's scholarship preferences in one flat request. It covers the application
 * number and term, a scholarship transfer, any earlier application, any ELLATEC scholarship, and
 * the admission offer with its dates. Every field is nullable or a string, so any subset can be
 * left unset.
 */
using System;

namespace JaldeZo.Model.Scholarship
{
	public class StudentPreferenceRequest
	{
		public int? RegistrationId { get; set; }
		public int? ApplicationNo { get; set; }
		public int? ApplicationTerm { get; set; }
		/// <summary>
		/// Transfer group: status, location, sponsor type and degree are int ids, while sponsor
		/// name, university, student id, major, credit hours and reason are free text.
		/// </summary>
		public int? ScholarshipTransferStatusId { get; set; }
		public int? ScholarshipTransferLocationId { get; set; }
		public int? ScholarshipTransferSponsorById { get; set; }
		public string ScholarshipTransferSponsorName { get; set; }
		public string ScholarshipTransferUniversityName { get; set; }
		public string ScholarshipTransferStudentId { get; set; }
		public int? ScholarshipTransferDegreeId { get; set; }
		public string ScholarshipTransferMajor { get; set; }
		public string ScholarshipTransferCreditHours { get; set; }
		public string ScholarshipTransferReason { get; set; }
		/// <summary>
		/// Earlier-application group, with a free-text Other field beside the status id.
		/// </summary>
		public int? AppliedScholarshipEarlyId { get; set; }
		public int? AppliedApplicationStatusId { get; set; }
		public string AppliedApplicationStatusOther { get; set; }
		/// <summary>
		/// UnderELLATECScholarshipId is an int, while EllatecScholarshipId below is a separate
		/// string field.
		/// </summary>
		public int? UnderELLATECScholarshipId { get; set; }
		public string EllatecScholarshipId { get; set; }
		public string EllatecScholarshipCountry { get; set; }
		public string EllatecScholarshipUniversityName { get; set; }
		public string EllatecScholarshipMajor { get; set; }
		public int? EllatecScholarshipStatusId { get; set; }
		public string EllatecScholarshipStatusOther { get; set; }
		public int? AcceptedInUniversityId { get; set; }
		public int? CountryOfStudyId { get; set; }
		public int? UniversityNameId { get; set; }
		public int? DegreeLevelId { get; set; }
		public int? FieldOfStudyId { get; set; }
		public string AdmissionOfferMajor { get; set; }
		public int? YearsOfStudy { get; set; }
		/// <summary>
		/// Start and expected graduation dates are not checked against each other or against
		/// YearsOfStudy here.
		/// </summary>
		public DateTime? StudyStartDate { get; set; }
		public DateTime? StudyExpectedGraduationDate { get; set; }
		public int? AlreadyEnrolledId { get; set; }
		public string GreScoreId { get; set; }
		public int? AnyLanguageProficiencyId { get; set; }
		
		
	}
}
