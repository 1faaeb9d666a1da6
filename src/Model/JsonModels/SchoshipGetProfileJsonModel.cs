/*
 * Holds a student profile record as nested objects. SchoshipGetProfileJsonModel pairs a timeStamp
 * and a status with one SchoshipDataList. That list groups six student sections and a list of
 * StudentDocuments. Each section repeats applicationTerm, id and applicationNo, and each has the
 * five strings createduser through transactionId. Fields that hold a choice are small objects with
 * an id, an englishName and an arabicName, so one object gives both labels. The classes hold data
 * only: they have public setters and no checks, so any reference-typed field that is never set
 * stays null.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    /// <summary>
    /// Top-level object of the profile. list is a single SchoshipDataList, not a collection.
    /// timeStamp is a non-nullable DateTime, so if it is never set it reads as DateTime.MinValue
    /// (0001-01-01) rather than null. status is free text, and no set of allowed values is checked
    /// here.
    /// </summary>
    public class SchoshipGetProfileJsonModel
    {

        public SchoshipDataList  list { set; get; }
        public DateTime timeStamp { set; get; }
        public String status { set; get; }
    }
    /// <summary>
    /// A lookup value: an id plus English and Arabic labels. The same three-string shape repeats in
    /// every small lookup class in this file. The id is text, so an id of 1 is held as "1" and
    /// compares as a string, not as a number.
    /// </summary>
    public  class Gender
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Passport place of issue, held as an id with two labels rather than as a plain place string.
    /// </summary>
    public class PassportPlaceOfIssue
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Marital status as an id with two labels, read through StudentGeneral.marritalStatus.
    /// </summary>
    public class MarritalStatus
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// The spouse-on-scholarship choice, held as an id with labels rather than as a bool.
    /// </summary>
    public class IsSpouseOnScholarship
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// General section: identity, passport and family details. dateOfBirth, passportDateOfIssue and
    /// passportDateofExpiry are strings, so no date parsing or range check happens here and the
    /// source format is kept as given. numberOfDependencies is also text, so it must be parsed
    /// before any arithmetic.
    /// </summary>
    public class StudentGeneral
    {
        /// <summary>
        /// applicationTerm, id and applicationNo appear at the top of each section class, so any
        /// one section carries the keys of its application on its own.
        /// </summary>
        public string applicationTerm { get; set; }
        public string id { get; set; }
        public string applicationNo { get; set; }
        public string applicationCategory { get; set; }
        public string nameArabic { get; set; }
        public string nameEnglish { get; set; }
        public string dateOfBirth { get; set; }
        /// <summary>
        /// gender, passportPlaceOfIssue, marritalStatus and isSpouseOnScholarship are objects.
        /// Reading gender.englishName throws a NullReferenceException when gender itself is null.
        /// </summary>
        public Gender gender { get; set; }
        public string emiratesId { get; set; }
        public string familyBookNo { get; set; }
        public string familyId { get; set; }
        public string townId { get; set; }
        public string passportNo { get; set; }
        public string passportUnifiedNo { get; set; }
        public string alEdhbara { get; set; }
        public PassportPlaceOfIssue passportPlaceOfIssue { get; set; }
        public string passportDateOfIssue { get; set; }
        public string passportDateofExpiry { get; set; }
        public string placeOfBirth { get; set; }
        public MarritalStatus marritalStatus { get; set; }
        public IsSpouseOnScholarship isSpouseOnScholarship { get; set; }
        public string spouseEmirateId { get; set; }
        public string spouseWroking { get; set; }
        public string numberOfDependencies { get; set; }
        /// <summary>
        /// The five trailing strings, createduser through transactionId, appear in every section
        /// class. Their dates are text too.
        /// </summary>
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }

    /// <summary>
    /// Emirate lookup for StudentAddress.emirate, with the same id and two-label shape.
    /// </summary>
    public class Emirate
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Contact section: postal address, email, two mobile numbers, a residence phone and legal
    /// guardian details. Each phone is split into a code field and a number field, so a full number
    /// is built by joining a pair such as mobileCode and mobileNo.
    /// </summary>
    public class StudentAddress
    {
        public string applicationTerm { get; set; }
        public string id { get; set; }
        public string applicationNo { get; set; }
        public string poBox { get; set; }
        public string address { get; set; }
        /// <summary>
        /// emirate is the only nested object in this section; every other field is a plain string.
        /// </summary>
        public Emirate emirate { get; set; }
        public string email { get; set; }
        public string mobileCode { get; set; }
        public string mobileNo { get; set; }
        public string mobileCode2 { get; set; }
        public string mobileNo2 { get; set; }
        public string residencePhoneCode { get; set; }
        public string residencePhoneNo { get; set; }
        public string legalGuardianName { get; set; }
        public string legalGuardianPhoneCode { get; set; }
        public string legalGuardianPhoneNo { get; set; }
        public string legalGuardianEmail { get; set; }
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }
    /// <summary>
    /// Disability lookup for StudentHealth.disability.
    /// </summary>
    public  class Disability
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Disability category lookup for StudentHealth.disabilityCategory.
    /// </summary>
    public class DisabilityCategory
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Health section. disability and disabilityCategory are lookups, and disabilityDescription is
    /// free text. Nothing here ties the description to whether a category is set.
    /// </summary>
    public class StudentHealth
    {
        public string applicationTerm { get; set; }
        public string id { get; set; }
        public string applicationNo { get; set; }
        public Disability disability { get; set; }
        public DisabilityCategory disabilityCategory { get; set; }
        public string disabilityDescription { get; set; }
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }

    /// <summary>
    /// Lookup for StudentEmployee.isEmployee. Even this choice is an id with labels rather than a
    /// bool, so the id text stands for the answer.
    /// </summary>
    public class IsEmployee
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Employer type lookup.
    /// </summary>
    public class EmployerType
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Emirate of the employer, kept in its own class with the same shape as Emirate.
    /// </summary>
    public class EmployerEmirate
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Study-leave choice, held as an id with labels.
    /// </summary>
    public class EmployeeOnStudyLeave
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Leave-with-salary choice, held as an id with labels.
    /// </summary>
    public class EmployeeOnLeaveWithSalary
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Employment section: employer contact details, five lookup fields, and study leave dates held
    /// as strings. Nothing here checks that studyLeaveFromDate comes before studyLeaveToDate.
    /// </summary>
    public class StudentEmployee
    {
        public string applicationTerm { get; set; }
        public string id { get; set; }
        public string applicationNo { get; set; }
        public IsEmployee isEmployee { get; set; }
        public string employer { get; set; }
        public EmployerType employerType { get; set; }
        public EmployerEmirate employerEmirate { get; set; }
        public string employeeManager { get; set; }
        public string employeeDesignation { get; set; }
        /// <summary>
        /// Years of experience is text, not a number.
        /// </summary>
        public string employeeYearOfExperiance { get; set; }
        public string employerPhone { get; set; }
        public string employerFax { get; set; }
        public string employerEmail { get; set; }
        public EmployeeOnStudyLeave employeeOnStudyLeave { get; set; }
        public EmployeeOnLeaveWithSalary employeeOnLeaveWithSalary { get; set; }
        public string studyLeaveFromDate { get; set; }
        public string studyLeaveToDate { get; set; }
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }
    /// <summary>
    /// Lookup for the type of the latest certificate.
    /// </summary>
    public  class LatestCertificate
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Equalization choice for the latest certificate, held as an id with labels.
    /// </summary>
    public class IsLatestCertificateEqualized
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Language lookup for StudentLastCertificate.language.
    /// </summary>
    public  class Language
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Language test type lookup.
    /// </summary>
    public class LanguageType
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Latest certificate section plus one language result. The year of pass and the final grade
    /// are strings, so a grade is kept exactly as given.
    /// </summary>
    public  class StudentLastCertificate
    {
        public string applicationTerm { get; set; }
        public string id { get; set; }
        public string applicationNo { get; set; }
        public LatestCertificate latestCertificate { get; set; }
        public string latestCertificateSpecialisation { get; set; }
        public string latestCertificatePlaceOfIssue { get; set; }
        public string latestCertificateYearOfPass { get; set; }
        public string latestCertificateIssuingCountry { get; set; }
        public string latestCertificateFinalGrade { get; set; }
        /// <summary>
        /// latestCertificateEqualizationDate and latestCertificateEqualizationNo are plain strings,
        /// and nothing here links them to this lookup's value.
        /// </summary>
        public IsLatestCertificateEqualized isLatestCertificateEqualized { get; set; }
        public string latestCertificateEqualizationDate { get; set; }
        public string latestCertificateEqualizationNo { get; set; }
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
        /// <summary>
        /// language and languageType are lookups, while languageScore and languageDate stay text.
        /// In this class they follow the audit fields instead of coming before them.
        /// </summary>
        public Language language { get; set; }
        public LanguageType languageType { get; set; }
        public string languageScore { get; set; }
        public string languageDate { get; set; }
    }
    /// <summary>
    /// Study level lookup for StudentPreference.studyLevel.
    /// </summary>
    public  class StudyLevel
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Country lookup for the first choice.
    /// </summary>
    public class FirstCountry
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Institution lookup for the first choice; the city is a separate string on StudentPreference.
    /// </summary>
    public class FirstInstitution
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Major lookup for the first choice; the sub-major is a plain string.
    /// </summary>
    public class FirstStudyMajor
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Study mode lookup for the first choice.
    /// </summary>
    public class FirstStudyMode
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Currently-studying choice for the first preference.
    /// </summary>
    public class FirstCurrentlyStudying
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Needs-language choice for the first preference.
    /// </summary>
    public class FirstStudyNeedLanguage
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Language test type for the first preference.
    /// </summary>
    public class FirstLanguageType
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }
    /// <summary>
    /// Lookup held in StudentPreference.secondPreference; the second-choice fields sit beside it in
    /// the same class.
    /// </summary>
    public class SecondPreference
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Study preferences: a full set of first-choice fields and a parallel set of second-choice
    /// fields. Each set covers country, institution, city, major, sub-major, mode, years, dates,
    /// admission letter, currently studying, and language details. Both sets are always present as
    /// properties, and whether the second set is filled depends only on the data.
    /// </summary>
    public class StudentPreference
    {
        public string applicationTerm { get; set; }
        public string id { get; set; }
        public string applicationNo { get; set; }
        public StudyLevel studyLevel { get; set; }
        public FirstCountry firstCountry { get; set; }
        public FirstInstitution firstInstitution { get; set; }
        public string firstInstitutionCity { get; set; }
        public FirstStudyMajor firstStudyMajor { get; set; }
        public string firstStudySubMajor { get; set; }
        public FirstStudyMode firstStudyMode { get; set; }
        /// <summary>
        /// Years of study and the study dates are strings here. StudentPreferenceJsonModel holds
        /// the dates as DateTime?, so moving values between the two needs parsing.
        /// </summary>
        public string firstYearsOfStudy { get; set; }
        public string firstStudyStartDate { get; set; }
        public string firstStudyExpectedGraduationDate { get; set; }
        public string firstStudyAdmissionLetter { get; set; }
        public FirstCurrentlyStudying firstCurrentlyStudying { get; set; }
        public FirstStudyNeedLanguage firstStudyNeedLanguage { get; set; }
        public FirstLanguageType firstLanguageType { get; set; }
        public string firstLanguageScore { get; set; }
        public string firstLanguageDate { get; set; }
        public SecondPreference secondPreference { get; set; }
        /// <summary>
        /// The second-choice fields that hold objects all share the id and two-label shape of the
        /// first-choice lookups.
        /// </summary>
        public SecondCountry secondCountry { get; set; }
        public SecondInstitution secondInstitution { get; set; }
        public string secondInstitutionCity { get; set; }
        public SecondStudyMajor secondStudyMajor { get; set; }
        public string secondStudySubMajor { get; set; }
        public SecondStudyMajor secondStudyMode { get; set; }
        public string secondYearsOfStudy { get; set; }
        public string secondStudyStartDate { get; set; }
        public string secondStudyExpectedGraduationDate { get; set; }
        public string secondStudyAdmissionLetter { get; set; }
        public SecondCurrentlyStudying secondCurrentlyStudying { get; set; }
        public SecondStudyNeedLanguage secondStudyNeedLanguage { get; set; }
        public SecondLanguageType secondLanguageType { get; set; }
        public string secondLanguageScore { get; set; }
        public string secondLanguageDate { get; set; }
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }

    /// <summary>
    /// Needs-language choice for the second preference.
    /// </summary>
    public  class SecondStudyNeedLanguage
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }


    /// <summary>
    /// Country lookup for the second choice.
    /// </summary>
    public class SecondCountry
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Institution lookup for the second choice.
    /// </summary>
    public class SecondInstitution
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }
    /// <summary>
    /// Major lookup for the second choice.
    /// </summary>
    public  class SecondStudyMajor
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    public class SecondStudyMode
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Currently-studying choice for the second preference.
    /// </summary>
    public class SecondCurrentlyStudying
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }
    /// <summary>
    /// Language test type for the second preference.
    /// </summary>
    public  class SecondLanguageType
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// Document type lookup for StudentDocuments.documentType.
    /// </summary>
    public class DocumentType
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
    }

    /// <summary>
    /// One document record. systemDocumentName and userDocumentName are separate names,
    /// documentType is a lookup, file is a plain string, and activeStatus is text rather than a
    /// bool. Unlike the sections, it has no applicationTerm.
    /// </summary>
    public class StudentDocuments
    {
        public string id { get; set; }
        public string applicationNo { get; set; }
        public string systemDocumentName { get; set; }
        public string userDocumentName { get; set; }
        public DocumentType documentType { get; set; }
        public string file { get; set; }
        public string activeStatus { get; set; }
        public string createduser { get; set; }
        public string createddate { get; set; }
        public string updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }
    /// <summary>
    /// Groups the six sections as single objects and the documents as a list. Any section may be
    /// null if the source leaves it out.
    /// </summary>
    public class SchoshipDataList
    {
        public StudentGeneral studentGeneral { set; get; }
        public StudentAddress studentAddress { set; get; }
        public StudentHealth studentHealth { set; get; }
        public StudentEmployee studentEmployee { set; get; }
        public StudentLastCertificate studentLastCertificate { set; get; }
        public StudentPreference studentPreference { set; get; }
        /// <summary>
        /// Null rather than empty when it is never set, so a loop over it needs a null check first.
        /// </summary>
        public List<StudentDocuments> studentDocuments { set; get; }

    }
}
