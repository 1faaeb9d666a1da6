/*
 * One uploaded attachment in a request body: file name, content and required-documents value.
 */
namespace JaldeZo.Model.JsonModels
{
    public class IssueEmsatCertificateNonCurrentGrade12JsonAttachment
    {
        public string fileName { get; set; }
        public string fileContent { get; set; }
        public string requiredDocuments { get; set; }
    }
}
