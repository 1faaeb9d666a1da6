/*
 * Stored employment record: employer contact strings, plus isEmployee as a nested IsEmployee
 * object rather than the plain string used in HomeTrackStudentEmployee.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentEmployeeHomeTrack
    {
        public String applicationTerm { get; set; }
        public String id { get; set; }
        public String applicationNo { get; set; }
        public IsEmployee isEmployee { get; set; }
        public String employer { get; set; }
        public String employerPhone { get; set; }
        public String employerEmail { get; set; }
        /// <summary>
        /// The created, updated and transaction fields are all strings, so their dates arrive as
        /// unparsed text.
        /// </summary>
        public String createduser { get; set; }
        public String createddate { get; set; }
        public String updateduser { get; set; }
        public string updateddate { get; set; }
        public string transactionId { get; set; }
    }
}
