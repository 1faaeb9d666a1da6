/*
 * Result of a certificate authenticity check: a validity flag, plus a file name and the file's
 * contents as a Base64 string.
 */
namespace JaldeZo.Model.VerifyCertificateAuthenticity
{
    public class VerifyCertificateAuthenticityResponseModel
    {
        public bool IsValid { get; set; }
        public string FileName { get; set; }
        public string Base64 { get; set; }
    }
}
