/*
 * Holds one referee's name, position, workplace, email and mobile number, keyed by RegistrationId.
 */
namespace JaldeZo.Model.Scholarship
{
	public class StudentPrefReferenceRequest
	{
		public int? RegistrationId { get; set; }
		public string RefereeName { get; set; }
		public string RefereePosition { get; set; }
		public string PlaceOfWork { get; set; }
		public string Email { get; set; }
		public string MobileNumber { get; set; }
	}
}
