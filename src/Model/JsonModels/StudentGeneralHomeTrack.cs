/*
 * Stored general record of an application. Grade, birth country, gender and nationality are nested
 * objects, while HomeTrackStudentGeneral holds the same facts as plain strings. All dates,
 * including dateOfBirth and the passport dates, are kept as strings.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentGeneralHomeTrack
    {
        public String applicationTerm { get; set; }
        public String id { get; set; }
        public String applicationNo { get; set; }
        public String ellatecStudentId { get; set; }
        public String nameArabic { get; set; }
        /// <summary>
        /// nameEnglish, applicationCategory, applicationDate and remarks are typed object, so their
        /// runtime values must be checked or converted before use.
        /// </summary>
        public object nameEnglish { get; set; }
        public object applicationCategory { get; set; }
        public StudyGrade studyGrade { get; set; }
        public String dateOfBirth { get; set; }
        public String placeOfBirth { get; set; }
        public CountryOfBirth countryOfBirth { get; set; }
        public StudentGender studentGender { get; set; }
        public StudentNationality studentNationality { get; set; }
        public String religion { get; set; }
        public String emiratesId { get; set; }
        public String familyBookNo { get; set; }
        public String passportNo { get; set; }
        public String passportDateOfIssue { get; set; }
        public String passportDateofExpiry { get; set; }
        public object applicationDate { get; set; }
        public object remarks { get; set; }
        public String createduser { get; set; }
        public String createddate { get; set; }
        public String updateduser { get; set; }
        public String updateddate { get; set; }
        public String transactionId { get; set; }
    }
}
