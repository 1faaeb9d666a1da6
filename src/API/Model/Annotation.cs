/*
 * Plain data holder for an attached file: its name, MIME type and content, plus a certificate
 * number and QR code link.
 */
namespace JaldeZo.API.Model
{
    public class Annotation
    {
        public string Id { get; set; }

        public string FileName { get; set; }

        public string MimeType { get; set; }

        public string Content { get; set; }

        public string CertificateNumber { get; set; }

        public string QrCodeUrl { get; set; }
    }
}
