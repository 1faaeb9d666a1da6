/*
 * Wraps verification details with a status and a timestamp that is kept as a string, not a parsed
 * date.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CertificateVerificationJsonModel
    {
        public CertificateVerificationDetailJsonModel CertificateEquivalencyVerificationDetails { get; set; }
        public string status { get; set; }
        public string timeStamp { get; set; }
    }
}
