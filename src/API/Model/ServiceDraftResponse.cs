/*
 * Holds one saved service draft as returned by the API, including its order number, draft JSON,
 * status and payment flag.
 */
using JaldeZo.Enums;
using Newtonsoft.Json;
using System;

namespace JaldeZo.API.Model
{
    public class ServiceDraftResponse
    {
        /// <summary>
        /// The JSON key Id is read into CRM_Id.
        /// </summary>
        [JsonProperty("Id")]
        public string CRM_Id { get; set; }
        public string OrderNumber { get; set; }
        public string DraftJson { get; set; }
        public string Service { get; set; }
        public ServiceStatusEnum Status { get; set; }
        public DateTime? SubmitDate { get; set; }
        public string BackendRequestId { get; set; }
        public bool ApplicationPaid { get; set; }
    }
}
