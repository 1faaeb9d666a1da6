/*
 * The general section as flat strings, with the same fields as StudentGeneral minus its
 * application keys and audit fields. gender, passportPlaceOfIssue, marritalStatus and
 * isSpouseOnScholarship are single strings rather than lookup objects, and all dates stay text.
 * TownId starts with a capital where StudentGeneral has townId, which matters to any
 * case-sensitive name matching.
 */
namespace JaldeZo.Model.JsonModels
{
    public class StudentGeneralinfoJsonModel
    {
        public string nameArabic { get; set; }
        public string nameEnglish { get; set; }
        public string dateOfBirth { get; set; }
        public string gender { get; set; }
        public string emiratesId { get; set; }
        public string familyBookNo { get; set; }
        public string familyId { get; set; }
        public string TownId { get; set; }
        public string passportNo { get; set; }
        public string passportUnifiedNo { get; set; }
        public string alEdhbara { get; set; }
        public string passportPlaceOfIssue { get; set; }
        public string passportDateOfIssue { get; set; }
        public string passportDateofExpiry { get; set; }
        public string placeOfBirth { get; set; }
        public string marritalStatus { get; set; }
        public string isSpouseOnScholarship { get; set; }
        public string spouseEmirateId { get; set; }
        public string spouseWroking { get; set; }
        public string numberOfDependencies { get; set; }
    }
}
