/*
 * Submission reply: an application id, two int status codes, a time stamp, and ErrorMessage and
 * reason text.
 */
using JaldeZo.Model;
using System;

namespace JaldeZo.Model.JsonModels
{
    public class ReceiveJsonModel
    {
        public string applicationId { get; set; }
        public DateTime timeStamp { get; set; }
        public int status { get; set; }
        public int status_id { get; set; }
        public string ErrorMessage { get; set; }
        public string reason { get; set; }
    }
}
