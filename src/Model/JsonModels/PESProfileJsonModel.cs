/*
 * Holds a profile's names, contact details and identity numbers. nationality and gender are
 * nullable ints, matching the same members in IssueEmsatCertificateNonCurrentGrade12JsonModel.
 */
namespace JaldeZo.Model.JsonModels
{
    public class PESProfileJsonModel
    {
        public string id { get; set; }
        public string firstName { get; set; }
        public string secondName { get; set; }
        public string lastName { get; set; }
        public string mobileNumber { get; set; }
        public string email { get; set; }
        public int? nationality { get; set; }
        public int? gender { get; set; }
        public string emiratesIdentity { get; set; }
        public string sisNumber { get; set; }
    }
}
