/*
 * Stored address record: contact fields as strings, the emirate as a nested ResidenceEmirate, and
 * created, updated and transaction stamps as strings.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentAddressHomeTrack
    {
        /// <summary>
        /// applicationTerm and applicationNo are typed object, so readers must check or convert the
        /// runtime value before using it.
        /// </summary>
        public Object applicationTerm { get; set; }
        public String id { get; set; }
        public Object applicationNo { get; set; }
        public ResidenceEmirate residenceEmirate { get; set; }
        public String residenceArea { get; set; }
        public String residencePhoneCode { get; set; }
        public String residencePhone { get; set; }
        public String mobileCode { get; set; }
        public String mobileNo { get; set; }
        public String email { get; set; }
        public String createduser { get; set; }
        public String createddate { get; set; }
        public string updateduser { get; set; }
        public String updateddate { get; set; }
        public String transactionId { get; set; }
    }
}
