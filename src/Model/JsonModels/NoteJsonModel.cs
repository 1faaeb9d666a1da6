/*
 * Carries a note's ids (request type, case regarding, zone, department and subject) as strings,
 * plus the Details text and a list of attachments.
 */
using System.Collections.Generic;


namespace JaldeZo.Model.JsonModels
{
    public class NoteJsonModel
    {
        public string RequestTypeId { get; set; }
        public string CaseRegardingID { get; set; }
        public string ZoneID { get; set; }
        public string DepartmentID { get; set; }
        public string SubjectId { get; set; }
        public string Details { get; set; }
        public List<AttachmentJsonModel> Attachments { get; set; }
    }
}
