/*
 * Carries one reconsideration submission: request and application identifiers, the certificate
 * number, the chosen objection type id, free-text reasons, and documents typed as object.
 */
using System;

namespace JaldeZo.Model.ReconsiderDecisionCertificateEquivalency
{
	public class ReconsiderDecisionCertificateEquivalencySubmitModel
	{
		public String backendRequestId { get; set; }
		public String CrmApplicationId { get; set; }
		public String ApplicationId { get; set; }
		public int CertificateNumber { get; set; }
		public int ObjectionTypeId { get; set; }
		public string ObjectionReasons { get; set; }
		public object Documents { get; set; }
	}


}
