/*
 * API reply wrapping a list of services with a timestamp and status.
 */
using JaldeZo.Model.Dtos;
using System;
using System.Collections.Generic;

namespace JaldeZo.API.Model
{
    public class ServicesApiResponse
    {
        /// <summary>
        /// Lowercase names match the JSON keys as written.
        /// </summary>
        public List<ServiceDto> items { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
