/*
 * Carries a student's employment details: employer and type, experience, manager, contacts, study
 * leave, the employer's no-objection flag, study mode and leave salary. Every field is nullable or
 * a string.
 */
using System;

namespace JaldeZo.Model.Scholarship
{
	public class StudentEmployeeRequest
	{
		public int? RegistrationId { get; set; }
		public int? IsEmployeeId { get; set; }
		public string Employer { get; set; }
		public int? EmployerTypeId { get; set; }
		public int? EmployeeYearOfExperiance { get; set; }
		public string EmployeeManager { get; set; }
		public string EmployeeDesignation { get; set; }
		public string EmployerPhone { get; set; }
		public string EmployerEmail { get; set; }
		public int? EmployeeOnStudyLeave { get; set; }
		public string EmployerLeavePlan { get; set; }
		public int? NocFromEmployer { get; set; }
		public int? EmployeeStudyMode { get; set; }
		/// <summary>
		/// The two leave dates are independent nullables, and nothing here checks that the end
		/// falls after the start.
		/// </summary>
		public DateTime? StudyLeaveFromDate { get; set; }
		public DateTime? StudyLeaveToDate { get; set; }
		public int? EmployeeLeaveSalary { get; set; }
		
	}
}
