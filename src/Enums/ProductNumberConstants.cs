/*
 * Product number strings for the app's services, and two lookup arrays over them. The arrays are
 * static fields built from the const strings below, so they are filled on first use of the class
 * whatever the declaration order.
 */
namespace JaldeZo.Enums
{
    public class ProductNumberConstants
    {

        /// <summary>
        /// Holds 29 of the 30 constants; EquivalencyHE is the one left out, and it appears only in
        /// EquivalencyProductNumbers.
        /// </summary>
        public static string[] ProductNumbers = new string[]
        {
            AttestationGE, AttestationHE, CCC_Complain, CCC_Inquiry, CCC_Suggestion,
            CAARenewingPrivateSchool, CAAPrivatePublicEducationInstitution, CAAInitialProgram,
            EquivalencyCertificateVerification,
            EquivalencyGEInsideCountry, EquivalencyGEOutsideCountry,
            EquivalencyGETransportationFromOutsideCountry,
            EquivalencyGETransportationFromWithInCountry, StudentRegistrationForHE,
            InquireProgram, AccredHigher, Scholarships, PrevStudentRegistrationForHE,
            EmsatRegistartion, EmsatRetake, EmsatCertificate, 
            CAAAcademicProgramSubstantiveChange,
            CAAHEInstitutionLicense, CAAHEInstitutionLicenseRenew,
            CAAHEProgramAccredationRenewl, 
            CertificateVerification, LicesingSchoolAd, LicesingSchoolPayingFine, ReconsiderHigher
        };

        /// <summary>
        /// Holds EquivalencyHE plus the four GE equivalency numbers, so a membership test here and
        /// one against ProductNumbers disagree for EquivalencyHE.
        /// </summary>
        public static string[] EquivalencyProductNumbers = new string[]
        {
            EquivalencyHE, EquivalencyGEInsideCountry,
            EquivalencyGEOutsideCountry,
            EquivalencyGETransportationFromOutsideCountry,
            EquivalencyGETransportationFromWithInCountry
        };

        /// <summary>
        /// Each value has four dotted segments. Some pairs share the first three and differ only in
        /// the last, e.g. EmsatRegistartion ends ".000" and EmsatRetake ".001", so comparisons must
        /// use the full string.
        /// </summary>
        public const string AttestationGE = "109.12.003.000";
        public const string CCC_Complain = "109.07.010.000";
        public const string CCC_Inquiry = "109.07.008.000";
        public const string CCC_Suggestion = "109.07.009.000";
        public const string AttestationHE = "109.12.004.000";
        public const string EquivalencyGEInsideCountry = "109.12.022.000";
        public const string EquivalencyGEOutsideCountry = "109.12.021.000";
        public const string EquivalencyGETransportationFromOutsideCountry = "109.12.023.000";
        public const string EquivalencyGETransportationFromWithInCountry = "109.12.024.000";
        public const string EmsatCertificate = "109.12.017.000";
        public const string StudentRegistrationForHE = "109.10.001.000";
        public const string InquireProgram = "109.12.007.000";
        public const string AccredHigher = "109.12.011.000";
        public const string EquivalencyHE = "109.12.026.000";
        public const string Scholarships = "109.10.039.000";
        public const string PrevStudentRegistrationForHE = "109.10.011.000";
        public const string EmsatRegistartion = "109.10.020.000";
        public const string EmsatRetake = "109.10.020.001";
        public const string CAAInitialProgram = "109.22.001.000";
        public const string CAAHEProgramAccredationRenewl = "109.22.001.002";
        public const string CAAHEInstitutionLicense = "109.22.002.000";
        public const string CAAHEInstitutionLicenseRenew = "109.22.002.003";
        public const string CAAAcademicProgramSubstantiveChange = "109.22.001.003";
        public const string CAAPrivatePublicEducationInstitution = "109.21.003.000";
        public const string CAARenewingPrivateSchool = "109.21.003.003";
        public const string CertificateVerification = "109.12.016.000";
        public const string EquivalencyCertificateVerification = "109.12.018.000";
        public const string ReconsiderHigher = "109.12.025.000";
        public const string LicesingSchoolPayingFine = "109.21.003.008";
        public const string LicesingSchoolAd = "109.21.003.007";
        
        

    }
}
