/*
 * Pairs a passport type id with its display name, both strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class PassportTypeJsonModel
    {
        public string passportTypeId { get; set; }
        public string Name { get; set; }
    }
}
