/*
 * Customer profile with Pascal-cased properties. It holds ids for gender, nationality, emirate and
 * other categories, all as strings, plus the full name and a completion flag.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCProfileJsonModel
    {
        public string CustomerID { get; set; }
        public string FullName { get; set; }
        public string GenderID { get; set; }
        public string NationalityID { get; set; }
        public string EmirateID { get; set; }
        public string AgeRangeID { get; set; }
        public string PreferedLanguageID { get; set; }
        public string CustomerTypeID { get; set; }
        public string PublicTypeID { get; set; }
        public string RelationshipID { get; set; }
        public string TypeofStudyID { get; set; }
        public string SectorTypeID { get; set; }
        public string DisabilityTypeID { get; set; }
        /// <summary>
        /// A plain bool, so it reads false until set.
        /// </summary>
        public bool IsCompletedProfile { get; set; }
    }
}
