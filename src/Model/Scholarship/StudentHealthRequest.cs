/*
 * Holds a registration's disability id and its text description.
 */
namespace JaldeZo.Model.Scholarship
{
	public class StudentHealthRequest
	{
		public int? RegistrationId { get; set; }
		public int? DisabilityId { get; set; }
		public string DisabilityDescription { get; set; }
	}
}
