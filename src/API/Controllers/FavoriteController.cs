/*
 * Client-side calls for the signed-in user's favorites list: fetch it, update an entry, add one
 * and remove one by product number. Every method first checks CrossConnectivity and returns null
 * (false for removal) without any request when the device is offline. Otherwise it sends the
 * request on the shared RestClient and turns the HTTP outcome into a return value. Fetching and
 * adding hand a 401 to AccountController.Run. Failures are logged through ApiClient.LogError where
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model.API_models;
using JaldeZo.Model.JsonModels;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;

namespace JaldeZo.API.Controllers
{
    public class FavoriteController
    {
        /// <summary>
        /// One RestClient taken from ApiClient.Instance when the class is first used, so requests
        /// here share that client's configuration with the other controllers.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        
        public static async Task<List<FavoriteModel>> GetFavorites()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("UserFavoritePage/GetFavoriteServices");
                // The JSON body is deserialized straight into a list, so a successful reply with
                // no body can still give a null list.
                var response = await client.ExecuteGetAsync<List<FavoriteModel>>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // On 401 this method is re-run through AccountController.Run, with arguments 1
                    // and five seconds, and whatever that yields is returned in place of this
                    // response.
                    return await AccountController.Run(() => GetFavorites(), 1, TimeSpan.FromSeconds(5));
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }

            return null;
        }

        public static async Task<string> UpdateFavorite(FavoriteUpdateModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("UserFavoritePage").AddJsonBody(model);

                // PutAsync returns only the deserialized body, not the status, so 401 and other
                // failures are not seen separately here.
                var value = await client.PutAsync<string>(request);

                // Any non-empty body is treated as an error message and thrown to the caller, so a
                // normal return is only null or empty.
                if (!string.IsNullOrEmpty(value))
                {
                    throw new Exception(value);
                }

                return value;
            }

            return null;
        }
        
        public static async Task<string> AddFavorite(FavoriteCreateModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("UserFavoritePage").AddJsonBody(model);
                var response = await client.ExecutePostAsync<string>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() => AddFavorite(model), 1, TimeSpan.FromSeconds(5));
                }

                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    // On a 500 the body is read as JSON and its ErrorMessage is checked. A body
                    // that is not JSON, or has no ErrorMessage, throws, and nothing here catches
                    // it. Otherwise the 500 ends as null through this check or the IsSuccessful
                    // check below.
                    if (!string.IsNullOrEmpty(JObject.Parse(response.Content)["ErrorMessage"].ToString()))
                        return null;
                }

                if (!response.IsSuccessful)
                {
                    return null;
                }
                
                return response.Data.ToString();
            }

            return null;
        }

        public static async Task<bool> RemoveFavorite(string productNumber)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The product number is placed unescaped into the path, for example
                // "UserFavoritePage/P100" for "P100", and sent as DELETE. A 401 is not retried
                // here and simply counts as a failure.
                var request = new RestRequest($"UserFavoritePage/{productNumber}", Method.DELETE);
                var response = await client.ExecuteAsync(request);

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
