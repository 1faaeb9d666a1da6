/*
 * Holds a list of attachment entries, each with string ids, an English document name, annotations,
 * two flags, an int status and a long type with its name.
 */
using System.Collections.Generic;

namespace JaldeZo.API.Model
{
    public class AttachmentDraftModel
    {
        public List<Result> Result { get; set; }
    }

    public class Result
    {
        public string Id { get; set; }
        public string AttachmentConfigurationId { get; set; }
        public string DocumentNameEn { get; set; }
        public List<Annotation> Annotation { get; set; }
        public bool Returned { get; set; }
        public int Status { get; set; }
        public bool Direction { get; set; }
        public long Type { get; set; }
        public string TypeName { get; set; }
    }
}
