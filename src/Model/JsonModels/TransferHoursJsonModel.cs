/*
 * Transfer-hour record whose ids, institution and transferred count are all strings, so none is
 * validated or numeric here.
 */
namespace JaldeZo.Model.JsonModels
{
	public class TransferHoursJsonModel
	{
		public string applicationId { get; set; }
		public string CertificateId { get; set; }
		public string University_College { get; set; }
		public string CountryId { get; set; }
		public string CountOfYears_HoursTransfered { get; set; }
		public string TransferHourId { get; set; }
	}
}
