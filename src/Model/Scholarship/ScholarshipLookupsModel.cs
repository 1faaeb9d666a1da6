/*
 * Bundles thirty-five lookup lists into one object, each a List of LookupsJsonModel, so a single
 * instance carries every option set together. Nothing here fills or checks the lists, and each one
 * stays null until it is assigned.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;
namespace JaldeZo.Model.Scholarship
{
	public class ScholarshipLookupsModel
	{
		public List<LookupsJsonModel> YesNos { get; set; }
		public List<LookupsJsonModel> Countries { get; set; }
		public List<LookupsJsonModel> EmployerType { get; set; }
		public List<LookupsJsonModel> EmployeeLeaveTypes { get; set; }
		public List<LookupsJsonModel> StudyMode { get; set; }
		public List<LookupsJsonModel> EmployeeSalaryTypes { get; set; }
		public List<LookupsJsonModel> SchoolTypes { get; set; }
		/// <summary>
		/// Schools and SchoolTypes are separate flat lists, and this model holds no link between a
		/// school and its type.
		/// </summary>
		public List<LookupsJsonModel> Schools { get; set; }
		public List<LookupsJsonModel> StudyCertificates { get; set; }
		public List<LookupsJsonModel> SchoolZones { get; set; }
		public List<LookupsJsonModel> EquivalencyStatus { get; set; }
		public List<LookupsJsonModel> GradeTypes { get; set; }
		/// <summary>
		/// Three phone-code lists sit side by side: a general one and separate mobile and landline
		/// ones, each assigned on its own.
		/// </summary>
		public List<LookupsJsonModel> PhoneCodes { get; set; }
		public List<LookupsJsonModel> MobilePhoneCodes { get; set; }
		public List<LookupsJsonModel> LandlinePhoneCodes { get; set; }
		public List<LookupsJsonModel> Emirates { get; set; }
		public List<LookupsJsonModel> Relationships { get; set; }
		public List<LookupsJsonModel> AcademicYears { get; set; }
		public List<LookupsJsonModel> ShipTransferStatus { get; set; }
		public List<LookupsJsonModel> ShipTransferLocation { get; set; }
		public List<LookupsJsonModel> ShipTransferSponsorBy { get; set; }
		public List<LookupsJsonModel> Gender { get; set; }
		public List<LookupsJsonModel> NationalServiceStatus { get; set; }
		public List<LookupsJsonModel> MaritalStatus { get; set; }
		public List<LookupsJsonModel> AppliedStatus { get; set; }
		public List<LookupsJsonModel> ApprovalStatus { get; set; }
		/// <summary>
		/// Universities also travel alone in UniversitiesResponse, which uses LookupsUiModel rather
		/// than LookupsJsonModel.
		/// </summary>
		public List<LookupsJsonModel> Universities { get; set; }
		public List<LookupsJsonModel> ShipTransferDegree { get; set; }
		public List<LookupsJsonModel> MajorGroups { get; set; }
		public List<LookupsJsonModel> Languages { get; set; }
		public List<LookupsJsonModel> ApplicationTerms { get; set; }
		public List<LookupsJsonModel> ApplicationType { get; set; }
		/// <summary>
		/// Despite its flag-like name, this is a list of lookup entries like the rest.
		/// </summary>
		public List<LookupsJsonModel> IsEmployee { get; set; }
		public List<LookupsJsonModel> DocumentTypes { get; set; }
		public List<LookupsJsonModel> TermMonths { get; set; }
	}
}
