/*
 * Plain id and name pair for a resident lookup, tagged with its residential type id.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Model.UiModels
{
    public class ResidentLookupUiModel
    {
        public string id { get; set; }

        public string Name { get; set; }

        public string residentialTypeId{ get; set; }
    }
}
