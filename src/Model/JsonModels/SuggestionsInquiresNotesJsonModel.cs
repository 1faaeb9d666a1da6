/*
 * Holds one request record as plain strings: identifiers, type, service, status, free text, and
 * lookup values each paired with English and Arabic names, plus a list of attachments. No property
 * carries logic, validation or defaults, so values pass through exactly as assigned.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
	public class SuggestionsInquiresNotesJsonModel
	{
		/// <summary>
		/// Ids and numbers are kept as strings, so no numeric range or format is enforced here.
		/// </summary>
		public string requestID { get; set; }
		public string requestNo { get; set; }
		public string customerID { get; set; }
		public string requestTypeId { get; set; }
		public string requestTypeNameEnglish { get; set; }
		public string requestTypeNameArabic { get; set; }
		public string serviceId { get; set; }
		public string serviceNameEnglish { get; set; }
		public string serviceNameArabic { get; set; }
		public string statusId { get; set; }
		public string statusEnglish { get; set; }
		public string statusArabic { get; set; }
		/// <summary>
		/// Creation date is a string, not a DateTime, so any parsing or format check falls to the
		/// caller.
		/// </summary>
		public string creationDate { get; set; }
		public string requestTitle { get; set; }
		public string requestDetails { get; set; }
		public string suggestSubject { get; set; }
		public string departmentSubject { get; set; }
		public string requestCloseReasonDetails { get; set; }
		public string inquiryAboutID { get; set; }
		public string inquiryAboutNameEnglish { get; set; }
		public string inquiryAboutNameArabic { get; set; }
		public string concernedPartyID { get; set; }
		public string concernedPartyNameEnglish { get; set; }
		public string concernedPartyNameArabic { get; set; }
		public string caseRegardingID { get; set; }
		public string caseRegardingNameEnglish { get; set; }
		public string caseRegardingNameArabic { get; set; }
		public string zoneID { get; set; }
		public string zoneNameEnglish { get; set; }
		public string zoneNameArabic { get; set; }
		public string departmentID { get; set; }
		public string departmentNameEnglish { get; set; }
		public string departmentNameArabic { get; set; }
		/// <summary>
		/// From here to isSuggestionApplicable the values are plain strings, so this type fixes no
		/// set of accepted values.
		/// </summary>
		public string requestisRelatedtoELLATEC { get; set; }
		public string authenticIdeaPartlyorWhollyNew { get; set; }
		public string ideaAppliedinOtherCountriesButNotinUAE { get; set; }
		public string ideatoImprovedServicesProcess { get; set; }
		public string ellatecPortal { get; set; }
		public string isSuggestionReviewed { get; set; }
		public string isSuggestionApplicable { get; set; }
		/// <summary>
		/// Has no initializer, so it is null until assigned; readers should check before iterating.
		/// </summary>
		public List<AttachmentJsonModel> attachmentsList { get; set; }
	}
}
