namespace JaldeZo.Enums
{
    // EMSATCheckBusinessRuleResponse.ErrorType values that send the user to the EMSAT registration form.
    public enum EMSATCheckBusinessRuleErrorTypeEnum
    {
        UAEPASSNotCompleted = 10,
        EmsatRegistrationNotCompleted = 11
    }

    // Service card ids of the EMSAT services opened from another service.
    public enum SecondaryServiceEnum
    {
        /// <summary>
        /// These are the same ids as LocalServiceEnum.EMSATScheduleExam and
        /// RetakeEMSATScheduleExam; keep them equal.
        /// </summary>
        EmsatNewTertiaryExam = 7516,
        EmsatRetakeExam = 7547
    }

    // The retake flow's draft status (a draft saved from the app) and its step count on the payment and success pages.
    public enum ServiceChannelEnum
    {
        /// <summary>
        /// Starts at 1, so default(ServiceChannelEnum) is neither App nor EmsatRetake.
        /// </summary>
        App = 1,
        EmsatRetake = 2
    }
}
