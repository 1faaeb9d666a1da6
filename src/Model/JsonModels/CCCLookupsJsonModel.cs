/*
 * Gathers seventeen lookup lists of LookupsJsonModel into one object. Any list that is never
 * assigned stays null, so callers should check a list before iterating it.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class CCCLookupsJsonModel
    {
        public List<LookupsJsonModel> RelatedTo { get; set; }
        public List<LookupsJsonModel> Services { get; set; }
        public List<LookupsJsonModel> ServiceChannels { get; set; }
        public List<LookupsJsonModel> BeneficaryCategories { get; set; }
        public List<LookupsJsonModel> ApplicationScopes { get; set; }
        public List<LookupsJsonModel> Regions { get; set; }
        public List<LookupsJsonModel> Nationalities { get; set; }
        public List<LookupsJsonModel> Emirates { get; set; }
        public List<LookupsJsonModel> AgeRanges { get; set; }
        public List<LookupsJsonModel> Genders { get; set; }
        public List<LookupsJsonModel> PreferedLanguages { get; set; }
        /// <summary>
        /// Several of these lists share their names with ID fields on CCCProfileJsonModel, for
        /// example CustomerTypes and CustomerTypeID.
        /// </summary>
        public List<LookupsJsonModel> CustomerTypes { get; set; }
        public List<LookupsJsonModel> PublicTypes { get; set; }
        public List<LookupsJsonModel> Relationships { get; set; }
        public List<LookupsJsonModel> StudyTypes { get; set; }
        public List<LookupsJsonModel> SectorTypes { get; set; }
        public List<LookupsJsonModel> DisabilityTypes { get; set; }
    }
}
