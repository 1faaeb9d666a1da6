/*
 * Converts service request DTOs into list models. It picks the service name and status whose
 * language tag matches the saved language, and trims the creation timestamp to its date part.
 */
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Dtos;
using System.Collections.Generic;
using System.Linq;

namespace JaldeZo.Helpers.ModelConverters
{
    public static class ServiceConverter
    {
        public static IEnumerable<ServiceModel> ToModel(this IEnumerable<ServiceDto> dtos)
        {
            var uiLang = Settings.SavedLanguage;
            if (dtos == null)
                return new List<ServiceModel>();

		    // Tag text is lowercased before it is compared with the saved language, which is not.
		    // No match leaves Name or Status null, and the Select is lazy, so this runs when the
		    // result is enumerated.
		    return dtos.Select(dto => new ServiceModel {
				    RequestId = dto.requestId.ToString(),
                    dashboardStatusId = dto.dashboardStatusId,
				    Name = dto.service.FirstOrDefault(service => service.language.ToLower() == uiLang )?.text, 
				    Status = dto.status.FirstOrDefault(status => status.Language.ToLower() == uiLang)?.Text,
				    Action = dto.action,
                    RequestDate = getFormatedDate(dto.creationDate),
                    ServiceId = dto.serviceId
		    });
        }

        /// <summary>
        /// Returns the text before the first 'T', e.g. "dayTtime" gives "day"; null or empty input
        /// gives "", and text with no 'T' comes back whole.
        /// </summary>
        public static string getFormatedDate(string creationDate)
        {
            string resDate = "";
            try
            {
                if (creationDate != null && !creationDate.Equals(""))
                {
                    var dates = creationDate.Split('T');
                    if (dates != null && dates.Length > 0)
                    {
                        resDate = dates[0];
                    }
                }
            }catch (System.Exception)
            {

            }
            return resDate;
        }
    }
}
