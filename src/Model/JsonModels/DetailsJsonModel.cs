/*
 * Holds a single string id and nothing else.
 */
namespace JaldeZo.Model.JsonModels
{
    public class DetailsJsonModel
    {
        public string id { get; set; }
    }
}
