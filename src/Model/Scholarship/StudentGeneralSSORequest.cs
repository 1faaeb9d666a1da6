/*
 * Carries a user id with name, residential status and emirate id.
 */
namespace JaldeZo.Model.Scholarship
{
	public class StudentGeneralSSORequest
	{
		public int UserId { get; set; }
		
		public string UserName { get; set; }
		public string ResidentialStatus { get; set; }	
		public string EmirateId { get; set; }
	}
}
