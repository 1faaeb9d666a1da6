/*
 * Describes the payload for submitting a current student's application and the error body returned
 * when a submission is rejected. NapoCurrentStudentSubmitModel is the root. It carries
 * crmApplicationId, sourceChannel, one request object per section (SSO, general, address, health,
 * school, preference) and a list of documents. Every section except the SSO one carries its own
 * registrationId. BadRequestJsonResponse and ValidationError describe a failed request as a
 * status, code, message and a list of named errors.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class NapoCurrentStudentSubmitModel
    {
        public string crmApplicationId { get; set; }
        /// <summary>
        /// sourceChannel is a non-nullable int, so it reads 0 when never set.
        /// </summary>
        public int sourceChannel { get; set; }
        public NapoStudentGeneralSSORequest napoStudentGeneralSSORequest { get; set; }
        public NapoStudentGeneralRequest napoStudentGeneralRequest { get; set; }
        public NapoStudentAddressRequest napoStudentAddressRequest { get; set; }
        public NapoStudentHealthRequest napoStudentHealthRequest { get; set; }
        public NapoStudentSchoolRequest napoStudentSchoolRequest { get; set; }
        public NapoStudentPreferenceRequest napoStudentPreferenceRequest { get; set; }
        public List<NapoStudentDocument> documents { get; set; }
    }
    /// <summary>
    /// Carries identity fields as strings. Unlike the other section requests, it has no
    /// registrationId.
    /// </summary>
    public class NapoStudentGeneralSSORequest
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string ResidentialStatus { get; set; }
        public string EmirateId { get; set; }
        public string AlManhalStudentId { get; set; }
    }

    /// <summary>
    /// Value-typed members cannot be null. An unset familyBookNo reads 0, and an unset
    /// passportDateOfExpiry reads default(DateTime), 1 January of year 1, which looks the same as a
    /// real value.
    /// </summary>
    public class NapoStudentGeneralRequest
    {
        public int registrationId { get; set; }
        public int citizenshipId { get; set; }
        public string nameArabic { get; set; }
        public string nameEnglish { get; set; }
        public DateTime dateOfBirth { get; set; }
        public int maritalStatusId { get; set; }
        public string nationalityId { get; set; }
        public string emirateId { get; set; }
        /// <summary>
        /// familyBookNo, unifiedNo and the other numeric ids are ints. Each must fit within
        /// 2,147,483,647, and leading zeros are not kept, so a number written as 0042 is held as
        /// 42.
        /// </summary>
        public int familyBookNo { get; set; }
        public int familyId { get; set; }
        public int townId { get; set; }
        public string passportNo { get; set; }
        public int passportTypeId { get; set; }
        public int unifiedNo { get; set; }
        public int alEdhbara { get; set; }
        public string passportPlaceOfIssue { get; set; }
        public DateTime passportDateOfIssue { get; set; }
        public DateTime passportDateOfExpiry { get; set; }
        public string placeOfBirth { get; set; }
        public string motherNameArabic { get; set; }
        public string motherNameEnglish { get; set; }
        public string motherNationalityId { get; set; }
        public string motherEmirateId { get; set; }
        public int motherFamilyBookNo { get; set; }
        public string motherPassportNo { get; set; }
        public DateTime motherPassportDateOfExpiry { get; set; }
        public int genderId { get; set; }
        public DateTime emirateIdExpiryDate { get; set; }
    }
    public class NapoStudentAddressRequest
    {
        public int registrationId { get; set; }
        public string mobileCode { get; set; }
        /// <summary>
        /// mobileNo, mobileNo2, residencePhone and legalGuardianPhoneNo are ints. Each must lie
        /// within int's range and loses any leading zeros, while the matching code fields stay
        /// strings.
        /// </summary>
        public int mobileNo { get; set; }
        public string mobileCode2 { get; set; }
        public int mobileNo2 { get; set; }
        public string email { get; set; }
        public string residenceEmirateId { get; set; }
        public string residenceAreaId { get; set; }
        public string residencePhoneCode { get; set; }
        public int residencePhone { get; set; }
        public string legalGuardianName { get; set; }
        public int legalGuardianRelationId { get; set; }
        public int legalGuardianEducationId { get; set; }
        public int legalGuardianJobId { get; set; }
        public string legalGuardianPhoneCode { get; set; }
        public int legalGuardianPhoneNo { get; set; }
        public string legalGuardianEmail { get; set; }
    }

    /// <summary>
    /// disabilityCategoryId and disabilitySubcategoryId are int? and may be null. isDisableId is a
    /// plain int that reads 0 when unset.
    /// </summary>
    public class NapoStudentHealthRequest
    {
        public int registrationId { get; set; }
        public int isDisableId { get; set; }
        public int? disabilityCategoryId { get; set; }
        public int? disabilitySubcategoryId { get; set; }
        public string disabilityDescription { get; set; }
    }
    /// <summary>
    /// Id types are mixed: schoolTypeId and schoolZoneId are strings, while studyTypeId and
    /// schoolId are ints that default to 0.
    /// </summary>
    public class NapoStudentSchoolRequest
    {
        public int registrationId { get; set; }
        public int studyLevel { get; set; }
        public string schoolTypeId { get; set; }
        public string schoolZoneId { get; set; }
        public string studyCertificate { get; set; }
        public int studyTypeId { get; set; }
        public string studentId { get; set; }
        public int schoolId { get; set; }
    }
    /// <summary>
    /// Every member is either a string or an int?, registrationId included, so any field left unset
    /// stays null rather than 0.
    /// </summary>
    public class NapoStudentPreferenceRequest
    {
        public int? registrationId { get; set; }
        public int? preference1Id { get; set; }
        public int? preference2Id { get; set; }
        public int? preference3Id { get; set; }


        //UAEU
        public string uaeuFaculty1Id { get; set; }
        /// <summary>
        /// Each faculty choice pairs a string faculty id with an int? program id, numbered 1 to 3.
        /// </summary>
        public int? uaeuFacultyProgram1Id { get; set; }
        public string uaeuFaculty2Id { get; set; }
        public int? uaeuFacultyProgram2Id { get; set; }
        public string uaeuFaculty3Id { get; set; }
        public int? uaeuFacultyProgram3Id { get; set; }
        public int? uaeuHousingId { get; set; }


        //HCT
        public string hctCollegeId { get; set; }
        /// <summary>
        /// The stream choices follow the same pattern as the faculty choices above: a string stream
        /// id with an int? program id, numbered 1 to 3.
        /// </summary>
        public string hctStream1Id { get; set; }
        public int? hctStreamPrograme1Id { get; set; }
        public string hctStream2Id { get; set; }
        public int? hctStreamPrograme2Id { get; set; }
        public string hctStream3Id { get; set; }
        public int? hctStreamPrograme3Id { get; set; }


        //ZU
        public string zuCampusId { get; set; }
        /// <summary>
        /// The ZU ids mix types: faculty ids are int?, while campus and program ids are strings.
        /// </summary>
        public int? zuFacultyId { get; set; }
        public string zuProgrameId { get; set; }
        public int? zuFaculty2Id { get; set; }
        public string zuPrograme2Id { get; set; }

        //Scholarship Programme
        public string scholarshipMajor1Id { get; set; }
        public string scholarshipSubMajor1Id { get; set; }
        public string scholarshipCountry1Id { get; set; }


        //AD Polytechnic
        public string adpolyCampusId { get; set; }
        public string adpolyProgrameId { get; set; }

        //ADVETI
        public string advetiCampusId { get; set; }
        public string advetiProgrameId { get; set; }

        //FCHS 
        public string fchsCampusId { get; set; }
        public string fchsProgrameId { get; set; }


        //kU
        public string kuCampusId { get; set; }
        /// <summary>
        /// Every institution group from here down uses string ids only, so an unset choice is null.
        /// </summary>
        public string kuFacultyId { get; set; }
        public string kuHousingId { get; set; }
        public string kuTransportationId { get; set; }


        //MBZ
        public string mbzCampusId { get; set; }
        public string mbzFacultyId { get; set; }


        //SU
        public string suCampusId { get; set; }
        public string suProgrameId { get; set; }
        public string suProgrameSecondId { get; set; }
        public string suHousingId { get; set; }


        //RIT
        public string ritCampusId { get; set; }
        public string ritProgramId { get; set; }
        public string ritHousingId { get; set; }
        public string ritTransportationId { get; set; }


        //AURAK
        public string aurakCampusId { get; set; }
        public string aurakMajorId { get; set; }
        public string auarkProgramId { get; set; }
        public string aurakHousingId { get; set; }
        public string aurakTransportationId { get; set; }
    }
    
    /// <summary>
    /// One attached file: fileType is an int code, and fileContent holds the file as a string.
    /// </summary>
    public class NapoStudentDocument
    {
        public int fileType { get; set; }
        public string fileName { get; set; }
        public string fileDescription { get; set; }
        public string fileContent { get; set; }
    }
    /// <summary>
    /// Error body for a rejected request. validationErrors lists entries that each pair a name with
    /// a description.
    /// </summary>
    public class BadRequestJsonResponse
    {
        public int status { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public string instance { get; set; }
        public List<ValidationError> validationErrors { get; set; }
    }

    /// <summary>
    /// One validation entry: the name it refers to and a description text.
    /// </summary>
    public class ValidationError
    {
        public string name { get; set; }
        public string description { get; set; }
    }
}
