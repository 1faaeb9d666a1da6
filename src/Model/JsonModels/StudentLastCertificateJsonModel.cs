/*
 * The last certificate section and language result as flat strings. Fields that are lookups in
 * StudentLastCertificate, such as latestCertificate, isLatestCertificateEqualized, language and
 * languageType, are single strings here. Year, grade, score and dates stay text without parsing.
 */
namespace JaldeZo.Model.JsonModels
{
    public class StudentLastCertificateJsonModel
    {
        public string latestCertificate { get; set; }
        public string latestCertificateSpecialisation { get; set; }
        public string latestCertificatePlaceOfIssue { get; set; }
        public string latestCertificateYearOfPass { get; set; }
        public string latestCertificateIssuingCountry { get; set; }
        public string latestCertificateFinalGrade { get; set; }
        public string isLatestCertificateEqualized { get; set; }
        public string latestCertificateEqualizationDate { get; set; }
        public string latestCertificateEqualizationNo { get; set; }
        public string language { get; set; }
        public string languageType { get; set; }
        public string languageScore { get; set; }
        public string languageDate { get; set; }
    }
}
