/*
 * Holds a certificate verification reply: a numeric status, a text status and a list of
 * certificate strings.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.EquivalencyHE
{
    public class VerifyIssueCertificateResponse
    {
        public int Status_id { get; set; }
        public string Status { get; set; }
        public List<CertificateDetailsItem> CertificateDetailsItems { get; set; }
    }

    public class CertificateDetailsItem
    {
        public string Certificate { get; set; }
    }
}
