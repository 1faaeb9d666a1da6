/*
 * One special-needs registration held as flat strings: request and workflow ids, student and
 * applicant details, location, disability fields, and update comments, plus a list of
 * AttachmentJsonModel items. Choice fields such as gender, nationality and disabilityCategoryId
 * are single strings, and dateOfBirth is text, so nothing here parses or checks them. attachments
 * stays null when it is never set.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class SpecialNeedRegisterationJsonModel
    {
        public string RequestId { set; get; }
        public string workFlowID  { set; get; }
        public string userID { get; set; }
        public string studentName { get; set; }
        public string email { get; set; }
        public string applicantName { get; set; }
        public string fatherPhoneNumber { get; set; }
        public string nationality { get; set; }
        public string dateOfBirth { get; set; }
        public string gender { get; set; }
        public string placeOfBirth { get; set; }
        public string educationalZoneId { get; set; }
        public string address { get; set; }
        public string emirateId { get; set; }
        public string studentRedirectedFromId { get; set; }
        public string redirectingEntityName { get; set; }
        public string disabilityCategoryId { get; set; }
        public string disabilityDetails { get; set; }
        public List<AttachmentJsonModel> attachments { get; set;}
        public string updateComments { get; set; }
    }
}
