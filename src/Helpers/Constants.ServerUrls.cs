/*
 * Central table of web service addresses. Base URLs are built once, when the type is initialized,
 * by appending service segments such as "spc-adm/api/v1/" to Settings.ServerAddress. The const and
 * property members hold relative endpoint paths, and many of them carry composite-format
 * placeholders like {0}. Static field initializers in this part of the partial class run in
 * textual order, so each base URL must be declared below any field it reads.
 * Settings.ServerAddress is read only during that initialization, so a later change to it does not
 * reach these fields. Two range-check extension methods live here as well.
 */
using Prism;
using Prism.Ioc;
using JaldeZo;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Prism.Mvvm;
using Prism.Navigation;
using System.Collections.Generic;

namespace JaldeZo.Helpers
{
    public static partial class Constants
    {
        #region Server URLs
        /// <summary>
        /// Appends "v6/" directly to Settings.ServerAddress with no separator of its own, and every
        /// base below that starts from MainServerurl inherits this prefix. With address S,
        /// SpecialNeedAdmissionServerurl becomes S + "v6/spc-adm/api/v1/". If such a field were
        /// moved above this line, it would read null here, and because concatenating null yields
        /// the other operand it would end up as just "spc-adm/api/v1/".
        /// </summary>
        public static string MainServerurl = Settings.ServerAddress + "v6/";

        // new urls
        public static string NewMainServerUrl = Settings.ServerAddress;
        /// <summary>
        /// This value has no trailing slash. Joined with a path that starts with a slash, such as
        /// login, it gives S + "api/Account/login". NewMainServerUrl must stay declared above this
        /// field because of the textual initialization order.
        /// </summary>
        public static string NewAPIsUrl = NewMainServerUrl + "api";

        /// <summary>
        /// Holds the bare server address, the same value as NewMainServerUrl, with no "v6/" prefix.
        /// </summary>
        public static string EmsatLogin = Settings.ServerAddress;

        #endregion

        /// <summary>
        /// 1024 × 1024 = 1,048,576. Because it is const, the number is compiled into every place
        /// that uses it.
        /// </summary>
        public const int MB = 1024 * 1024;

        public const int timeout = 60;

        // unified Services url
        public static string SpecialNeedAdmissionServerurl = MainServerurl + "spc-adm/api/v1/";
        public static string AccountServerurl = MainServerurl + "sso/api/v1/Account/";

        /// <summary>
        /// Each Lookups base repeats a service base and adds "Lookups/". This one equals
        /// SpecialNeedAdmissionServerurl + "Lookups/" but is built from MainServerurl rather than
        /// from that field.
        /// </summary>
        public static string SpecialNeedAdmissionlookups = MainServerurl + "spc-adm/api/v1/Lookups/";
        public static string TWIMCSequenceServerUrl = MainServerurl + "twimc-seq/api/v1/";
        public static string CertificateEquivalencylookups = MainServerurl + "cert-equiv/api/v1/Lookups/";

        public static string CertificateEquivalencyServerUrl = MainServerurl + "cert-equiv/api/v1/";

        public static string ApplocationOfLicenseUrl = MainServerurl + "lice-inst/api/v1/";

        public static string WhomtoConcernLookupUrl = MainServerurl + "cwce-inst/api/v1/Lookups/";

        public static string WhomtoConcernUrl = MainServerurl + "cwce-inst/api/v1/";
        public static string SpecialNeedAdmissionView = MainServerurl + "spc-adm/api/v1/SpecialNeedAdmission/";

        /// <summary>
        /// Resolves to the UserProfile resource under the cert-equiv service.
        /// </summary>
        public static string ZoneProfileLookupUrl = MainServerurl + "cert-equiv/api/v1/UserProfile/";


        /// <summary>
        /// Unlike the bases above, these seven are complete URLs, one per service, each ending in a
        /// numberOfUsers resource rather than being a prefix to extend.
        /// </summary>
        public static string inquiry = MainServerurl + "edu-inst-inq/api/v1/Inquiries/numberOfUsers";
        public static string attestation = MainServerurl + "grad-att/api/v1/Attestations/numberOfUsers";
        public static string SpecialNeed = MainServerurl + "spc-adm/api/v1/SpecialNeedAdmission/numberOfUsers";
        public static string CertificateEquivalency = MainServerurl + "cert-equiv/api/v1/CertificateEquivalency/numberOfUsers";
        public static string TWIMCSequence = MainServerurl + "twimc-seq/api/v1/TWIMCSequence/numberOfUsers";
        public static string CertificateWhomConcernhighereducation = MainServerurl + "cwce-inst/api/v1/CertificateWhomConcern/numberOfUsers";
        public static string LicensureHigherEducationInstitute = MainServerurl + "lice-inst/api/v1/Licensure/numberOfUsers";

        public static string RenewApplocationOfLicenseUrl = MainServerurl + "ren-lice-he/api/v1/";

        /// <summary>
        /// ObjectiontypesLookupUrl and certequivLookupUrl hold the same string, the Lookups base of
        /// the "cert-equiv-he" service, which is a separate segment from "cert-equiv" above.
        /// </summary>
        public static string ObjectiontypesLookupUrl = MainServerurl + "cert-equiv-he/api/v1/Lookups/";
        public static string certequivLookupUrl = MainServerurl + "cert-equiv-he/api/v1/Lookups/";

        public static string EMSATLookupUrl = MainServerurl + "emsat/api/v1/Lookups/";
        public static string EMSATUrl = MainServerurl + "emsat/api/v1/";

        public static string ScholarshipsLookupsUrl = MainServerurl + "scho-ship/api/v1/Lookups/";
        public static string ScholarshipsUrl = MainServerurl + "scho-ship/api/v1/";

        /// <summary>
        /// This is the cert-equiv-he service base, the parent of the two identical Lookups strings
        /// above.
        /// </summary>
        public static string HigherEducationUrl = MainServerurl + "cert-equiv-he/api/v1/";

        public static string HomeTrackLookupUrl = MainServerurl + "reg-hs/api/v1/Lookups/";
        public static string HomeTrackUrl = MainServerurl + "reg-hs/api/v1/";
        public static string khadamatikUrl = MainServerurl + "khadamati/api/v1/";
        public static string GeneralUrl = MainServerurl + "general/api/v1/";
        public static string DashboardUrl = MainServerurl + "dashboard/api/v1/";
        public static string UserProfile = MainServerurl + "profile/api/v1/";
       
        public static string AttestationsHEUrl = MainServerurl + "grad-att/api/v1/";
        /// <summary>
        /// Here "api/CCC/" follows "v6/" directly, with no service segment or version, unlike the
        /// other bases.
        /// </summary>
        public static string IssueEmsatCertificateNonCurrentGrade12Url = MainServerurl + "api/CCC/";
        /// <summary>
        /// Built from Settings.ServerAddress rather than MainServerurl, so it carries no "v6/"
        /// prefix. The path after "pwa/live/" is fixed text.
        /// </summary>
        public static string ChatbotUrl = Settings.ServerAddress + "pwa/live/x1604573115738";
        #region AttestationGENonELLATEC
        public static string AttestationGEUrl = MainServerurl + "twimc/api/v1/";
        #endregion

        #region Services
        public static string CCCServicesUrl = MainServerurl + "ccc-sug-inq/api/v1/";
        #endregion



        /// <summary>
        /// These expression-bodied properties return the same literal on every read. Unlike const
        /// members, they cannot appear in constant expressions, attribute arguments or switch case
        /// labels.
        /// </summary>
        public static string EquivalencyGE => "/EquivalencyGE/";
        public static string EquivalencyHE => "/EquivalencyHE/";
        public static string ConfigurationUrl => "/Configuration";
        #region Api links
        /// <summary>
        /// Relative endpoint paths, most of which begin with a slash. As const strings, their text
        /// is compiled into each assembly that uses them, so changing one requires those assemblies
        /// to be rebuilt.
        /// </summary>
        public const string login = "/Account/login";
        public const string Token = "/Token";
        public const string profile = "/Users/profile";
        #region CCCServices
        public const string CheckCCCProfile = "/CCC/checkCompleteProfile";
        public const string UpdateCCCProfile = "/CCC/updateProfile";
        public const string AddSuggestion = "/CCC/AddSuggestion";
        public const string AddNote = "/CCC/AddNote";
        public const string AddInquiry = "/CCC/AddInquiry";
        public const string GetCCCLookups = "/CCC/lookups";
        #endregion
        #region Drafts
        /// <summary>
        /// SaveDraft, UpdateDraft and, further down, MyApplications are all the string
        /// "/Application", so the path alone does not tell them apart.
        /// </summary>
        public const string SaveDraft = "/Application";
        public const string UpdateDraft = "/Application";
        /// <summary>
        /// string.Format(GetDraft, 42) yields "/Application/42". Calling string.Format with no
        /// argument for {0} throws FormatException.
        /// </summary>
        public const string GetDraft = "/Application/{0}";

        #endregion
        #region Services
        /// <summary>
        /// The placeholder sits mid-path: string.Format(GetServiceDetails, 7) gives
        /// "/Services/7/Details".
        /// </summary>
        public const string GetServiceDetails = "/Services/{0}/Details";
        public const string GetServices = "/Services";
        #endregion
        #region EquivalencyGE
        /// <summary>
        /// {0} follows the lang segment and {1} the emiratesId segment. The path repeats the
        /// "/EquivalencyGE/" text of the EquivalencyGE property rather than building on it.
        /// </summary>
        public const string EquivalencyGEUAESchool = "/EquivalencyGE/lookup/UAESchool/lang/{0}/emiratesId/{1}";
        #endregion
        #region Documents
        public const string UploadDecument = "/Documents";
        /// <summary>
        /// DeleteDecument puts its id directly under /Documents. GetDecuments and
        /// GetDecumentContent place {0} after an extra Application or annotations segment.
        /// </summary>
        public const string DeleteDecument = "/Documents/{0}";
        public const string GetDecuments = "/Documents/Application/{0}";
        public const string GetDecumentContent = "/Documents/annotations/{0}";
        #endregion

        #region AttestationGE
        public const string AttestationLookups = "/AttestationGENonELLATEC/lookups";
        /// <summary>
        /// Ends in a slash, so appended text forms a further path segment. The lookups path above
        /// has no trailing slash.
        /// </summary>
        public const string AttestationGE = "/AttestationGENonELLATEC/";
        #endregion

        #region EMSAT
        public const string EMSATPesPrinting = "/EMSATPesPrinting/";
        #endregion

        #region EquivalencyAndAttestation
        /// <summary>
        /// Lookups and submit share the InquireProgramUAE prefix. The countries lookup sits under
        /// MappedLookup, a prefix shared with GetMappedEmirat further down.
        /// </summary>
        public const string EquivalencyAndAttestationLookups = "/InquireProgramUAE/lookups";

        public const string MappedLookupGetCountries = "/MappedLookup/GetCountries";
        public const string EquivalencyAndAttestationSubmit = "/InquireProgramUAE/submit";
        #endregion

        #region Applications
        public const string MyApplications = "/Application";
        #endregion

        #region Scholarship
        /// <summary>
        /// All scholarship paths share the /ScholarShipStudent prefix and take no placeholders.
        /// </summary>
        public const string GetScholarshipLookups = "/ScholarShipStudent/lookups";
        public const string CheckBusinessRules = "/ScholarShipStudent/CheckBusinessRules";
        public const string GetScholarshipDocumentLookup = "/ScholarShipStudent/lookup/DocumentTypes";
        public const string GetScholarshipUniversities = "/ScholarShipStudent/lookup/Universities";
        public const string SubmitScholarship = "/ScholarShipStudent/submit";
        public const string ReSubmitScholarshipDocuments = "/ScholarShipStudent/reSubmitDocuments";
        #endregion

        #region UAEPass
        /// <summary>
        /// These three hold bare segment names with no leading slash, unlike the paths around them,
        /// so any separator must come from whatever they are joined to.
        /// </summary>
        public const string UAE_Pass_API = "UAEPass";
        #endregion

        #region General
        public const string MobileGeneral = "MobileGeneral";
        #endregion

        #region UserFavoritePage
        public const string FavoriteAPI = "UserFavoritePage";
        #endregion

        #region NonCurrentGrade12
        /// <summary>
        /// {0} follows the transation segment and {1} the CRMApplicationId segment. For example,
        /// string.Format(EMSATUpdatePaymentStatus, "T1", "A1") gives
        /// "/EMSAT/UpdatePaymentStatus/transation/T1/CRMApplicationId/A1".
        /// </summary>
        public const string EMSATUpdatePaymentStatus = "/EMSAT/UpdatePaymentStatus/transation/{0}/CRMApplicationId/{1}";

        #region studentinquiry
        /// <summary>
        /// These four are static fields rather than const despite sitting among const paths. They
        /// are therefore read at run time and cannot be used in constant expressions.
        /// </summary>
        public static string EquivalencyHEVerifyIssueCertificate = "/EquivalencyHE/VerfyIssueCertificate";
        public static string VerifyingCertificateAuthenticity = "/VerifyingCertificateAuthenticity/Verify";
        public static string InquireProgramNonUAE = "/InquireProgramNonUAE/";
        #endregion

        #region Registration program

        public static string CreateStudentURL = "/WebsiteProfile/create-student-profile/";
        #endregion
        #endregion

        #region Attestation HE
        /// <summary>
        /// The number of path arguments grows with each step: one for lookups, two for study
        /// levels, three for majors and four for concentrates. Each string needs exactly that many
        /// string.Format arguments.
        /// </summary>
        public const string AttestationHELookups = "/AttestationHE/lookups/{0}";
        public const string GetStudyLevels = "/AttestationHE/lookup/studylevels/{0}/{1}";
        public const string GetMajors = "/AttestationHE/lookup/majors/{0}/{1}/{2}";
        public const string GetConcentrates = "/AttestationHE/lookup/concentrates/{0}/{1}/{2}/{3}";
        public const string SubmitAttestationHE = "/AttestationHE/submit";
        public const string UpdateAttestationHE = "/AttestationHE/update";
        public const string GetAttestationDetails = "/AttestationHE/requestDetails/{0}";
        #endregion

        #region Register In Public HEI
        /// <summary>
        /// Every registration path lives under /NapoCurrentStudentRegistration and has no
        /// placeholders, so none of them needs string.Format.
        /// </summary>
        public const string EnrollPublicHEILookups = "/NapoCurrentStudentRegistration/lookups";
        public const string EnrollPublicHEILookupsForArea = "/NapoCurrentStudentRegistration/lookup/area";
        public const string GetLookupsSchoolType = "/NapoCurrentStudentRegistration/lookup/schoolType";
        public const string GetLookupsSchoolZone = "/NapoCurrentStudentRegistration/lookup/schoolZone";
        public const string GetLookupsSchoolLookups = "/NapoCurrentStudentRegistration/lookup/school";
        public const string GetLookupsStudyCertificate = "/NapoCurrentStudentRegistration/lookup/studyCertificate";
        /// <summary>
        /// Resolves to the studyProgram lookup.
        /// </summary>
        public const string GetLookupsStudyType = "/NapoCurrentStudentRegistration/lookup/studyProgram";
        public const string GetDisabilitySubCategory = "/NapoCurrentStudentRegistration/lookup/disabilitySubCategory";
        public const string PaymentDetails = "/PaymentDetails";
        public const string PaymentStatusCheck = "/PaymentStatusCheck/Mobile";

        /// <summary>
        /// Extends the PaymentDetails path with a PaymentHistory segment.
        /// </summary>
        public const string PaymentHistory = "/PaymentDetails/PaymentHistory";

        #region Preferences

        public const string GetMappedEmirat = "/MappedLookup/GetEmirates";
        /// <summary>
        /// Resolves to the institute lookup.
        /// </summary>
        public const string GetPreference = "/NapoCurrentStudentRegistration/lookup/institute";

        #region United Arab Emirates University
        public const string GetUAEUFacultie = "/NapoCurrentStudentRegistration/lookup/UAEUFaculty";
        public const string GetUAEUMajor = "/NapoCurrentStudentRegistration/lookup/UAEUMajor";
        public const string GetHousing = "/NapoCurrentStudentRegistration/lookup/Housing";
        #endregion

        #region Higher Colleges of Technology
        public const string GetHCTCollege = "/NapoCurrentStudentRegistration/lookup/HCTCollege";
        public const string GetHCTStream = "/NapoCurrentStudentRegistration/lookup/HCTStream";
        public const string GetHCTProgram = "/NapoCurrentStudentRegistration/lookup/HCTProgram";
        #endregion

        #region Zayed University
        public const string GetZUCampuse = "/NapoCurrentStudentRegistration/lookup/ZUCampus";
        public const string GetZUFacultie = "/NapoCurrentStudentRegistration/lookup/ZUFaculty";
        public const string GetZUProgram = "/NapoCurrentStudentRegistration/lookup/ZUProgram";
        #endregion

        #region Study Abroad
        public const string GetAbroadMajor = "/NapoCurrentStudentRegistration/lookup/AbroadMajor";
        public const string GetAbroadProgram = "/NapoCurrentStudentRegistration/lookup/AbroadProgram";
        public const string GetAbroadCountries = "/NapoCurrentStudentRegistration/lookup/abroadCountry";
        #endregion

        #region Abu Dhabi Polytechnic
        public const string GetADPOLYCampuses = "/NapoCurrentStudentRegistration/lookup/ADPOLYCampus";
        public const string GetADPOLYPrograms = "/NapoCurrentStudentRegistration/lookup/ADPOLYProgram";
        #endregion

        #region Abu Dhabi Vocational Education And Training Institutee
        public const string GetADVETICampuses = "/NapoCurrentStudentRegistration/lookup/ADVETICampus";
        public const string GetADVETIProgram = "/NapoCurrentStudentRegistration/lookup/ADVETIProgram";
        #endregion

        #region Fatima College of Health Sciences
        public const string GetFCHSCampuse = "/NapoCurrentStudentRegistration/lookup/FCHSCampus";
        public const string GetFCHSProgram = "/NapoCurrentStudentRegistration/lookup/FCHSProgram";
        #endregion

        #region Khalifa University
        public const string GetKUCampus = "/NapoCurrentStudentRegistration/lookup/KUCampus";
        public const string GetKUProgram = "/NapoCurrentStudentRegistration/lookup/KUProgram";
        /// <summary>
        /// The transportation lookup has no institution prefix, unlike the KU campus and program
        /// paths beside it.
        /// </summary>
        public const string GetTransportation = "/NapoCurrentStudentRegistration/lookup/Transportation";
        #endregion

        #region Mohammad bin Zayed University for Humanities
        public const string GetMBZCampus = "/NapoCurrentStudentRegistration/lookup/MBZCampus";
        public const string GetMBZProgram = "/NapoCurrentStudentRegistration/lookup/MBZProgram";
        #endregion

        #region Sorbonne University - Abu Dhabi
        public const string GetSUCampus = "/NapoCurrentStudentRegistration/lookup/SUCampus";
        public const string GetSUProgram = "/NapoCurrentStudentRegistration/lookup/SUProgram";
        #endregion

        #region Rochester Institute of Technology - Dubai
        public const string GetRITCampus = "/NapoCurrentStudentRegistration/lookup/RITCampus";
        public const string GetRITProgram = "/NapoCurrentStudentRegistration/lookup/RITProgram";
        #endregion

        #region American University in the Emirates - Ras Al Khaimah
        public const string GetAURAKCampuses = "/NapoCurrentStudentRegistration/lookup/AURAKCampus";
        public const string GetAURAKMajor = "/NapoCurrentStudentRegistration/lookup/AURAKMajor";
        public const string GetAURAKProgram = "/NapoCurrentStudentRegistration/lookup/AURAKProgram";
        #endregion
        #endregion
        /// <summary>
        /// No leading slash, unlike the lookup paths in this region.
        /// </summary>
        public const string SubmitRegistration = "NapoCurrentStudentRegistration/submit";
        #endregion

        #region Emsat

        /// <summary>
        /// EMSAT lookups share the argument order emiratesId {0}, lang {1}, email {2}. Later
        /// placeholders add the choices made so far.
        /// </summary>
        public const string GetEmsatExamLookups = "/EMSAT/lookup/GetSubjectsLookup/emiratesId/{0}/lang/{1}/email/{2}";
        public const string GetEmsatExamDatesLookups = "/EMSAT/lookup/GetDatesLookup/emiratesId/{0}/lang/{1}/email/{2}/subjectId/{3}";
        public const string GetEmsatZonesLookup = "/EMSAT/lookup/GetZonesLookup/emiratesId/{0}/lang/{1}/email/{2}";
        /// <summary>
        /// Takes six arguments in path order: emiratesId, lang, email, subjectId, dateId, zoneId.
        /// Passing only five makes string.Format throw FormatException, because {5} has no value.
        /// </summary>
        public const string GetEmsatCenters = "/EMSAT/lookup/GetCentersLookup/emiratesId/{0}/lang/{1}/email/{2}/subjectId/{3}/dateId/{4}/zoneId/{5}";
        /// <summary>
        /// Uses the same first five arguments as GetEmsatCenters, but the sixth is centerId rather
        /// than zoneId.
        /// </summary>
        public const string GetEmsatShiftsLookups = "/EMSAT/lookup/GetShiftsLookup/emiratesId/{0}/lang/{1}/email/{2}/subjectId/{3}/dateId/{4}/centerId/{5}";
        public const string GetSubjectsForRetakeExam = "/EMSAT/lookup/GetSubjectsForRetakeLookup/emiratesId/{0}/lang/{1}/email/{2}";
        public const string GetDatesForRetakeExam = "/EMSAT/lookup/GetDatesForRetakeLookup/emiratesId/{0}/lang/{1}/email/{2}/subjectId/{3}";

        public const string CheckEmsatForBusinessRule = "/EMSAT/CheckEMSATBusinessRules/emiratesId/{0}/lang/{1}/email/{2}";
        /// <summary>
        /// The two submit paths end in a slash, while EditEMSATExam and CancelEMSATExam do not.
        /// </summary>
        public const string EmsatSubmitNewExam = "/EMSAT/SubmitEMSATExam/";
        public const string EmsatRetakeExamSubmit = "/EMSAT/SubmitEMSATRetakeExam/";
        public const string EditEMSATExam = "/EMSAT/EditEMSATExam";
        public const string CancelEMSATExam = "/EMSAT/CancelEMSATExam";
        public const string GetEMSATExamsList = "/EMSAT/GetEMSATExamsList/emiratesId/{0}/lang/{1}/email/{2}";

        /// <summary>
        /// Takes a single argument. GetAgencyInstitutesLookup instead takes emirateId, lang, grad
        /// and genderId as {0} to {3}.
        /// </summary>
        public const string GetCategoryLookup= "/EMSAT/lookup/GetCategoryLookup/{0}";
        public const string GetAgencyInstitutesLookup= "/EMSAT/lookup/GetAgencyInstitutesLookup/emirateId/{0}/lang/{1}/grad/{2}/genderId/{3}";
        public const string GetCurriculumsLookup= "/EMSAT/lookup/GetCurriculums/{0}";
        public const string GetTracksLookup= "/EMSAT/lookup/GetTrackLookup/{0}";
        public const string CreateEmsatApplication= "/EMSAT/CreateEmsatApplication";
        #endregion

        #endregion

        #region extentions
        /// <summary>
        /// The check is exclusive by default. 5.Between(1, 5) is false because 5 &lt; 5 fails,
        /// while 5.Between(1, 5, true) is true. When lower is not below upper, the exclusive form
        /// returns false for every num.
        /// </summary>
        public static bool Between(this int num, int lower, int upper, bool inclusive = false)
        {
            if(!inclusive)
            { 
            return lower < num && num < upper;
            }
            else
            {
                return lower <= num && num <= upper;
            }
        }
        /// <summary>
        /// Inclusive at both ends, so 3.IsBetween(3, 7) is true. Comparer&lt;T&gt;.Default compares
        /// strings in a culture-sensitive way and treats null as less than any non-null value. For
        /// a type with no IComparable implementation, Compare throws ArgumentException.
        /// </summary>
        public static bool IsBetween<T>(this T item, T start, T end)
        {
            return Comparer<T>.Default.Compare(item, start) >= 0
                && Comparer<T>.Default.Compare(item, end) <= 0;
        }
        #endregion

        /// <summary>
        /// Another expression-bodied relative path, this one lowercase and ending in a slash.
        /// </summary>
        public static string Reconsiderequivalency => "/reconsiderequivalency/";
    }
}
