/*
 * Plain set of string fields for an hours-transfer entry, with no mapping methods or change
 * notification.
 */
namespace JaldeZo.Model.UiModels
{
    public class TransferHoursUiModel 
    {
        public string applicationId { get; set; }
        public string CertificateId { get; set; }
        public string University_College { get; set; }
        public string CountryName { get; set; }
        public string CountOfYears_HoursTransfered { get; set; }

    }
 


}
