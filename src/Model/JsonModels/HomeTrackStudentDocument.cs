/*
 * Describes one document by its user-facing name, a type string and a File string.
 */
namespace JaldeZo.Model.JsonModels
{
    public class HomeTrackStudentDocument
    {
        public string userDocumentName { get; set; }
        public string documentType { get; set; }
        public string File { get; set; }
    }
}
