/*
 * Stored health record: disability and its category come as nested objects and the description as
 * text. The created, updated and transaction fields are strings.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentHealthHomeTrack
    {
        public String applicationTerm { get; set; }
        public String id { get; set; }
        public String applicationNo { get; set; }
        public Disability disability { get; set; }
        public DisabilityCategory disabilityCategory { get; set; }
        public String disabilityDescription { get; set; }
        public String createduser { get; set; }
        public String createddate { get; set; }
        public String updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }
}
