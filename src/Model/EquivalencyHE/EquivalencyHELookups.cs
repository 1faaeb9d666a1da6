/*
 * Groups the lookup lists of the higher-education equivalency form, each a list of
 * LookupsJsonModel. It also holds a reply with an institute category id and a reply with a list of
 * institute detail items.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Model.EquivalencyHE
{
    public class EquivalencyHELookups
    {
        public List<LookupsJsonModel> countries { get; set; }
        public List<LookupsJsonModel> studyAreaCodes { get; set; }
        public List<LookupsJsonModel> mobileCodes { get; set; }
        public List<LookupsJsonModel> objectionTypes { get; set; }
        public List<LookupsJsonModel> emirates { get; set; }
        public List<LookupsJsonModel> studyLevels { get; set; }
        public List<LookupsJsonModel> studyTypes { get; set; }
        public List<LookupsJsonModel> residencyStatus { get; set; }
        public List<LookupsJsonModel> organizations { get; set; }
    }

    public class InstituteCategoryResponse
    {
        /// <summary>
        /// An int, so it reads 0 when the value is missing.
        /// </summary>
        public int categoryId { get; set; }
    }

    public class EquivalencyHEInstituteLookup
    {
        public List<InstitueDetailsLookupItem> institueDetailsLookupItems { get; set; }
    }
}
