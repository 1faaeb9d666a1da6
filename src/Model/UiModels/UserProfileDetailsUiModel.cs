/*
 * Wraps profile API results into display models in two forms. UserProfileDetailsUiModel copies a
 * profileApiResult's status, DateTime timestamp and profile exactly as they are.
 * UserSerrviceProfileDetailsUiModel copies a UserProfileDetailsJsonModel but parses its text
 * timestamp into a nullable DateTime. Each class has two list methods that do the same per-element
 * mapping in input order.
 */
using System;
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Model.UiModels
{
    public class UserProfileDetailsUiModel
    {
        public profileModel profile { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }

        /// <summary>
        /// A direct field copy with no conversion: timeStamp keeps the DateTime the API result
        /// already holds.
        /// </summary>
        public static UserProfileDetailsUiModel GetUiFromJsonModel(profileApiResult jsonModel)
        {
            return new UserProfileDetailsUiModel()
            {
                status = jsonModel.status,
                timeStamp = jsonModel.timeStamp,
                profile = jsonModel.profile
            };
        }

        public static List<UserProfileDetailsUiModel> GetListUiFromJsonModel(List<profileApiResult> jsonModelList)
        {
            List<UserProfileDetailsUiModel> response = new List<UserProfileDetailsUiModel>();
            foreach (var obj in jsonModelList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }

        /// <summary>
        /// Does the same mapping as GetListUiFromJsonModel above.
        /// </summary>
        public static List<UserProfileDetailsUiModel> GetUiFromJsonList(List<profileApiResult> jsonList)
        {
            List<UserProfileDetailsUiModel> response = new List<UserProfileDetailsUiModel>();
            foreach (var obj in jsonList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }


    }

    public class UserSerrviceProfileDetailsUiModel
    {
        public JaldeZo.Model.JsonModels.UserProfileJson userProfile {get;set;}
        /// <summary>
        /// Nullable because this value comes from parsing the JSON model's text timestamp through
        /// ParsingHelper.StringToDateTimeParse, not from a direct copy.
        /// </summary>
        public DateTime?  timeStamp {get;set;}
        public string status { get; set; }
        /// <summary>
        /// Status and userProfile pass through unchanged, and only the timestamp is converted.
        /// </summary>
        public static UserSerrviceProfileDetailsUiModel GetUiFromJsonModel(UserProfileDetailsJsonModel jsonModel)
        {
            return new UserSerrviceProfileDetailsUiModel()
            {
                status = jsonModel.status,
                timeStamp = JaldeZo.Helpers.ParsingHelper.StringToDateTimeParse(jsonModel.timeStamp),
                userProfile = jsonModel.userProfile
            };
        }

        public static List<UserSerrviceProfileDetailsUiModel> GetListUiFromJsonModel(List<UserProfileDetailsJsonModel> jsonModelList)
        {
            List<UserSerrviceProfileDetailsUiModel> response = new List<UserSerrviceProfileDetailsUiModel>();
            foreach (var obj in jsonModelList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }

        /// <summary>
        /// Same effect as GetListUiFromJsonModel: one result for each element, in order.
        /// </summary>
        public static List<UserSerrviceProfileDetailsUiModel> GetUiFromJsonList(List<UserProfileDetailsJsonModel> jsonList)
        {
            List<UserSerrviceProfileDetailsUiModel> response = new List<UserSerrviceProfileDetailsUiModel>();
            foreach (var obj in jsonList)
            {
                response.Add(GetUiFromJsonModel(obj));
            }
            return response;
        }
    }
}
