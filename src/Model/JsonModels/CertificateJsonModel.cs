/*
 * Holds one certificate file: a numeric id plus its file name and content as text.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CertificateJsonModel
    {
        public int id { get; set; }
        public string fileName { get; set; }
        public string fileContent { get; set; }
    }
}
