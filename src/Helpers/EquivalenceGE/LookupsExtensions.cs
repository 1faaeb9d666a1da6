/*
 * Lets a list of lookup JSON models be converted with extension syntax by forwarding to
 * LookupsUiModel.GetListUiFromJsonModel.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;

namespace JaldeZo.Helpers
{
    public static class LookupsExtensions
    {
        public static List<LookupsUiModel> GetListUiFromJsonModel(this List<LookupsJsonModel> jsonModelList)
        {
            return LookupsUiModel.GetListUiFromJsonModel(jsonModelList);
        }
    }
}
