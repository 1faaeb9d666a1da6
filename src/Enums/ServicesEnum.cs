using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.Enums
{
    /// <summary>
    /// Ids match LocalServiceEnum where names overlap, except ApplicationForScholarships (6852
    /// here, 8515 there). Ratificationcertificate has the id LocalServiceEnum calls AttestationGE.
    /// </summary>
    internal enum ServicesEnum
    {
        #region "STD"
        Attestation = 6589,
        Educationinquiry = 6905,
        Certificateequivalency = 7568,
        EquivalenceClassTransfer = 6605,
        Ratificationcertificate = 6588,
        TWIMCSeq = 7507,
        Specialneedadmission = 6583, // Special Needs Registration - الالتحاق بمدارس التربية الخاصة
        LicensureForHigher = 7475, // License for Higher Education Institution -  ترخيص مؤسسة للتعليم العالي
        WhomItMayConcern = 7582, // to whom it may concern :  لمن يهمه الأمر
        Reconsideration = 7577, // إعادة النظر في القرار
        RegistrationStudentsHomeTrack = 7508,
        ApplicationForScholarships = 6852, // Application for Scholarships	التقديم للمنح الدراسية
        LicenseHigherInstitutionsRenew = 7476, //	تجديد ترحيص مؤسسة التعليم العالي (خاصة /اتحادية)

        CCCInquiry = 7472,
        CCCCompaint = 7474,

        EquivalencyAttestationCheck=88001,
        #endregion
        PermitHigherEducationinstitution = 99004,
        EquivalencyApplicationFollowUp = 88000,


        CertificateEquivalencyHigherEducation = 5035,

        EMSATScheduleExam = 7516,
        RetakeEMSATScheduleExam = 7547,


        ViewEMSATCertificate = 99003,

        EquivalencyAndAttestation = 7572,
        /// <summary>
        /// These repeat 7516 and 7547, so they equal the schedule members, and ToString on those
        /// numbers may return either name.
        /// </summary>
        EMSATNewExam = 7516,
        EMSATRetakeExam = 7547,
        ReconsiderationCertificateDecision = 8534, // اعادة النظر في قرار شهادة

    }


}
