/*
 * Pairs a ServiceId with the service's English and Arabic names.
 */
namespace JaldeZo.Model.JsonModels
{
	public class ServiceJsonModel
	{
		public string ServiceId { get; set; }
		public string englishName { get; set; }
		public string arabicName { get; set; }
	}
}
