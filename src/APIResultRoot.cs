/*
 * Response envelopes that deserialized API replies map onto, each holding a payload, a timestamp
 * and a status string.
 */
using JaldeZo.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JaldeZo
{
    public class APIResultRoot<T>
    {
        public List<T> list { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
    /// <summary>
    /// Same shape as APIResultRoot, except that the payload list is bound to a member named items
    /// rather than list.
    /// </summary>
    public class APIProfileResultRoot<T>
    {
        public List<T> items { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
    public class TermsConditionsResult
    {
        [JsonProperty("termsConditions")]
        public TermsConditions TermsConditions { get; set; }

        [JsonProperty("timeStamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

}
