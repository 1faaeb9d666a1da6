/*
 * Request and response shapes for EMSAT applications and exam bookings: creating an application,
 * checking business rules, listing booked exams, submitting an exam choice and updating its
 * payment. Most responses repeat IsSuccess, Status and Message, and failures can carry
 * ValidationError name and description pairs. Names and labels come in Arabic and English pairs.
 */
using JaldeZo.Helpers;
using System.Collections.Generic;

namespace JaldeZo.API.Model.APImodels
{
    /// <summary>
    /// Dates are plain strings here, so their format is whatever the caller writes; fields typed
    /// object accept any JSON value.
    /// </summary>
    public class CreateEmsatApplicationModel
    {
        public string UserId { get; set; }
        public string NameEnglish { get; set; }
        public string NameArabic { get; set; }
        public int GenderId { get; set; }
        public string BirthDate { get; set; }
        public object MaritalStatusId { get; set; }
        public string Nationality { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string EmiratesId { get; set; }
        public string EmiratesIdIssueDate { get; set; }
        public string EmiratesIdExpiryDate { get; set; }
        public string PassportNo { get; set; }
        public string PassportNoIssueDate { get; set; }
        public string PassportNoExpiryDate { get; set; }
        public int AgencyInstituteId { get; set; }
        public string Photo { get; set; }
        public int Grade { get; set; }
        public int CurriculumId { get; set; }
        public int TrackId { get; set; }
        public bool IsSpecialNeed { get; set; }
        /// <summary>
        /// These four fields together describe one attached file by content, extension, MIME type
        /// and name.
        /// </summary>
        public string SpecialNeedMedicalReportFileContent { get; set; }
        public string SpecialNeedMedicalReportFileExtension { get; set; }
        public string SpecialNeedMedicalReportFileMimeType { get; set; }
        public string SpecialNeedMedicalReportFileName { get; set; }
        public bool IsExemptedfromPayment { get; set; }
        /// <summary>
        /// Nullable, so it can stay unset when IsExemptedfromPayment is false; the four evidence
        /// fields below describe a file the same way as the medical report fields.
        /// </summary>
        public int? ExemptedfromPaymentReasonsId { get; set; }
        public string ExemptedfromPaymentEvidenceFileContent { get; set; }
        public string ExemptedfromPaymentEvidenceFileExtension { get; set; }
        public string ExemptedfromPaymentEvidenceFileMimeType { get; set; }
        public string ExemptedfromPaymentEvidenceFileName { get; set; }
        public object IsUsingIcaVerfiedMobile { get; set; }
        public string Language { get; set; }
    }

    /// <summary>
    /// The three credit fields are typed object, so their JSON shape is not fixed here and callers
    /// must check the type before use.
    /// </summary>
    public class CreateEmsatApplicationResponse
    {
        public bool IsSuccess { get; set; }
        public long Grade { get; set; }
        public object G12StudentTotalExamsCreditforBasicSubjects { get; set; }
        public object G12StudentTotalExamsCreditforOtherSubjects { get; set; }
        public object TertiaryStudentTotalExamsCredit { get; set; }
        public long Status { get; set; }
        public long Code { get; set; }
        public string Message { get; set; }
        public string Instance { get; set; }
        public long ErrorType { get; set; }
        /// <summary>
        /// A List here but an array in EMSATCheckBusinessRuleResponse; both hold the same
        /// ValidationError pairs.
        /// </summary>
        public List<ValidationError> ValidationErrors { get; set; }
    }

    public class EMSATCheckBusinessRuleResponse
    {
        public bool IsSuccess { get; set; }
        public long Status { get; set; }
        public long Code { get; set; }
        public string Message { get; set; }
        public string Instance { get; set; }
        public int ErrorType { get; set; }
        public ValidationError[] ValidationErrors { get; set; }
    }

    public class ValidationError
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
    public class EmsatExamDetailsResponse
    {
        /// <summary>
        /// One entry per booked exam, each pairing every id with its Arabic and English names.
        /// </summary>
        public EmsatExamDetails[] ExamsDetailsList { get; set; }
        public bool IsSuccess { get; set; }
        public int Status { get; set; }
        public int StatusId { get; set; }
        public string Message { get; set; }
        public object Reason { get; set; }
    }

    public class EmsatExamDetails
    {
        public int ScheduleId { get; set; }
        public int SubjectId { get; set; }
        public string SubjectNameArabic { get; set; }
        public string SubjectNameEnglish { get; set; }
        public int TestDateId { get; set; }
        public string TestDateNameArabic { get; set; }
        public string TestDateNameEnglish { get; set; }
        public int TestCenterId { get; set; }
        public string TestCenterNameArabic { get; set; }
        public string TestCenterNameEnglish { get; set; }
        public int ShiftId { get; set; }
        public string ShiftNameArabic { get; set; }
        public string ShiftNameEnglish { get; set; }
        /// <summary>
        /// Nullable, so a booking without a zone reads as null rather than 0.
        /// </summary>
        public bool IsCanceled { get; set; }
        public int? ZoneId { get; set; }
        public int StatusId { get; set; }
        public string StatusArabicName { get; set; }
        public string StatusEnglishName { get; set; }
        public string CreationDate { get; set; }
        public bool IsRetake { get; set; }
    }
    /// <summary>
    /// Carries IsPaymentRequired with TransationId and ServiceCode, the same trio returned by
    /// EmsatUpdatePaymentResponse.
    /// </summary>
    public class EmsatExamResponse
    {
        public int ScheduleId { get; set; }
        public bool IsSuccess { get; set; }
        public int Status { get; set; }
        public int StatusId { get; set; }
        public string Message { get; set; }
        public string ExamId { get; set; }
        public bool IsPaymentRequired { get; set; }
        public string TransationId { get; set; }
        public string ServiceCode { get; set; }
        public object Reason { get; set; }
    }

    public class EmsatExamSubmitModel
    {
        /// <summary>
        /// No setter: it returns Settings.SavedLanguage when read, so the language sent is the one
        /// saved at serialization time and an incoming value cannot be stored.
        /// </summary>
        public string Language { get { return Settings.SavedLanguage; } }
        public string EmiratesId { get; set; }
        public string ServiceId { get; set; }
        /// <summary>
        /// ScheduleId is a string here while the responses hold it as int, so callers convert it.
        /// </summary>
        public string ScheduleId { get; set; }
        public string Email { get; set; }
        public string CRMApplicationId { get; set; }
        public int SubjectId { get; set; }
        public string SubjectName { get; set; }
        public int DateId { get; set; }
        public string DateName { get; set; }
        public int Zone { get; set; }
        public string ZoneName { get; set; }
        public int CenterId { get; set; }
        public string CenterName { get; set; }
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public bool AcceptedTermsAndConditions { get; set; }
        public string transactionId { get; set; }
    }
    /// <summary>
    /// IsSuccess, ErrorType and Message are public fields rather than properties; ServiceCode is
    /// object here but string in EmsatExamResponse.
    /// </summary>
    public class EmsatUpdatePaymentResponse
    {
        public string ExamId { get; set; }
        public bool IsPaymentRequired { get; set; }
        public string TransationId { get; set; }
        public object ServiceCode { get; set; }
        public bool IsSuccess;
        public int Status { get; set; }
        public int StatusId { get; set; }
        public int ErrorType;
        public string Message;
        public object Reason { get; set; }
    }
}
