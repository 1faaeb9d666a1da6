/*
 * Rating response; the JsonProperty attributes map the camelCase JSON keys onto these PascalCase
 * properties.
 */
using Newtonsoft.Json;
using System;

namespace JaldeZo.API.Model.API_models
{
    public class ServiceRatingApiModel
    {
        [JsonProperty("serviceCardRating")]
        public ServiceCardRating ServiceCardRating { get; set; }

        [JsonProperty("timeStamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
