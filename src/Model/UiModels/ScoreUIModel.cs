/*
 * Maps score detail JSON records into subject and result rows, picking the English or Arabic label
 * by Settings.SavedLanguage.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;

namespace JaldeZo.Model.UiModels
{
    public class ScoreUIModel
    {
        public string Subject { get; set; }

        public string Result { get; set; }

        /// <summary>
        /// Subject is scoreEnglishLabel only when the language is "en" and scoreArabicLabel for any
        /// other value; a null jsonModel throws.
        /// </summary>
        public static ScoreUIModel GetUiFromJsonModel(ScoreDetail jsonModel)
        {
            return new ScoreUIModel
            {
                Result = jsonModel.score,
                Subject = Settings.SavedLanguage == "en" ? jsonModel.scoreEnglishLabel : jsonModel.scoreArabicLabel
            };
        }

        public static List<ScoreUIModel> GetUiFromJsonList(List<ScoreDetail> jsonList)
        {
            List<ScoreUIModel> uiList = new List<ScoreUIModel>();
            foreach (ScoreDetail jsonModel in jsonList)
            {
                uiList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiList;
        }

        /// <summary>
        /// Same result as GetUiFromJsonList: input order is kept, and a null list throws at the
        /// foreach.
        /// </summary>
        public static List<ScoreUIModel> GetListUiFromJsonModel(List<ScoreDetail> jsonModelList)
        {
            List<ScoreUIModel> uiModelList = new List<ScoreUIModel>();
            foreach (ScoreDetail jsonModel in jsonModelList)
            {
                uiModelList.Add(GetUiFromJsonModel(jsonModel));
            }
            return uiModelList;
        }
    }
}
