/*
 * Wraps one registration under specialNeedAdmissionDetails with a timeStamp and a status string.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class SpecialNeedRegisterationViewJsonModel
    {
        public SpecialNeedRegisterationJsonModel specialNeedAdmissionDetails { set; get; }
        public DateTime timeStamp { set; get; }
        public string status { set; get; }
    }
}
