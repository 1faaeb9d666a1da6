/*
 * Pairs an application id with one file's content, type and description. All four are plain
 * strings with no checks.
 */
using JaldeZo.Helpers;
using Newtonsoft.Json;

namespace JaldeZo.Model.JsonModels
{
    public class AttachmentCertificateequivalencyJsonModel
    {
        public string applicationId { get; set; }
        public string File { get; set; }
        public string FileType { get; set; }
        public string FileDescription { get; set; }
    }
}
