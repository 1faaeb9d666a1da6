/*
 * JSON payloads for equivalency reconsideration: the ids that pick an application's certificate, a
 * posted objection with its type, reason and attachments, and a document number paired with a
 * verification number.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class EquivalencyReconsiderationJsonModel
    {
        public string applicationId { get; set; }
        public string certificateId { get; set; }
    }

    public class EquivalencyReconsiderationPostJsonModel
    {
        public string applicationId { get; set; }
        public string objectionType { get; set; }
        public string obectionReason { get; set; }
        public List<AttachmentJsonModel> attachments { get; set; }
        public string certificateId { get; set; }
    }

    public class EquivalencyAttestationVerificationJsonModel
    {
        public string documentNo { get; set; }
        public string verificationNo { get; set; }
    }
}
