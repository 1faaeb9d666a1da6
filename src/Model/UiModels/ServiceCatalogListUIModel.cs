/*
 * Groups service catalog UI items under an optional id and a title.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
    public class ServiceCatalogListUiModel
    {

        public int? Id { get; set; }

        public string Title { get; set; }

        public List<ServiceCatalogUiModel> List { get; set; }
    }
}
