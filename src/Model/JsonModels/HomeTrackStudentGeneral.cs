/*
 * Carries a student's identity, birth, grade and passport details, every field as a string. Dates
 * such as dateOfBirth and the passport dates therefore hold text and are not parsed here.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class HomeTrackStudentGeneral
    {
        public string ellatecStudentNo { get; set; }
        public string nameArabic { get; set; }
        public string studyGrade { get; set; }
        public string placeOfBirth { get; set; }
        public string countryOfBirth { get; set; }
        public string dateOfBirth { get; set; }
        public string studentGender { get; set; }
        public string studentNationality { get; set; }
        /// <summary>
        /// String and string are the same type, so the mixed spellings in this class change
        /// nothing.
        /// </summary>
        public String religion { get; set; }
        public String emiratesId { get; set; }
        public String familyBookNo { get; set; }
        public String passportNo { get; set; }
        public String passportDateOfIssue { get; set; }
        public String passportDateofExpiry { get; set; }
    }
}
