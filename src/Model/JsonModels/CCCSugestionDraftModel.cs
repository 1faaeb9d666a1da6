/*
 * Holds a suggestion draft: title and details, a beneficiary category and an application scope
 * each with an Other text, a region, and a flag with a related service id.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCSugestionDraftModel
    {
        public string Title { get; set; }
        public string Details { get; set; }
        public string BeneficaryCategory { get; set; }
        public string BeneficaryCategoryOther { get; set; }
        public string ApplicationScope { get; set; }
        public string ApplicationScopeOther { get; set; }
        public string Region { get; set; }
        public bool RelatedToService { get; set; }
        public string ServicetId { get; set; }
    }
}
