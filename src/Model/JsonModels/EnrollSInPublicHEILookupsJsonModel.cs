/*
 * Groups lookup lists for an enrollment form, each a List of LookupsJsonModel: personal lists such
 * as citizenships, genders and phone codes, per-institution campus lists often paired with
 * program, major or faculty lists, and housing and transportation options. Each list is a separate
 * reference that stays null unless assigned, so code reading one should not assume it was
 * populated.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class EnrollSInPublicHEILookupsJsonModel
    {
        public List<LookupsJsonModel> Citizenships { get; set; }
        public List<LookupsJsonModel> Genders { get; set; }
        public List<LookupsJsonModel> MaritalStatuses { get; set; }
        public List<LookupsJsonModel> PassportTypes { get; set; }
        public List<LookupsJsonModel> Countries { get; set; }
        /// <summary>
        /// PhoneCodes, MobilePhoneCodes and LandlinePhoneCodes are three separate lists; a code
        /// present in one need not appear in the others.
        /// </summary>
        public List<LookupsJsonModel> PhoneCodes { get; set; }
        public List<LookupsJsonModel> MobilePhoneCodes { get; set; }
        public List<LookupsJsonModel> LandlinePhoneCodes { get; set; }
        public List<LookupsJsonModel> Emirates { get; set; }
        public List<LookupsJsonModel> Relationships { get; set; }
        public List<LookupsJsonModel> EducationLevels { get; set; }
        public List<LookupsJsonModel> JobCategories { get; set; }
        public List<LookupsJsonModel> YesNos { get; set; }
        public List<LookupsJsonModel> DisabilityCategories { get; set; }
        public List<LookupsJsonModel> SchoolTypes { get; set; }
        public List<LookupsJsonModel> AbroadCountries { get; set; }
        /// <summary>
        /// Adpoly, Adveti and Fchs have only campus lists, while the institutions after them pair
        /// campuses with programs, majors or faculties.
        /// </summary>
        public List<LookupsJsonModel> AdpolyCampuses { get; set; }
        public List<LookupsJsonModel> AdvetiCampuses { get; set; }
        public List<LookupsJsonModel> FchsCampuses { get; set; }
        public List<LookupsJsonModel> KuCampuses { get; set; }
        public List<LookupsJsonModel> KuPrograms { get; set; }
        public List<LookupsJsonModel> MbzCampuses { get; set; }
        public List<LookupsJsonModel> MbzPrograms { get; set; }
        public List<LookupsJsonModel> SuCampuses { get; set; }
        public List<LookupsJsonModel> SuPrograms { get; set; }
        public List<LookupsJsonModel> RitCampuses { get; set; }
        public List<LookupsJsonModel> RitPrograms { get; set; }
        public List<LookupsJsonModel> AurakCampuses { get; set; }
        public List<LookupsJsonModel> AurakMajors { get; set; }
        public List<LookupsJsonModel> AudCampuses { get; set; }
        public List<LookupsJsonModel> AudFaculties { get; set; }
        public List<LookupsJsonModel> BudCampuses { get; set; }
        public List<LookupsJsonModel> BudFaculties { get; set; }
        public List<LookupsJsonModel> Housings { get; set; }
        public List<LookupsJsonModel> Transportations { get; set; }
    }
}
