/*
 * A user's stored EMSAT application inside a message envelope carrying a correlation id, a message
 * id, a timestamp and a success flag. Instead of the raw ids sent when creating an application, it
 * refers to Gender, MaritalStatus, Nationality, Curriculum and Track objects, each an Id with
 * Arabic and English labels.
 */
using System;

namespace JaldeZo.API.Model
{
    public class UserEmsatModel
    {
        public EmsatApplication EmsatApplication { get; set; }
        public string CorrelationId { get; set; }
        public Guid MessageId { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool Success { get; set; }
    }

    public class EmsatApplication
    {
        public int EmsatApplicationId { get; set; }
        public string NameEnglish { get; set; }
        public string NameArabic { get; set; }
        /// <summary>
        /// Unlike the creation request, dates here are DateTime, so incoming text must parse as a
        /// date; a missing one stays DateTime.MinValue.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string EmiratesId { get; set; }
        public DateTime EmiratesIdIssueDate { get; set; }
        public DateTime EmiratesIdExpiryDate { get; set; }
        public string PassportNo { get; set; }
        public DateTime PassportNoIssueDate { get; set; }
        public DateTime PassportNoExpiryDate { get; set; }
        public string Photo { get; set; }
        public Gender Gender { get; set; }
        public MaritalStatus MaritalStatus { get; set; }
        public Nationality Nationality { get; set; }
        public int Status { get; set; }
        public int Grade { get; set; }
        public int Year { get; set; }
        public Curriculum Curriculum { get; set; }
        public Track Track { get; set; }
        public bool IsSpecialNeed { get; set; }
        public bool IsExemptedfromPayment { get; set; }
        /// <summary>
        /// Typed object, so its JSON shape is open.
        /// </summary>
        public object ExemptedfromPaymentReasons { get; set; }
        public int Emirate { get; set; }
    }

    /// <summary>
    /// Besides the Id and label pair, Curriculum adds an Enabled flag.
    /// </summary>
    public class Curriculum
    {
        public string CurriculumArabic { get; set; }
        public string CurriculumEnglish { get; set; }
        public bool Enabled { get; set; }
        public int Id { get; set; }
    }

    public class Gender
    {
        public string GenderCode { get; set; }
        public string GenderArabic { get; set; }
        public string GenderEnglish { get; set; }
        public int Id { get; set; }
    }

    public class MaritalStatus
    {
        public string MaritalStatusCode { get; set; }
        public string MaritalStatusArabic { get; set; }
        public string MaritalStatusEnglish { get; set; }
        public int Id { get; set; }
    }

    public class Nationality
    {
        public string CountryCode { get; set; }
        public string CountryArabic { get; set; }
        public string CountryEnglish { get; set; }
        public int Id { get; set; }
    }

    public class Track
    {
        public string TrackArabic { get; set; }
        public string TrackEnglish { get; set; }
        public int Id { get; set; }
    }


}
