using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.Enums
{
    /// <summary>
    /// Some members share a value (7516, 7547), so they compare equal, and ToString on those
    /// numbers may return either name.
    /// </summary>
    enum DashbordServiceEnum
    {
        Attestation = 1,
        Certificateequivalency = 3,
        EquivalenceClassTransfer = -1,
        Ratificationcertificate = 5,
        TWIMCSeq = 27,
        Specialneedadmission = 65, // Special Needs Registration - الالتحاق بمدارس التربية الخاصة
        LicensureForHigher = 7, // License for Higher Education Institution -  ترخيص مؤسسة للتعليم العالي
        WhomItMayConcern = 6, // to whom it may concern :  لمن يهمه الأمر
        EMSATScheduleExam = 7516,
        RegistrationStudentsHomeTrack = 100,
        CertificateEquivalencyHigherEducation = 2,
        ApplicationForScholarships = 101,
        ReconsiderationDecision = 25,
        RetakeEMSATScheduleExam = 7547,
        CCCInquiry = 102,
        CCCComplain = 103,

        EMSATNewExam = 7516, // same as schedule ID
        EMSATRetakeExam = 7547 // same as schedule Retake
    }



}
