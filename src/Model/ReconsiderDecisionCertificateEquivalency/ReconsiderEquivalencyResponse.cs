/*
 * Holds rows describing equivalency applications, plus a response that wraps a list of them with
 * status fields. The certificate date is stored as a string. Two JSON-ignored getters parse it
 * again on every read: one returns a dd/MM/yyyy display string and the other a nullable DateTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace JaldeZo.Model.ReconsiderDecisionCertificateEquivalency
{
	public class ReconsiderEquivalency
	{
		/// <summary>
		/// Json.NET ignores this property, so it is never written to or read from the JSON.
		/// </summary>
		[JsonIgnore]
		public int Index { get; set; }
		public int ApplicationId { get; set; }
		public int CertificateNumber { get; set; }
		public string ArabicName { get; set; }
		public string Title { get; set; }
		public int ServiceId { get; set; }
		public string ServiceName { get; set; }
		public int StatusId { get; set; }
		public string StatusDescription { get; set; }
		public string CertificateDate { get; set; }
		public string LastUpdateDate { get; set; }
        [JsonIgnore]
        public string CertificateDateUI 
		{
            get
            {
                // Null, empty or whitespace text yields an empty string. Other text is parsed with
                // the invariant culture and reformatted day first. Text that is not a date makes
                // Convert.ToDateTime throw a FormatException.
                if (!string.IsNullOrWhiteSpace(CertificateDate))
                    return Convert.ToDateTime(CertificateDate, CultureInfo.InvariantCulture.DateTimeFormat).ToString("dd/MM/yyyy");
                return string.Empty;
            }
        }
        [JsonIgnore]
        public Nullable<DateTime> CertificateDateTime
        {
            get
            {
                // Same parse as CertificateDateUI, but blank text gives null instead of an empty
                // string.
                if (!string.IsNullOrWhiteSpace(CertificateDate))
                    return Convert.ToDateTime(CertificateDate, CultureInfo.InvariantCulture.DateTimeFormat);
                return null;
            }
        }

    }

    public class ReconsiderEquivalencyResponse
	{
		public List<ReconsiderEquivalency> reconsiderEquivalency { get; set; }
		public int Status { get; set; }
		public int Status_id { get; set; }
		public object Reason { get; set; }
	}
}
