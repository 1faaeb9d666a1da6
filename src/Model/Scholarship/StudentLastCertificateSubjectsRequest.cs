/*
 * One subject row for a registration: grade type, subject name and score as text.
 */
namespace JaldeZo.Model.Scholarship
{
	public class StudentLastCertificateSubjectsRequest
	{
		public int? RegistrationId { get; set; }
		public int? GradeType { get; set; }
		public string Subject { get; set; }
		public string Score { get; set; }
	}
}
