/*
 * Maps service records from the JSON layer to id-and-name display items in the saved language.
 * GetUiFromJsonModel does the conversion, and both list methods apply it to each element in input
 * order.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;
using JaldeZo.Helpers;

namespace JaldeZo.Model.UiModels
{
    public class ServiceUiModel
    {
        public int? id { get; set; }
        public string Name { get; set; }


        public static ServiceUiModel GetUiFromJsonModel(ServiceJsonModel jsonModel)
        {
            // A missing name is replaced on the input object by the literal text "null", so such a
            // service shows that word rather than a blank.
            if (jsonModel.englishName == null)
            {
                jsonModel.englishName = "null";
            }
            if (jsonModel.arabicName == null)
            {
                jsonModel.arabicName = "null";
            }

            // Any saved language other than "en" shows the Arabic name.
            return new ServiceUiModel()
            {
                id = ParsingHelper.StringToIntParse(jsonModel.ServiceId),
                Name = Settings.SavedLanguage == "en" ? jsonModel.englishName : jsonModel.arabicName
            };

        }

        public static List<ServiceUiModel> GetUiFromJsonList(List<ServiceJsonModel> jsonList)
        {
            List<ServiceUiModel> response = new List<ServiceUiModel>();
            foreach (var obj in jsonList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }

        public static List<ServiceUiModel> GetListUiFromJsonModel(List<ServiceJsonModel> jsonModelList)
        {
            List<ServiceUiModel> response = new List<ServiceUiModel>();
            foreach (var obj in jsonModelList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }
    }
}
