/*
 * Nests ServiceSetting inside a static class, so it is written MobileSettingEnum.ServiceSetting.
 */
namespace JaldeZo.Enums
{
    public static class MobileSettingEnum
    {
        // The service card ids the legacy active-services list opens pages by.
        public enum ServiceSetting
        {
            SpecialNeedRegistartion = 6583,
            AttestationDegree = 6588,
            AttestationSchoolCertificates = 6589,
            EquivalenceCertificates = 7568,
            ApplicationforScholarships = 6852,
            CCCInquryComplaintServices = 7472,
            CCCComplainSuggestionServices = 7474,
            ReconsiderationDecision = 7577,
            RegistrationStudentTrack1 = 7508,
            scheduleExamECA = 5035,
            /// <summary>
            /// Shares 7516 with SecondaryServiceEnum.EmsatNewTertiaryExam, so both refer to the
            /// same card.
            /// </summary>
            scheduleExamEMSAT = 7516,
            StudentAcadmicRecord = 7507,
        }
    }
}
