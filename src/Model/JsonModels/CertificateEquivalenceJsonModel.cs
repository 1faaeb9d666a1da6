/*
 * Describes a certificate equivalence request: student identity and contact data, the school and
 * country of study, the certificate's name, level and graduation year, where to submit and where
 * to pick up documents, and attached files. All scalar values are strings, including dateOfBirth
 * and graduateYear, so they need parsing before any date or number use.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class CertificateEquivalenceJsonModel
    {
        public string studentNumber { get; set; }
        public string name { get; set; }
        public string schoolName { get; set; }
        public string zoneId { get; set; }
        public string fatherName { get; set; }
        public string contactNo { get; set; }
        public string nationality { get; set; }
        public string dateOfBirth { get; set; }
        public string gender { get; set; }
        public string certificateSchoolType { get; set; }
        public string certificateSchoolName { get; set; }
        public string countryOfStudy { get; set; }
        public string whomToSubmit { get; set; }
        public string equivalencFor { get; set; }
        public string placeToPickDocumentId { get; set; }
        public string certificateName { get; set; }
        public string certificateLevel { get; set; }
        public string graduateYear { get; set; }
        public string gradeLevelId { get; set; }
        public string comments { get; set; }
        public string serviceId { get; set; }
        /// <summary>
        /// attachments and attachment are two separate lists of the same element type; each may be
        /// set or left null independently of the other.
        /// </summary>
        public List<AttachmentJsonModel> attachments { get; set; }
        public List<AttachmentJsonModel> attachment { get; set; }
    }
}
