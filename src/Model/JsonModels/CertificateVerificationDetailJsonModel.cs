/*
 * Carries the verified certificate's details as text, including student, nationality, certificate
 * number and date, issuing institute and decision text, plus the certificate file itself.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CertificateVerificationDetailJsonModel
    {
        public string studentName { get; set; }
        public string nationalityName { get; set; }
        public string certificateNo { get; set; }
        public string certificateDate { get; set; }
        public string certificateName { get; set; }
        public string certificateIssueInstitue { get; set; }
        public string studyCountryName { get; set; }
        public string decisionText { get; set; }
        public CertificateJsonModel certificate { get; set; }
    }
}
