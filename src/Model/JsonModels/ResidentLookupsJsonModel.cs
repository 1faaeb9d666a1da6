/*
 * One resident lookup entry with English and Arabic names and a residentialTypeId string.
 */
namespace JaldeZo.Model.JsonModels
{
    public class ResidentLookupsJsonModel
    {
        public string id { get; set; }
        public string englishName { get; set; }
        public string arabicName { get; set; }
        public string residentialTypeId { get; set; }
    }
}
