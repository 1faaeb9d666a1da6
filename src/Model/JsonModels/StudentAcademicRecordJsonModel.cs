/*
 * One student academic record held as strings: student identity, school year range, school and
 * zone, whomToSubmit, comments, and update comments, plus attachments. schoolYearBegin and
 * schoolYearEnd are separate strings, so nothing here checks that the end follows the start.
 * attachments stays null when it is never set.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class StudentAcademicRecordJsonModel
    {
        public string studentNumber { get; set; }
        public string studentName { get; set; }
        public string fatherName { get; set; }
        public string contactNo { get; set; }
        public string nationality { get; set; }
        public string dateOfBirth { get; set; }
        public string gender { get; set; }
        public string placeOfBirth { get; set; }
        public string schoolYearBegin { get; set; }
        public string schoolYearEnd { get; set; }
        public string schoolName { get; set; }
        public string educationalZoneId { get; set; }
        public string schoolType { get; set; }
        public string whomToSubmit { get; set; }
        public string comments { get; set; }
        public List<AttachmentJsonModel> attachments { get; set; }
        public string updateComments { get; set; }
    }
}
