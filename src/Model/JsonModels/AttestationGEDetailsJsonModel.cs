/*
 * Wraps an AttestationGEJsonModel in ratificationCertificate, together with a DateTime timestamp
 * and a free-text status.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class AttestationGEDetailsJsonModel
    {
        public AttestationGEJsonModel ratificationCertificate { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
        
    }
}
