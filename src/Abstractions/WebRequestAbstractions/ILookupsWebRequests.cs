/*
 * Declares the asynchronous reads of lookup lists and of the user profile, one Task-returning
 * method per list, with no arguments shared between calls. Lists come back in one of two wrappers:
 * LookupsRootObjectJsonModel for the general, certequiv, attestation and CCC groups, and
 * LookupsApplicationJsonModel for the schedule-exam, Application, institution and HomeTrack
 * groups, so a caller must read the wrapper that matches the group. A few methods are filtered by
 * ids from earlier selections, which fixes the order in which dependent lists can be loaded.
 * Profile reads return their own result types rather than a lookup wrapper.
 */
using System.Threading.Tasks;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Abstractions.WebRequestAbstractions {
    public interface ILookupsWebRequests {
        /// <summary>
        /// Parameterless, so the list returned is not narrowed by any earlier selection.
        /// </summary>
        Task<LookupsRootObjectJsonModel> GetEducationalZone();
        Task<LookupsRootObjectJsonModel> GetProfileZone();
        Task<LookupsRootObjectJsonModel> Getemirates();
        Task<LookupsRootObjectJsonModel> GetStudentredirectedfrom();
        Task<LookupsRootObjectJsonModel> GetDisabilityCategory();
        Task<LookupsRootObjectJsonModel> Getgender();
        Task<LookupsRootObjectJsonModel> GetPickUpPlaceWork();
        Task<LookupsRootObjectJsonModel> GetPickUpPlaceStudy();
        Task<LookupsRootObjectJsonModel> GetstudyCountries();
        Task<LookupsRootObjectJsonModel> GetNationalities();
        Task<LookupsRootObjectJsonModel> GetWhomTocConcerNationality();
        Task<LookupsRootObjectJsonModel> GetWhomTocConcerEductionalInstetution();
        /// <summary>
        /// Needs both an institution id and a study level id as plain ints; the types do not stop
        /// an id from another lookup group being passed.
        /// </summary>
        Task<LookupsRootObjectJsonModel> GetWhomTocConcerMajor(int eductionalinstId, int studyLevelId);
        /// <summary>
        /// Takes the same two ids as GetWhomTocConcerMajor plus a major id, so it can only be
        /// called once a major is known.
        /// </summary>
        Task<LookupsRootObjectJsonModel> GetWhomTocConcerSubMajor(int eductionalinstId, int studyLevelId, int majorid);
        Task<LookupsRootObjectJsonModel> GetWhomTocConcerMobileCode();
        Task<LookupsRootObjectJsonModel> GetWhomTocConcerstudytype();
        /// <summary>
        /// Takes only an institute id, so it is the second step of a chain that goes on to
        /// GetWhomTocConcerMajor and then GetWhomTocConcerSubMajor, each adding one more id.
        /// </summary>
        Task<LookupsRootObjectJsonModel> GetWhomTocConcernstudylevel(int instituteId);
        Task<LookupsRootObjectJsonModel> GetWhomTocConcernPrograms();
        /// <summary>
        /// Returns UserProfileDetailsJsonModel, not a lookup wrapper. GetUserProfile and
        /// GetPESUserProfile return other result types, so one profile read cannot stand in for
        /// another.
        /// </summary>
        Task<UserProfileDetailsJsonModel> GetServiceUserProfile();


        /// <summary>
        /// The certequiv group repeats lists found in other groups, such as gender, nationalities
        /// and emirates, as separate calls, so each group reads its own copy.
        /// </summary>
        Task<LookupsRootObjectJsonModel> Getcertequivgender();
        Task<LookupsRootObjectJsonModel> GetcertequivEmployers();
        Task<LookupsRootObjectJsonModel> Getcertequivstudytypes();
        Task<LookupsRootObjectJsonModel> Getcertequivstudylevels();
        Task<LookupsRootObjectJsonModel> Getcertequivnationalities();
        Task<LookupsRootObjectJsonModel> Getcertequivemirates();
        Task<LookupsRootObjectJsonModel> Getcertequivcountries();
        Task<LookupsRootObjectJsonModel> GetcertequivStudyArea();

        /// <summary>
        /// From here the return type switches to LookupsApplicationJsonModel, and ids are passed as
        /// strings rather than ints.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetScheduleExamSubjects();
        /// <summary>
        /// Dates depend on the subject id, so subjects must be loaded and one chosen first.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetScheduleExamDates(string subjectId);
        Task<LookupsApplicationJsonModel> GetScheduleExamZones();
        /// <summary>
        /// Centers are narrowed by subject, zone and date together, so all three must be chosen
        /// before this call.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetScheduleExamCenters(string subjectId, string zoneId, string dateId);
        /// <summary>
        /// Shifts take subject, date and center but no zone id. The full chain runs subjects, then
        /// dates and zones, then centers, then shifts.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetScheduleExamShifts(string subjectId, string dateId, string centerId);
        /// <summary>
        /// Parameterless reads for the Application group, each returning one complete list in the
        /// LookupsApplicationJsonModel wrapper.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetApplicationGender();
        Task<LookupsApplicationJsonModel> GetApplicationpassportPlaceOfIssue();
        Task<LookupsApplicationJsonModel> GetApplicationmaritalstatus();
        Task<LookupsApplicationJsonModel> GetApplicationIsSpouseOnScholarship();
        Task<LookupsApplicationJsonModel> GetApplicationemirates();
        Task<LookupsApplicationJsonModel> GetApplicationmobilecodes();
        Task<LookupsApplicationJsonModel> GetApplicationphonecodes();
        Task<LookupsApplicationJsonModel> GetApplicationdisability();
        Task<LookupsApplicationJsonModel> GetApplicationdisabilitycategory();
        Task<LookupsApplicationJsonModel> GetApplicationlatestcertificate();
        Task<LookupsApplicationJsonModel> GetApplicationislatestcertificateequalized();
        Task<LookupsApplicationJsonModel> GetApplicationisrequiredlanguagecertificate();
        Task<LookupsApplicationJsonModel> GetApplicationlanguagetype();
        Task<LookupsApplicationJsonModel> GetApplicationstudyLevel();
        Task<LookupsApplicationJsonModel> GetApplicationcountries();
        Task<LookupsApplicationJsonModel> GetApplicationmajorgroups();
        Task<LookupsApplicationJsonModel> GetApplicationstudymode();
        Task<LookupsApplicationJsonModel> GetApplicationisfirstcurrentlystudying();
        Task<LookupsApplicationJsonModel> GetApplicationissecondpreference();
        Task<LookupsApplicationJsonModel> GetApplicationisemployee();
        Task<LookupsApplicationJsonModel> GetApplicationemployertype();
        Task<LookupsApplicationJsonModel> GetApplicationisemployeeonstudyLeave();
        Task<LookupsApplicationJsonModel> GetApplicationisEmployeeOnLeaveWithSalary();
        Task<LookupsApplicationJsonModel> GetApplicationGetdocumenttypesLookup();
        Task<LookupsApplicationJsonModel> GetApplicationinstitutionsLookup();

        /// <summary>
        /// GetEducationinstitutions and GetSelectedEducationinstitutions have the same signature,
        /// so which list each returns is settled by the implementation and not by any argument.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetEducationinstitutions();
        Task<LookupsApplicationJsonModel> GetSelectedEducationinstitutions();


        /// <summary>
        /// Returns the LookupsRootObjectJsonModel wrapper even though it sits between groups that
        /// use LookupsApplicationJsonModel.
        /// </summary>
        Task<LookupsRootObjectJsonModel> GetObjectiontypes();

        /// <summary>
        /// HomeTrack lists again duplicate lists from other groups, such as gender and emirates,
        /// and use the LookupsApplicationJsonModel wrapper.
        /// </summary>
        Task<LookupsApplicationJsonModel> GetHomeTrackcountries();
        Task<LookupsApplicationJsonModel> GetHomeTrackdisability();
        Task<LookupsApplicationJsonModel> GetHomeTrackdisabilitycategory();
        Task<LookupsApplicationJsonModel> GetHomeTrackdocumenttypes();
        Task<LookupsApplicationJsonModel> GetHomeTrackemirates();
        Task<LookupsApplicationJsonModel> GetHomeTrackgender();
        Task<LookupsApplicationJsonModel> GetHomeTrackgrades();
        Task<LookupsApplicationJsonModel> GetHomeTrackmobilecodes();
        Task<LookupsApplicationJsonModel> GetHomeTrackphonecodes();
        Task<LookupsApplicationJsonModel> GetHomeTrackisEmployee();
    /// <summary>
    /// Returns profileApiResult, a different type from both GetServiceUserProfile and
    /// GetPESUserProfile.
    /// </summary>
    Task<profileApiResult> GetUserProfile();
    Task<LookupsRootObjectJsonModel> GetAttestationHENationalities();
    Task<LookupsRootObjectJsonModel> GetAttestationHECountries();
    Task<LookupsRootObjectJsonModel> GetAttestationHEMobileCode();
    Task<LookupsRootObjectJsonModel> GetAttestationHEEmirates();
    Task<LookupsRootObjectJsonModel> GetAttestationHEInstitutes();
    /// <summary>
    /// Study levels are filtered by an int institute id, and GetAttestationHEMajor adds a study
    /// level id. This is the same cascade as the WhomTocConcer group.
    /// </summary>
    Task<LookupsRootObjectJsonModel> GetAttestationHEStudyLevel(int instituteId);
    Task<LookupsRootObjectJsonModel> GetAttestationHEMajor(int instituteId,int studyLevelId);
    Task<LookupsRootObjectJsonModel> GetAttestationHEConcentrations();
    Task<LookupsRootObjectJsonModel> GetDocumentTypes();
    Task<PESProfileApiResult> GetPESUserProfile();

    /// <summary>
    /// The GE attestation lists are all parameterless and return LookupsRootObjectJsonModel.
    /// </summary>
    Task<LookupsRootObjectJsonModel> GetAttestationGENationalities();
    Task<LookupsRootObjectJsonModel> GetAttestationGEGenders();
    Task<LookupsRootObjectJsonModel> GetAttestationGEEducationalZone();
    Task<LookupsRootObjectJsonModel> GetAttestationGERequestType();
    Task<LookupsRootObjectJsonModel> GetAttestationGECertificateType();
    Task<LookupsRootObjectJsonModel> GetAttestationGESchoolYear();
    Task<LookupsRootObjectJsonModel> GetAttestationGEFileType();
    Task<LookupsRootObjectJsonModel> GetAttestationGEGrade();
    Task<LookupsRootObjectJsonModel> GetAttestationGEStream();
    Task<LookupsRootObjectJsonModel> GetAttestationGECirriculumType();
    Task<LookupsRootObjectJsonModel> GetAttestationGEAcademicYear();
    Task<LookupsRootObjectJsonModel> GetAttestationGE();
    Task<LookupsRootObjectJsonModel> GetAttestationGEPeriodOfStudy();
    Task<LookupsRootObjectJsonModel> GetAttestationGEEducationType();
    Task<LookupsRootObjectJsonModel> GetAttestationGEEmirate();
    Task<LookupsRootObjectJsonModel> GetAttestationGEAttachmentType();
    /// <summary>
    /// CCC lookups are all parameterless and come in the LookupsRootObjectJsonModel wrapper.
    /// </summary>
    Task<LookupsRootObjectJsonModel> GetCCCGenderLookup();
        Task<LookupsRootObjectJsonModel> GetCCCNationalityLookup();
        Task<LookupsRootObjectJsonModel> GetCCCEmirateLookup();
        Task<LookupsRootObjectJsonModel> GetCCCAgeRangeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCPreferedLanguageLookup();
        Task<LookupsRootObjectJsonModel> GetCCCCustomerTypeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCPublicTypeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCRelationshipLookup();
        Task<LookupsRootObjectJsonModel> GetCCCStudyTypeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCSectorTypeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCDisabilityTypeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCInquiryTypeLookup();
        Task<LookupsRootObjectJsonModel> GetCCCCaseRegardingLookup();
        Task<LookupsRootObjectJsonModel> GetCCCServicesListLookup();
        Task<LookupsRootObjectJsonModel> GetCCCServiceChannelLookup();
        Task<LookupsRootObjectJsonModel> GetCCCBeneficaryCategoryLookup();
    Task<LookupsRootObjectJsonModel> GetCCCApplicationScopeLookup();
    Task<LookupsRootObjectJsonModel> GetCCCRegionLookup();
    /// <summary>
    /// Returns its own model type rather than a lookup wrapper, so its result is read differently
    /// from every other method here.
    /// </summary>
    Task<JaldeZo.Model.JsonModels.IssueEmsatCertificateNonCurrentGrade12LookUpsModel> GetRequestOfIssuingAnEMSATCertifcateForNonCurrentGrade12Student();
}
}
