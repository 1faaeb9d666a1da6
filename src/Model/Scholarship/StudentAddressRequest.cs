/*
 * Holds a student's contact details, guardian, emergency contact and residence, keyed by
 * RegistrationId. It is a plain property bag with no checks.
 */
namespace JaldeZo.Model.Scholarship
{
	public class StudentAddressRequest
	{
		public string RegistrationId { get; set; }
		public string StudentEmail { get; set; }
		public string MobileCode { get; set; }
		/// <summary>
		/// MobileNo and LegalGuardianPhoneNo are nullable ints while the other numbers are strings.
		/// A leading zero is therefore lost, and a value above 2147483647 cannot be held.
		/// </summary>
		public int? MobileNo { get; set; }
		public string AlternativeMobileCode { get; set; }
		public string AlternativeMobileNo { get; set; }
		public string LegalGuardianName { get; set; }
		public string LegalGuardianRelationshipId { get; set; }
		public string LegalGuardianRelationshipOther { get; set; }
		public string LegalGuardianEmail { get; set; }
		public string EmergencyContactName { get; set; }
		public string EmergencyContactRelationship { get; set; }
		public string EmergencyContactMobileCode { get; set; }
		public string EmergencyContactMobileNo { get; set; }
		public string LegalGuardianPhoneCode { get; set; }
		public int? LegalGuardianPhoneNo { get; set; }
		public string ResidenceEmirateId { get; set; }
		public string ResidenceCity { get; set; }
		
	}
}
