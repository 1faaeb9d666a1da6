/*
 * Describes one attachment by type, description, name and content, all as strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class AttestationGEJsonAttachment
    {
        public string fileType { get; set; }
        public string fileDescription { get; set; }
        public string fileName { get; set; }
        public string fileContent { get; set; }
    }
}
