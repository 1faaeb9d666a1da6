/*
 * Carries a student's prior education in three flat groups, all keyed by RegistrationId. The first
 * is high school details with EmSAT subject scores. The other two are a graduation record and a
 * master's record, each with institute, country, sponsor, specialization, GPA, year and
 * equalization fields.
 */
namespace JaldeZo.Model.Scholarship
{
	public class StudentLastCertificateRequest
	{
		public int? RegistrationId { get; set; }
		public string HighSchoolIssueCountryId { get; set; }
		public int? HighSchoolSchoolTypeId { get; set; }
		public string HighSchoolSchoolTypeOther { get; set; }
		/// <summary>
		/// Both a list-based and a free-text school name exist, and the model keeps both without
		/// choosing between them.
		/// </summary>
		public string HighSchoolSchoolNameList { get; set; }
		public string HighSchoolSchoolName { get; set; }
		public int? HighSchoolStudySystemId { get; set; }
		/// <summary>
		/// Averages and GPAs are strings, so decimal or percentage formats pass through unparsed.
		/// </summary>
		public string HighSchoolG12Average { get; set; }
		public int? HighSchoolZoneId { get; set; }
		public string HighSchoolExitYear { get; set; }
		public int? HighSchoolIsEqualizedId { get; set; }
		/// <summary>
		/// EmSAT scores are nullable ints, so a test that was not taken can stay null rather than
		/// zero.
		/// </summary>
		public int? EmSATEnglishScore { get; set; }
		public int? EmSATMathScore { get; set; }
		public int? EmSATPhysicsScore { get; set; }
		public int? EmSATChemistryScore { get; set; }
		public int? EmSATBiologyScore { get; set; }
		public int? EmSATArabicScore { get; set; }
		public int? EmSATComputerScienceId { get; set; }
		public string GraduationInstituteName { get; set; }
		public string GraduationInstituteCountryId { get; set; }
		public string GraduationSponsor { get; set; }
		public string GraduationSpecialization { get; set; }
		public string GraduationCumulativeGPA { get; set; }
		public string GraduationCompletionYear { get; set; }
		public int? GraduationIsEqualizedId { get; set; }
		public string MasterInstituteName { get; set; }
		public string MasterInstituteCountryId { get; set; }
		public string MasterSponsor { get; set; }
		public string MasterSpecialization { get; set; }
		public string MasterCumulativeGPA { get; set; }
		public string MasterCompletionYear { get; set; }
		public string MasterIsEqualizedId { get; set; }
	}
}
