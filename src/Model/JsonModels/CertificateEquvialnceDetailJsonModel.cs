/*
 * Wraps a CertificateEquivalenceJsonModel with a status string and a DateTime timestamp.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class CertificateEquvialnceDetailJsonModel
    {
        public CertificateEquivalenceJsonModel certificateEquivalency { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
