/*
 * Pairs a nationality category id with its display name, both strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class NationalityCategoryJsonModel
    {
        public string nationalityCatId { get; set; }
        public string Name { get; set; }
    }
}
