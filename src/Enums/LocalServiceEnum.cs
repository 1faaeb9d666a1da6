using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;


namespace JaldeZo.Enums
{
    /// <summary>
    /// Where names overlap, these ids match ServicesEnum and MobileSettingEnum.ServiceSetting. The
    /// exception is ApplicationForScholarships: 8515 here and 6852 there, with 6852 kept here as
    /// _Old.
    /// </summary>
    enum LocalServiceEnum
    {
        General = 0,
        Attestation = 6589,
        Educationinquiry = 6905,
        Certificateequivalency = 7568,
        EquivalenceClassTransfer = 6605,
        AttestationGE = 6588,
        TWIMCSeq = 7507,
        Specialneedadmission = 6583, // Special Needs Registration - الالتحاق بمدارس التربية الخاصة
        LicensureForHigher = 7475, // License for Higher Education Institution -  ترخيص مؤسسة للتعليم العالي
        WhomItMayConcern = 7582, // to whom it may concern :  لمن يهمه الأمر
        ReconsiderationDecision = 7577, // إعادة النظر في القرار
        RegistrationStudentsHomeTrack = 7508,
        ApplicationForScholarships = 8515, // Application for Scholarships	التقديم للمنح الدراسية
        ApplicationForScholarships_Old = 6852,
        LicenseHigherInstitutionsRenew = 7476, //	تجديد ترحيص مؤسسة التعليم العالي (خاصة /اتحادية)
        CCCInquiry = 7472,
        CCCComplain = 7474,
        PermitHigherEducationinstitution = 99004,
        EquivalencyApplicationFollowUp = 88000,
        CertificateEquivalencyHigherEducation = 5035,
        EMSATScheduleExam = 7516,
        RetakeEMSATScheduleExam = 7547,
        ViewEMSATCertificate = 99003,
        AttestationTeachingStaffHE = 7570,
        AttestationContinousStudentHE = 77000,
        IssueEmsatCertificateNonCurrentGrade12 = 7688,
        CCCSuggestion = 7473,
        EquivalencyInsudeUAEUnder12Grade = 7581,
        /// <summary>
        /// Shares 0 with General, the enum's default, so the two compare equal and can't be told
        /// apart after a cast.
        /// </summary>
        EquivalencyOustSideUAEUnder12Grade = 0,
        EquivalencyInsideGrade12 = 8531,
        EquivalencyOutSideGrade12 = 8530,
        EnrollStudentsPublicHEInstitutions = 5017, // تسجيل الطلبة في مؤسسات التعليم العالي العامة
        EquivalencyAndAttestation = 7572,
        ReconsiderationCertificateDecision = 8534, // اعادة النظر في قرار شهادة
        EquivalencyTransfereInsideUAE = 8533,
        EquivalencyTransfereOutsideUAE = 8532,
        EquivalencyAttestationCheck = 88001,
        VerifyingCertificateAuthenticity = 7579,
        ConfirmingAuthenticityOfEquivalency = 8508,

    }




}
