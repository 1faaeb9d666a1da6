/*
 * Wraps a university list of LookupsUiModel entries with status fields. Reason is a string here
 * rather than object.
 */
using System.Collections.Generic;
using JaldeZo.Model.UiModels;

namespace JaldeZo.Model.Scholarship
{
	public class UniversitiesResponse
	{
		public List<LookupsUiModel> List { get; set; }
		public int Status { get; set; }
		public int Status_id { get; set; }
		public string Reason { get; set; }
		

	}
}
