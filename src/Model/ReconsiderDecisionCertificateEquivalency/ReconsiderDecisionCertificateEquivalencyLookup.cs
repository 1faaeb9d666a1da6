/*
 * Plain data holders for two response shapes that share list, status, status_id and reason fields.
 * One carries objection types as id and name pairs. The other carries certificates, each with a
 * title, study level id, decision text and number.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.ReconsiderDecisionCertificateEquivalency
{
	public class ReconsiderDecisionCertificateEquivalencyLookup
	{
		public List<ObjectionType> list { get; set; }
		public int status { get; set; }
		public int status_id { get; set; }
		/// <summary>
		/// Typed as object, so a value of any type can be assigned here.
		/// </summary>
		public object reason { get; set; }
	}

	public class ObjectionType
	{
		public int id { get; set; }
		public string name { get; set; }
	}

	public class EquivalenceAvailability
	{
		public string certificateTitle { get; set; }
		public string studyLevelId { get; set; }
		public string certificateDecision { get; set; }
		public int certificateNumber { get; set; }
	}
	public class EquivalenceAvailabilityResponse
	{
		public List<EquivalenceAvailability> equivalenceAvailability { get; set; }
		public int status { get; set; }
		public int status_id { get; set; }
		public object reason { get; set; }
	}
}
