/*
 * Holds an attestation request: the request type, educational zone, grade, certificate type,
 * academic year and period as nullable ids. It also carries the school name, source channel,
 * backend and sis references, and a list of Document entries, each with a type, name, description
 * and content.
 */
using JaldeZo.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class AttestationJsonModel
    {
        /// <summary>
        /// Holds 2 whenever a caller leaves it unset.
        /// </summary>
        public int channel { get; set; } = 2;
        public string crmApplicationId { get; set; }
        public int? requestTypeId { get; set; }
        public int? educationalZoneId { get; set; }
        public string schoolName { get; set; }
        public int? gradeId { get; set; }
        public int? certificateTypeId { get; set; }
        public int? academicYearId { get; set; }
        public int? periodOfStudyId { get; set; }
        public List<Document> documents { get; set; }
        public int? sourceChannel { get; set; }
        public string backendRequestId { get; set; }
        public string sisId { get; set; }
    }
    public class Document
    {
        public int fileType { get; set; }
        public string fileDescription { get; set; }
        public string fileName { get; set; }
        public string fileContent { get; set; }
    }
}
