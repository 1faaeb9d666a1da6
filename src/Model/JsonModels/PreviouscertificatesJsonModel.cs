/*
 * Records one earlier certificate for an application: study level, establishment, title and
 * country. FromYear and ToYear are kept as strings rather than numbers.
 */
namespace JaldeZo.Model.JsonModels
{
    public class PreviouscertificatesJsonModel
    {
        public string applicationId { get; set; }
        public string PreviousCertificateId { get; set; }
        public string StudyLevelId { get; set; }
        public string EducationalEstablishment { get; set; }
        public string CertificateTitle { get; set; }
        public string CountryId { get; set; }
        public string FromYear { get; set; }
        public string ToYear { get; set; }
    }
}
