/*
 * Wraps equivalency follow-up data in single-property envelopes, so each serializes as an object
 * whose one key holds the data. The envelopes cover general information, one certificate, transfer
 * hours or a previous certificate, or a list of certificates, transfer hours or previous
 * certificates.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class GeneralInformationJsonModel
    {
        /// <summary>
        /// Every field is a string, ids and dates included, so nothing is parsed on this model.
        /// </summary>
        public string ApplicationId { get; set; }
        public string StudentName { get; set; }
        public string GenderId { get; set; }
        public string DateOfBirth { get; set; }
        public string NationalityId { get; set; }
        public string IdentCardNo { get; set; }
        public string IDnumber { get; set; }
        public string EmirateId { get; set; }
        public string EmployerId { get; set; }
        public string CompanyName { get; set; }
        public string MobileCode { get; set; }
        public string MobileNumber { get; set; }
        public string PhoneCode { get; set; }
        /// <summary>
        /// Lower-camel, unlike the Pascal-cased fields around it.
        /// </summary>
        public string phoneNumber { get; set; }
    }

    public class FollowUpGeneralInformationJsonModel
    {
        public GeneralInformationJsonModel GeneralInformation { get; set; }
    }

    public class FollowUpCertificateDetailsJsonModel
    {
        public CertificateDetailsJsonModel CertificateDetails { get; set; }
    }

    public class FollowUpTransferHoursJsonModel
    {
        /// <summary>
        /// The single form is named TransferHour, while the list form uses TransferHourList.
        /// </summary>
        public TransferHoursJsonModel TransferHour { get; set; }
    }

    public class FollowUpPreviousCertificatesJsonModel
    {
        public PreviouscertificatesJsonModel PreviousCertificate { get; set; }
    }

    public class FollowUpCertificateListJsonModel
    {
        /// <summary>
        /// Each list stays null unless assigned.
        /// </summary>
        public List<CertificateDetailsJsonModel> CertificateList { get; set; }
    }

    public class FollowUpTransferHoursListJsonModel
    {
        public List<TransferHoursJsonModel> TransferHourList { get; set; }
    }

    public class FollowUpPreviousCertificatesListJsonModel
    {
        public List<PreviouscertificatesJsonModel> PreviousCertList { get; set; }
    }
}
