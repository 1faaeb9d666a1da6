/*
 * Profile update payload in camelCase. It holds customerID and emailAddress plus the same category
 * ids as CCCProfileJsonModel, all strings, and has no full name or completion flag.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCUpdateProfileRequestModel
    {
        public string customerID { get; set; }
        public string emailAddress { get; set; }
        public string genderID { get; set; }
        public string nationalityID { get; set; }
        public string emirateID { get; set; }
        public string ageRangeID { get; set; }
        public string preferedLanguageID { get; set; }
        public string customerTypeID { get; set; }
        public string publicTypeID { get; set; }
        public string relationshipID { get; set; }
        public string typeofStudyID { get; set; }
        public string sectorTypeID { get; set; }
        public string disabilityTypeID { get; set; }
    }
}
