/*
 * Holds one emirate's id, English and Arabic names, and a set of per-service identifiers.
 */
namespace JaldeZo.Model.JsonModels
{
    public class GetEmiratModel
    {
        public string id { get; set; }
        public string nameEN { get; set; }
        public string nameAR { get; set; }
        public string attestationID { get; set; }
        public string equivalencyID { get; set; }
        /// <summary>
        /// Typed object unlike its string siblings, so any JSON value can land here and readers
        /// must check its runtime type before use.
        /// </summary>
        public object scholarshipID { get; set; }
        public string cccid { get; set; }
        public string pesid { get; set; }
        public string napoID { get; set; }
        public string emsatid { get; set; }
        public string websiteID { get; set; }
    }
}
