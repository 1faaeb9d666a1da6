/*
 * Holds a student's general personal data: names in two languages, gender, birth details, passport
 * fields, identity and family record numbers, marital status and dependents. Each field is
 * nullable or a string, so any of them can be left unset.
 */
using System;

namespace JaldeZo.Model.Scholarship
{
	public class StudentGeneralRequest
	{
		public int? RegistrationId { get; set; }
		public int? AcademicYearId { get; set; }
		public string NameArabic { get; set; }
		public string NameEnglish { get; set; }
		public int? GenderId { get; set; }
		public string NationalServiceStatusId { get; set; }
		public DateTime? DateofBirth { get; set; }
		public string PlaceOfBirth { get; set; }
		public string PassportNo { get; set; }
		public string PassportPlaceOfIssueId { get; set; }
		public DateTime? PassportDateOfIssue { get; set; }
		public DateTime? PassportDateofExpiry { get; set; }
		/// <summary>
		/// Nullable int, so a leading zero is dropped and values above 2147483647 do not fit.
		/// </summary>
		public int? PassportUnifiedNo { get; set; }		
		public int? AlEdhbara { get; set; }
		public string EmirateId { get; set; }
		public int? FamilyBookNo { get; set; }
		public int? FamilyId { get; set; }
		public int? TownId { get; set; }
		public int? MaritalStatusId { get; set; }
		/// <summary>
		/// The dependent answers, including the count, are strings, so no numeric range is enforced
		/// here.
		/// </summary>
		public string MarriedDependents { get; set; }
		public string TravelWithDependents { get; set; }
		public string NumberOfDependentsTraveling { get; set; }
	}
}
