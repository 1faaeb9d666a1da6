/*
 * Profile check result holding a customer id, two completion flags, a timestamp, a numeric status
 * beside a string status_id, a reason, and a list of errors. Each error's messages come as en and
 * ar text.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class CCCCheckProfileResponseModel
    {
        public string customerID { get; set; }
        public bool isCompleted { get; set; }
        public bool isCompletedProfile { get; set; }
        public DateTime timeStamp { get; set; }

        public int status { get; set; }
        public string status_id { get; set; }
        public string reason { get; set; }
        public List<Error> errors { get; set; }
    }

    public class Error
    {
        /// <summary>
        /// Nullable, so an error may carry no code at all.
        /// </summary>
        public int? code { get; set; }
        public string name { get; set; }
        public ErrorMessages errorMessages { get; set; }
    }
    public class ErrorMessages
    {
        public string en { get; set; }
        public string ar { get; set; }
    }
}
