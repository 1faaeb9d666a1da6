/*
 * Pairs a marital status id with its display name, both as strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class MaritalStatusJsonModel
    {
        public string maritalStatusId { get; set; }
        public string Name { get; set; }
    }
}
