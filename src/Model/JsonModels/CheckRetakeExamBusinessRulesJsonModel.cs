/*
 * Carries only a status string and a DateTime timestamp, with no further payload.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class CheckRetakeExamBusinessRulesJsonModel
    {
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
