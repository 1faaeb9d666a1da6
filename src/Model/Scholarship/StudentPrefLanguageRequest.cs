/*
 * One language test result per instance: type id, score as text and an optional date.
 */
using System;

namespace JaldeZo.Model.Scholarship
{
	public class StudentPrefLanguageRequest
	{
		public int? RegistrationId { get; set; }
		public int? LanguageTypeId { get; set; }
		public string LanguageScore { get; set; }
		public DateTime? LanguageDate { get; set; }
	}
}
