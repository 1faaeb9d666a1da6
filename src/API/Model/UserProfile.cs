/*
 * Profile shapes for the signed-in person and related records: a student profile, a role, an
 * organization with its nested roles, and the main UserProfile. UserProfile maps the account's
 * JSON fields and adds JSON-ignored helpers for the English name parts, a joined applicant name,
 * and a slot for the user's EMSAT data.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JaldeZo.API.Model
{
    public class StudentProfileModel
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string StudentName { get; set; }
        public string FatherName { get; set; }
        public string Gender { get; set; }
        public string ContactNo { get; set; }
        public string Dob { get; set; }
        public string PlaceOfBirth { get; set; }
        public string Nationality { get; set; }
        public string SchoolName { get; set; }
        public long ZoneId { get; set; }
        public string RegistrationId { get; set; }
        public string SchoolYearBegin { get; set; }
        public string SchoolYearEnd { get; set; }
    }

    /// <summary>
    /// Links an individual to an organization with a role type, a status and flags for default,
    /// corporate and public directory listing.
    /// </summary>
    public class RoleProfile
    {
        public string Id { get; set; }
        public string RoleName { get; set; }
        public string Organization { get; set; }
        public string OrganizationId { get; set; }
        public string Individual { get; set; }
        public int RoleType { get; set; }
        public int Status { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCorporate { get; set; }
        public bool InclusionInThePublicDirectory { get; set; }
        public string IndividualFullName { get; set; }
        public bool AllowRNDCMultipleUserEdit { get; set; }
    }

    public class OrganizationRoleDetailsJson
    {
        public string OrganizationRoleId { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string OrganizationRoleCode { get; set; }
        public string AwardingBodyId { get; set; }
        public string ApplicationId { get; set; }
        public int OrganizationRoleType { get; set; }
        public int StatusCode { get; set; }
        public int StateCode { get; set; }
    }

    public class OrganizationDetailsJson
    {
        public string Id { get; set; }
        public string NameEN { get; set; }
        public string NameAR { get; set; }
        public int OrganizationType { get; set; }
        public string OrganizationTypeOther { get; set; }
        public string MobilePhone { get; set; }
        public string OtherPhone { get; set; }
        public string IndustrySector { get; set; }
        public string IndustrySubsector { get; set; }
        public string Website { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Non-nullable, so an absent value stays DateTime.MinValue, while UserProfile.Birthday is
        /// nullable and stays null.
        /// </summary>
        public DateTime DecreeDate { get; set; }
        public string DecreeNumber { get; set; }
        public string ShortName { get; set; }
        public bool UaeOrganization { get; set; }
        public string LicenseNumber { get; set; }
        public string TradelineNumber { get; set; }
        public string GovermentNumber { get; set; }
        /// <summary>
        /// The organization's roles, nested as OrganizationRoleDetailsJson objects.
        /// </summary>
        public List<OrganizationRoleDetailsJson> OrganizationRoleDetailsJson { get; set; }
        public string UaeAreaId { get; set; }
        public string Emirate { get; set; }
        public string UaeCityId { get; set; }
        public string PostalCode { get; set; }
        public string StreetName { get; set; }
        public string BuildingName { get; set; }
        public string AddressFlatDetails { get; set; }
        public string CountryId { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public int StatusCode { get; set; }
        public string WebPortalId { get; set; }
    }

    public class UserProfile
    {
        public string WebPortalId { get; set; }
        public string Uuid { get; set; }
        public bool UaeResident { get; set; }
        public string FirstNameEN { get; set; }
        public string SecondNameEN { get; set; }
        public string ThirdNameEN { get; set; }
        public string LastNameEN { get; set; }
        /// <summary>
        /// Nullable, so a missing birthday reads as null rather than a fixed minimum date.
        /// </summary>
        public DateTime? Birthday { get; set; }
        public int Gender { get; set; }
        public string Email { get; set; }
        public string TelephoneNumber { get; set; }
        public string UaeArea { get; set; }
        public string Emirate { get; set; }
        public string UaeCity { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string AddressFlatDetails { get; set; }
        public string BuildingName { get; set; }
        public string StreetName { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string EmiratesIdNumber { get; set; }
        public string EmiratesIdExpirationDate { get; set; }
        public string PassportExpiryDate { get; set; }
        public string PassportIssueCountry { get; set; }
        public string NationalityId { get; set; }
        public string PassportNumber { get; set; }
        public string FullName { get; set; }
        public string HomePhoneNumber { get; set; }
        public string OrganizationId { get; set; }
        public string Photo { get; set; }
        public string MobileNumber { get; set; }
        public bool IsEmptyProfile { get; set; }
        public string UserName { get; set; }
        public bool IsResidence { get; set; }
        public string AreaCode { get; set; }
        public string ResidentialStatus { get; set; }
        public string UnifiedNumber { get; set; }
        public string NationalityAr { get; set; }
        /// <summary>
        /// IsEmailVerified and IsMobileVerified are strings while IsEIDVerified is a bool, so the
        /// first two are compared as text.
        /// </summary>
        public string IsEmailVerified { get; set; }
        public bool IsEIDVerified { get; set; }
        public string UAEPassuserType { get; set; }
        public string IsMobileVerified { get; set; }
        public int ItemID { get; set; }
        public string UAEPASSUUID { get; set; }

        public string Channel { get; set; }

        /// <summary>
        /// Read-only aliases that always return the English name fields, whatever language is
        /// saved; JsonIgnore keeps them out of JSON.
        /// </summary>
        [JsonIgnore]
        public string FirstName { get { return FirstNameEN; } }
        [JsonIgnore]
        public string SecondName { get { return SecondNameEN; } }
        [JsonIgnore]
        public string ThirdName { get { return ThirdNameEN; } }
        [JsonIgnore]
        public string LastName { get { return LastNameEN; } }

        /// <summary>
        /// Joins the four parts with single spaces; a null part becomes empty, so "A", null, "C",
        /// "D" gives "A  C D" with a double space.
        /// </summary>
        [JsonIgnore]
        public string ApplicantName { get { return FirstName + " " + SecondName + " " + ThirdName + " " + LastName; } }
        /// <summary>
        /// JsonIgnore means this is never read from or written to JSON, so it must be set in code.
        /// </summary>
        [JsonIgnore]
        public UserEmsatModel UaerEmsateProfile { get; set; }
    }

}
