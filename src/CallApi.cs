/*
 * Wraps the app's calls to the server's REST services in one static class: general content,
 * service catalogs, contact data, educational-institute inquiries, graduate attestations, profile
 * lookups, service ratings and token requests. Most methods share one HttpClient whose base
 * address is the general API, so relative paths resolve there, while absolute URLs built from
 * Constants.MainServerurl reach the other services. Many calls overwrite the shared default Accept
 * and Authorization headers before sending, taking the bearer value from Settings.systemToken,
 * Settings.userToken or a token argument. Several getters first read DataManager's local store and
 * go to the network only when it holds no matching rows. Failures are caught and turned into null
 * or a status-only result, and a few methods drive a progress overlay through Show and Hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Dtos;
using Newtonsoft.Json;
using RestSharp;
using Flurl;
using Flurl.Http;
using JaldeZo.API.Model;
using JaldeZo.API.Model.API_models;
using JaldeZo.Resources;
using JaldeZo.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Connectivity;
using Xamarin.Forms;
using JaldeZo.Model.JsonModels;

namespace JaldeZo
{
    /// <summary>
    /// Being static, the HttpClient, its default headers and the isShowing flag are shared by the
    /// whole process, so a header set by one method stays in place for every later call that does
    /// not overwrite it.
    /// </summary>
    public static class CallApi
    {
        /// <summary>
        /// Base address of the shared client. Because it ends in a slash, a relative path such as
        /// "ContactUs/5" resolves to MainServerurl + "general/api/v1/ContactUs/5" instead of
        /// replacing the last segment.
        /// </summary>
        static string APIURL = Constants.MainServerurl + "general/api/v1/";
        /// <summary>
        /// Root of the service catalog API; callers append a segment directly, for example
        /// "service-details/12" or "services".
        /// </summary>
        static string KhadamatiUrl = Constants.MainServerurl + "khadamati/api/v1/Khadamati/";
        /// <summary>
        /// Root of the graduate-attestation API; GetDashboardRequests and attestationsGetRequests
        /// append "my-requests/" plus a number to it.
        /// </summary>
        static string attestationUrl = Constants.MainServerurl + "grad-att/api/v1/Attestations/";
        /// <summary>
        /// Root of the educational-institute inquiry API used by the attachment and dashboard
        /// calls.
        /// </summary>
        static string inquiryUrl = Constants.MainServerurl + "edu-inst-inq/api/v1/Inquiries/";
        /// <summary>
        /// One client reused for most requests. Its DefaultRequestHeaders are mutable shared state,
        /// so the Authorization header in force is whichever one the last method assigned.
        /// </summary>
        static HttpClient client = new HttpClient();
        /// <summary>
        /// Runs once, before the first use of the class, so BaseAddress is already set when any
        /// method sends a relative path.
        /// </summary>
        static CallApi()
        {
            client.BaseAddress = new Uri(APIURL);
            // A request that takes longer than 60 seconds is cancelled with an exception, which
            // the callers' catch blocks turn into null or a fallback result.
            client.Timeout = TimeSpan.FromSeconds(60);
        }
        /// <summary>
        /// Set by Show only after the platform overlay is actually displayed and cleared by Hide;
        /// it stops repeated Show calls from stacking overlays.
        /// </summary>
        static bool isShowing = false;
        /// <summary>
        /// Displays the platform loading overlay. Most callers queue it through
        /// Device.BeginInvokeOnMainThread because the overlay is UI work and must run on the main
        /// thread.
        /// </summary>
        public static void Show(string title = null)
        {
            try
            {
                // An overlay is already up, so a second request reuses it instead of opening
                // another.
                if (isShowing)
                    return;
                // A null or empty title falls back to the localized loading text.
                if (string.IsNullOrEmpty(title))
                    title = ApplicationResource.Loading;
                // Offline, nothing is shown and isShowing stays false, so the next call made while
                // connected can still show the overlay.
                if (CrossConnectivity.Current.IsConnected)
                {
                    // DependencyService resolves the platform's implementation of
                    // IProgressInterface at run time.
                    DependencyService.Get<IProgressInterface>().Show(title);
                    isShowing = true;
                }
            }
            catch (Exception ex)
            {
                // Overlay errors are reported but never rethrown, so a failing Show cannot abort
                // the request that called it.
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Closes the overlay opened by Show.
        /// </summary>
        public static void Hide()
        {
            // The flag is cleared first and unconditionally, so after Hide a later Show always
            // runs again, even if the device went offline in between.
            isShowing = false;
            if (CrossConnectivity.Current.IsConnected)
                DependencyService.Get<IProgressInterface>().Hide();
        }

        /// <summary>
        /// Returns the user-count result for a URL, using the local store as a cache keyed by that
        /// URL and fetching and storing it on a miss. Returns null when the request fails, the
        /// status is not a success or the body deserializes to null.
        /// </summary>
        public static NumberOfUserModel GetNumberOfUser(string url)
        {
            try
            {
                // The overlay is queued to the main thread rather than shown in place, so it may
                // appear only after the request below has already started.
                Device.BeginInvokeOnMainThread(() => Show());

                // Cache test: a stored row whose url equals the argument means no request is sent.
                if (!DataManager<NumberOfUserModel>.Instance.GetAll().Any(x => x.url == url))
                {
                    // Accept.Add appends a value to the shared default headers; it does not
                    // replace earlier ones.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // Uses the signed-in user's token; when Settings.userToken is null the
                    // null-conditional yields a Bearer header with no token value.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                    // Blocks the calling thread until the response arrives, since .Result waits on
                    // the task.
                    var response = client.GetAsync(url).Result;
                    // Any non-success status throws here, which sends control to the catch block
                    // and returns null without touching the store.
                    response.EnsureSuccessStatusCode();
                    var responseContent = response.Content;
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    NumberOfUserModel obj = JsonConvert.DeserializeObject<NumberOfUserModel>(jsonString);
                    // The JSON literal null or an empty body deserializes to null; the method then
                    // returns before stamping or storing anything.
                    if (obj == null)
                        return null;
                    // Stamping the requested URL on the result is what lets the cache test above
                    // match this row next time.
                    obj.url = url;
                    DataManager<NumberOfUserModel>.Instance.Insert(new List<NumberOfUserModel> { obj });

                    return obj;
                }
                else
                {
                    // Cache hit: the stored row for this URL is returned and no request is made.
                    return DataManager<NumberOfUserModel>.Instance.GetAll().FirstOrDefault(x => x.url == url);
                }
            }
            catch (Exception ex)
            {
                // On failure Hide is queued here and again by finally, so a failed call hides
                // twice, while a success or cache hit hides once.
                Device.BeginInvokeOnMainThread(() => Hide());
                var msg = ex.Message;
                return null;
            }
            finally
            {
                // Runs on every path, including the early return of null, so the overlay opened
                // above is always closed.
                Device.BeginInvokeOnMainThread(() => Hide());
            }
        }

        /// <summary>
        /// Posts a payment request as a form body and returns the server's raw JSON text, leaving
        /// parsing to the caller; returns null when sending or reading throws.
        /// </summary>
        public static string Payment(string Serviceid, string AppNo, string LanguageCode)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // Authenticates with the app-level system token, not the user's token.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                // Sent as application/x-www-form-urlencoded; FormUrlEncodedContent escapes each
                // value, so AppNo "A 1" goes out as "A+1".
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("Serviceid", Serviceid),
                    new KeyValuePair<string, string>("AppNo", AppNo),
                    new KeyValuePair<string, string>("LanguageCode", LanguageCode)
                });

                // An absolute URL, so the shared client's base address is ignored for this call.
                var response = client.PostAsync(Constants.MainServerurl + "payment/api/v1/Payment", content).Result;
                // The body is read and returned whatever the status code, so an error page or
                // error JSON reaches the caller as the result string.
                string jsonString = response.Content.ReadAsStringAsync().Result;
                return jsonString;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Get Servive Catalog by CatalogID
        /// </summary>
        /// <returns>Return List of Service Catalog</returns>
        public static ServiceCatalogByIDApiResult GetServiceCatalog(int CatalogID)
        {
            // The whole lookup runs in a try so that a failed request or parse ends in null with
            // the overlay closed.
            try
            {
                Device.BeginInvokeOnMainThread(() => Show());

                // Cache key is the nested subServiceID; stored rows whose subServiceDetails or
                // details are null give a null ID and never match.
                if (!DataManager<ServiceCatalogByIDApiResult>.Instance.GetAll().Any(x => x.subServiceDetails?.details?.subServiceID == CatalogID))
                {
                    // The Accept value is added again on every miss, joining whatever earlier
                    // calls added to the shared headers.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                    // CatalogID 12 produces KhadamatiUrl + "service-details/12", an absolute URL
                    // outside the general API.
                    var response = client.GetAsync(KhadamatiUrl + "service-details/" + CatalogID.ToString()).Result;
                    var responseContent = response.Content;
                    // The body is read without a status check, so an error response is parsed as
                    // if it were catalog data.
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    ServiceCatalogByIDApiResult obj = JsonConvert.DeserializeObject<ServiceCatalogByIDApiResult>(jsonString);
                    // The fetched result is stored before returning, so the next call with the
                    // same CatalogID is served from the store.
                    DataManager<ServiceCatalogByIDApiResult>.Instance.Insert(new List<ServiceCatalogByIDApiResult> { obj });

                    return obj;
                }
                else
                {
                    // Cache hit: the stored row with the matching subServiceID is returned without
                    // a request.
                    return DataManager<ServiceCatalogByIDApiResult>.Instance.GetAll().FirstOrDefault(x => x.subServiceDetails?.details?.subServiceID == CatalogID);
                }
            }
            catch (Exception ex)
            {
                // Failure path: Hide is queued here and once more by finally.
                Device.BeginInvokeOnMainThread(() => Hide());
                var msg = ex.Message;
                return null;
            }
            finally
            {
                // Runs on success, cache hit and failure alike, closing the overlay queued at the
                // start.
                Device.BeginInvokeOnMainThread(() => Hide());
            }
        }


        /// <summary>
        /// Get list of all service catalog
        /// </summary>
        /// <returns>Return List of Service Catalog</returns>
        public static async Task<ServiceCatalogApiResult> GetAllServiceCatalog()
        {
            try
            {
                // Show is queued but this method never calls Hide, so the overlay stays until some
                // other code hides it.
                Device.BeginInvokeOnMainThread(() => Show());

                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<ServiceCatalogApiResult>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);


                    // "ServiceCatalog" is relative, so it resolves to APIURL + "ServiceCatalog".
                    // The send blocks on .Result, and only the body read is awaited.
                    var response = client.GetAsync("ServiceCatalog").Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();

                    var obj = JsonConvert.DeserializeObject<ServiceCatalogApiResult>(jsonString);
                    // The fetched result is returned but not inserted into the store here, so a
                    // later call goes to the network again unless other code fills the store.
                    return obj;
                }
                else
                {
                    // Cache hit: returns the first stored catalog result.
                    return DataManager<ServiceCatalogApiResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches the searchable service list from the Khadamati API, or returns the first stored
        /// result when the store already has one; returns null on any exception.
        /// </summary>
        public static async Task<SearchServiceCatalogApiResult> GetAllSearchServiceCatalog()
        {
            try
            {
                // Queues the overlay; nothing in this method hides it again.
                Device.BeginInvokeOnMainThread(() => Show());

                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<SearchServiceCatalogApiResult>.Instance.GetAll().Count < 1)
                {
                    // Adds text/plain to the Accept values the shared client already carries from
                    // earlier calls.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);


                    // Absolute URL KhadamatiUrl + "services", so the base address plays no part.
                    var response = client.GetAsync(KhadamatiUrl + "services").Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();                    

                    // The body is parsed without checking the status code; the result is not
                    // written to the store.
                    var obj = JsonConvert.DeserializeObject<SearchServiceCatalogApiResult>(jsonString);
                    return obj;
                }
                else
                {
                    // Cache hit: first stored search catalog result.
                    return DataManager<SearchServiceCatalogApiResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Get list of all service catalog
        /// </summary>
        /// <returns>Return List of Service Catalog</returns>
        public static async Task<serviceLevelApiResult> GetAllServiceCatalogLevel()
        {
            // Same cache-or-fetch pattern as the catalog getter, against the service level
            // endpoint of the general API.
            try
            {
                // Queues the overlay; this method does not hide it.
                Device.BeginInvokeOnMainThread(() => Show());

                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<serviceLevelApiResult>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);


                    // The trailing slash is kept, so the request goes to APIURL + "ServiceLevel/".
                    var response = client.GetAsync("ServiceLevel/").Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();

                    var obj = JsonConvert.DeserializeObject<serviceLevelApiResult>(jsonString);
                    return obj;
                }
                else
                {
                    return DataManager<serviceLevelApiResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                // Unlike its neighbours, this getter reports the exception before returning null.
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        /// <summary>
        /// Get list of all service keywords
        /// </summary>
        /// <returns>Return List of Service Keywords</returns>
        public static async Task<List<ServiceKeywordsModel>> GetAllServiceKeywords()
        {
            // Returns the service keywords for the saved language, from the store when it has any
            // rows, otherwise from the server. Shows no overlay.
            try
            {
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<ServiceKeywordsModel>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);
                    // SavedLanguage is lower-cased first, so "AR" and "ar" both give "arabic"; any
                    // other value, such as "en" or "fr", gives "english". A null SavedLanguage
                    // throws here and ends in null.
                    var lng = Settings.SavedLanguage.ToLower() == "ar" ? "arabic" : "english";
                    // With "ar" saved the request goes to APIURL + "ServiceKeywords/arabic".
                    var response = client.GetAsync("ServiceKeywords/" + lng).Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();

                    // The body is expected to be a bare JSON array; the list is returned without
                    // being stored.
                    var obj = JsonConvert.DeserializeObject<List<ServiceKeywordsModel>>(jsonString);
                    return obj;
                }
                else
                {
                    // Cache hit: the whole stored list is returned, not only its first element.
                    return DataManager<ServiceKeywordsModel>.Instance.GetAll();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Replaces the shared system token used by most getters; after three failed attempts it
        /// becomes null, and later calls then send a Bearer header with no token value.
        /// </summary>
        public static void GetAccessToken()
        {
            Settings.systemToken = getSystemAccessToken();
        }

        /// <summary>
        /// Fetches contact details for one location ID with the system token; no cache and no
        /// overlay. Returns null on any exception.
        /// </summary>
        public static contactUsApiResult GetContactUsByLocationId(int id)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                // ID 5 resolves to APIURL + "ContactUs/5".
                var response = client.GetAsync("ContactUs/" + id.ToString()).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                contactUsApiResult obj = JsonConvert.DeserializeObject<contactUsApiResult>(jsonString);
                return obj;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Get all contact us information
        /// </summary>
        /// <returns>Return List of contact us</returns>
        public static async Task<APIResultRoot<ContactUsDto>> GetContactUsData()
        {
            try
            {
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                bool isDataAvailable = DataManager<ContactUsDto>.Instance.GetAll().Count < 1;
                if (isDataAvailable)
                {
                    // Relative path, resolved against APIURL.
                    var string_Uri = "ContactUs/info";
                    
                    // No headers are set here, so the request carries whatever Accept and
                    // Authorization values earlier calls left on the shared client.
                    var response = await client.GetAsync(string_Uri);
                    var responseContent = response.Content;
                    
                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();

                    // The server result is returned as parsed and is not written to the store.
                    var obj = JsonConvert.DeserializeObject<APIResultRoot<ContactUsDto>>(jsonString);
                    return obj;
                }
                else
                {
                    // Cache hit: stored rows are wrapped in a new result object; only list is set
                    // and status keeps its default.
                    var result = new APIResultRoot<ContactUsDto>
                    {
                        list = DataManager<ContactUsDto>.Instance.GetAll().ToList()
                    };
                    return result;
                }
            }
            catch (HttpRequestException exc)
            {
                CommonUtils.ReportException(exc);
                return new APIResultRoot<ContactUsDto>
                {
                    list = new List<ContactUsDto>(),
                    status = System.Net.HttpStatusCode.InternalServerError.ToString()
                };
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new APIResultRoot<ContactUsDto>
                {
                    list = new List<ContactUsDto>(),
                    status = "Unknown"
                };
            }
        }


        /// <summary>
        /// Get list of all locations
        /// </summary>
        /// <returns>Return List of locations</returns>
        public static async Task<LocationsApiResult> GetLocations()
        {
            // Returns the location list, from the store when it has any row, otherwise from
            // ContactUs/locations on the general API; null on any exception.
            try
            {
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<LocationsApiResult>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                    // Resolves to APIURL + "ContactUs/locations".
                    var response = client.GetAsync("ContactUs/locations").Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();

                    var obj = JsonConvert.DeserializeObject<LocationsApiResult>(jsonString);
                    // Parsed without a status check and not stored.
                    return obj;
                }
                else
                {
                    return DataManager<LocationsApiResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches one lookup list from the educational-institute service with the user's token;
        /// LookupURL is appended as given to the Lookups path. Returns null on any exception.
        /// </summary>
        public static APIResultRoot<lookup> EduIns_GetLookup(string LookupURL)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                // An absolute URL, so the general API base address is not used.
                var response = client.GetAsync(Constants.MainServerurl + "edu-inst-inq/api/v1/Lookups/" + LookupURL).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                APIResultRoot<lookup> obj = JsonConvert.DeserializeObject<APIResultRoot<lookup>>(jsonString);
                return obj;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Get List of All Services
        /// </summary>
        /// <returns>Return List of All Services</returns>
        public static async Task<APIBase<ServiceInquiryModel>> GetAllServices()
        {
            // Returns all service inquiries, from the server when the store has no APIBase rows,
            // otherwise built from stored ServiceInquiryModel rows; null on any exception.
            try
            {                
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<APIBase<ServiceInquiryModel>>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);
                    
                    // Relative path, resolving to APIURL + "service-inquiries/".
                    var response = client.GetAsync("service-inquiries/").Result;
                    var responseContent = response.Content;
                    
                    //Get Member Object from Array API        
                    string jsonString = await responseContent.ReadAsStringAsync();
                    
                    var obj = JsonConvert.DeserializeObject<APIBase<ServiceInquiryModel>>(jsonString);
                    return obj;
                }
                else
                {
                    // The stored rows are wrapped in a new APIBase with only data set.
                    var result = new APIBase<ServiceInquiryModel>
                    {
                        data = DataManager<ServiceInquiryModel>.Instance.GetAll().ToList()
                    };
                    return result;
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Search service through name
        /// </summary>
        /// <returns>Return list of service through name</returns>
        public static async Task<APIBase<ServiceInquiryModel>> GetServiceByName(string name)
        {
            // Queries service inquiries by name with the system token; no cache. Returns null on
            // any exception.
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                // The name becomes the search query value, for example
                // "service-inquiries?search=visa" under APIURL.
                var response = client.GetAsync("service-inquiries?search=" + name).Result;
                var responseContent = response.Content;

                //Get Member Object from Array API        
                string jsonString = await responseContent.ReadAsStringAsync();

                var obj = JsonConvert.DeserializeObject<APIBase<ServiceInquiryModel>>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Submits an educational-institute inquiry through the shared client with the user's
        /// token. The overloads of this name differ in parameters, token source and result type,
        /// and the compiler picks one by argument types.
        /// </summary>
        public static ApiResult Inquiries(InquireEducationalInstitutesModel model)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                // The model is serialized with Json.NET defaults and posted as UTF-8 JSON.
                var body = JsonConvert.SerializeObject(model);
                var response = client.PostAsync(Constants.MainServerurl + "edu-inst-inq/api/v1/Inquiries", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                // The reply is parsed whatever the status, so error JSON that matches ApiResult
                // arrives as a normal result.
                ApiResult obj = JsonConvert.DeserializeObject<ApiResult>(jsonString);
                return obj;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches one inquiry request by ID from the inquiry service using the system token; null
        /// on any exception.
        /// </summary>
        public static APIResultRoot<InquireEducationalInstitutesRequest> getRequests(int id)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                // ID 7 gives MainServerurl + "edu-inst-inq/api/v1/get-request/7".
                var response = client.GetAsync(Constants.MainServerurl + "edu-inst-inq/api/v1/get-request/" + id.ToString()).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                APIResultRoot<InquireEducationalInstitutesRequest> obj = JsonConvert.DeserializeObject<APIResultRoot<InquireEducationalInstitutesRequest>>(jsonString);
                return obj;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the user's inquiry requests, served from the MyRequestsAPIResult store when it
        /// has any row, otherwise fetched with the user's token; null on any exception.
        /// </summary>
        public static MyRequestsAPIResult Edu_MyRequests()
        {
            try
            {
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<MyRequestsAPIResult>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);
                    // Blocking call; both the send and the body read wait on .Result.
                    var response = client.GetAsync(Constants.MainServerurl + "edu-inst-inq/api/v1/Inquiries/my-requests").Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = responseContent.ReadAsStringAsync().Result;

                    var obj = JsonConvert.DeserializeObject<MyRequestsAPIResult>(jsonString);
                    return obj;
                }
                else
                {
                    return DataManager<MyRequestsAPIResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Lists the attachments of one inquiry request, authenticated with the token passed in
        /// rather than one from Settings; null on any exception.
        /// </summary>
        public static APIResultRoot myAttachments(string requestNo, string userToken)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // A per-request message is used so the bearer token can be set on this request
                // alone instead of on the shared defaults.
                var request = new HttpRequestMessage(HttpMethod.Get, inquiryUrl + "my-attachments/" + requestNo);
                // A header set on the request message is used instead of the client's default
                // Authorization, so other calls' tokens do not leak into this one.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", userToken);
                var response = client.SendAsync(request).Result;
                var responseContent = response.Content;

                string jsonString = responseContent.ReadAsStringAsync().Result;

                // Parsed into the non-generic result type; the status code is not checked.
                var obj = JsonConvert.DeserializeObject<APIResultRoot>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches one attachment by file name from the inquiry service with the given token; null
        /// on any exception.
        /// </summary>
        public static APIResultRoot attachment(string fileName, string userToken)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The file name is escaped, so "a b.pdf" becomes "a%20b.pdf" and a slash in the
                // name cannot split the path.
                var request = new HttpRequestMessage(HttpMethod.Get, inquiryUrl + "attachment/" + Uri.EscapeDataString(fileName));
                // Request-level header, leaving the shared client's defaults untouched.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", userToken);
                var response = client.SendAsync(request).Result;
                var responseContent = response.Content;

                string jsonString = responseContent.ReadAsStringAsync().Result;

                var obj = JsonConvert.DeserializeObject<APIResultRoot>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts inquiry request details with a caller-supplied token, on a private HttpClient;
        /// returns the parsed result or null on any exception.
        /// </summary>
        public static APIResultRoot Inquiries(string token, InquiryRequestDetails model)
        {
            try
            {
                // A client created and disposed for this call keeps its headers away from the
                // shared client; the using block disposes it on return and on exception.
                using (var newClient = new HttpClient())
                {
                    newClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    newClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    // Serialized with Json.NET defaults and sent as UTF-8 JSON.
                    var body = JsonConvert.SerializeObject(model);
                    var response = newClient.PostAsync(Constants.MainServerurl + "edu-inst-inq/api/v1/Inquiries", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                    var responseContent = response.Content;
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    // The body is parsed whatever the status code.
                    APIResultRoot obj = JsonConvert.DeserializeObject<APIResultRoot>(jsonString);
                    return obj;
                }


            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts an attestation model to the grad-att Attestations endpoint with the user's token
        /// on a private client. Returns the parsed result, or null on any exception.
        /// </summary>
        public static ApiResult Inquiries(AttestationsModel model)
        {
            try
            {
                using (var newClient = new HttpClient())
                {
                    // Headers are set on the throwaway client, so the shared client's Accept and
                    // Authorization stay as they were.
                    newClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    newClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                    var body = JsonConvert.SerializeObject(model);
                    var response = newClient.PostAsync(Constants.MainServerurl + "grad-att/api/v1/Attestations", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                    var responseContent = response.Content;
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    ApiResult obj = JsonConvert.DeserializeObject<ApiResult>(jsonString);
                    return obj;
                }

            }
            catch (Exception)
            {
                // The exception is discarded without being reported.
                return null;
            }
        }

        /// <summary>
        /// Fetches one attestation request by ID with the system token; ID 4 gives attestationUrl +
        /// "my-requests/4". Returns null on any exception.
        /// </summary>
        public static APIResultRoot<graduateAttestation> attestationsGetRequests(int id)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                var response = client.GetAsync(attestationUrl + "my-requests/" + id.ToString()).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                APIResultRoot<graduateAttestation> obj = JsonConvert.DeserializeObject<APIResultRoot<graduateAttestation>>(jsonString);
                return obj;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches a lookup list from the graduate-attestation service with the user's token;
        /// LookupURL is appended as given. Returns null on any exception.
        /// </summary>
        public static APIResultRoot<lookup> Attestations_GetLookup(string LookupURL)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                var response = client.GetAsync(Constants.MainServerurl + "grad-att/api/v1/Lookups/" + LookupURL).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                APIResultRoot<lookup> obj = JsonConvert.DeserializeObject<APIResultRoot<lookup>>(jsonString);
                return obj;

            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the terms for the saved language, from the store when it has any rows, otherwise
        /// from the general API. Failures return a result carrying only Status rather than null.
        /// </summary>
        public static TermsConditionsResult GetTermsAndConditions()
        {
            try
            {
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<TermsConditionsResult>.Instance.GetAll().Count < 1)
                {
                    // "ar" in any letter case selects "arabic"; anything else selects "english".
                    var lng = Settings.SavedLanguage.ToLower() == "ar" ? "arabic" : "english";
                    // The trailing slash is kept, giving for example APIURL +
                    // "TermsConditions/english/".
                    var string_Uri = "TermsConditions/" + lng + "/";
                    
                    // No headers are set here; the request uses the shared client's current
                    // defaults.
                    var response = client.GetAsync(string_Uri).Result;
                    var responseContent = response.Content;
                    
                    //Get Member Object from Array API        
                    string jsonString = responseContent.ReadAsStringAsync().Result;

                    // Parsed without a status check and not stored.
                    var obj = JsonConvert.DeserializeObject<TermsConditionsResult>(jsonString);
                    return obj;
                }
                else
                {
                    return DataManager<TermsConditionsResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (HttpRequestException exc)
            {
                CommonUtils.ReportException(exc);
                return new TermsConditionsResult
                {
                    Status = System.Net.HttpStatusCode.InternalServerError.ToString()
                };
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new TermsConditionsResult
                {
                    Status = "Unknown"
                };
            }
        }

        /// <summary>
        /// Returns the user's attestation requests, from the MyRequestsAPIResult store when it has
        /// any row, otherwise from the grad-att service with the user's token; null on any
        /// exception.
        /// </summary>
        public static MyRequestsAPIResult Attestations_MyRequests()
        {
            try
            {
                //this condition will let the app to get the data from the cache without calling service rest again to go to server   
                if (DataManager<MyRequestsAPIResult>.Instance.GetAll().Count < 1)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);
                    // Absolute URL, so the base address is not involved.
                    var response = client.GetAsync(Constants.MainServerurl + "grad-att/api/v1/Attestations/my-requests").Result;
                    var responseContent = response.Content;

                    //Get Member Object from Array API        
                    string jsonString = responseContent.ReadAsStringAsync().Result;

                    var obj = JsonConvert.DeserializeObject<MyRequestsAPIResult>(jsonString);
                    return obj;
                }
                else
                {
                    return DataManager<MyRequestsAPIResult>.Instance.GetAll().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches popular services through Flurl rather than the shared HttpClient, so none of the
        /// shared default headers are sent and no bearer token is added.
        /// </summary>
        public static async Task<FavoriteServiceJsonModel> GetAllPopularService()
        {
            try
            {
                // AppendPathSegment joins APIURL and "PopularService" with exactly one slash;
                // GetJsonAsync throws on a non-success status as well as on network errors.
                var response = await APIURL
                .AppendPathSegment("PopularService")
                .GetJsonAsync<FavoriteServiceJsonModel>();
                return response;
            }
            catch (Exception exc)
            {
                // Every failure is reported before the fallback is built.
                CommonUtils.ReportException(exc);

                // Only Flurl's HTTP exceptions carry the call details needed to read the status
                // code.
                if (exc is FlurlHttpException httpExc)
                {
                    // On 401 the loading overlay is closed here, since the caller's flow will not
                    // get usable data.
                    if (httpExc.Call.HttpStatus == System.Net.HttpStatusCode.Unauthorized)
                        Hide();
                }
                
                // Every failure, whatever its cause, yields an empty list with status
                // "RequestTimeout", so callers can bind the list without a null check.
                return new FavoriteServiceJsonModel
                {
                    services = new List<ServiceJsonModel>(),
                    status = System.Net.HttpStatusCode.RequestTimeout.ToString()
                };
            }
        }

        /// <summary>
        /// Fetches account recovery options from the SSO service with the system token; null on any
        /// exception.
        /// </summary>
        public static LookUps GetAllRecoveryMethods()
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.systemToken?.access_token);

                var response = client.GetAsync(Constants.MainServerurl + "sso/api/v1/Account/recovery/options").Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                LookUps obj = JsonConvert.DeserializeObject<LookUps>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Fetches the gender lookup from the profile service. The token argument is written into
        /// the shared client's default Authorization, so it stays in force for later calls that do
        /// not set their own.
        /// </summary>
        public static async Task<LookUps> GetGenders(string token)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                // Blocks on the send with .Result, then awaits only the body read.
                var response = client.GetAsync(Constants.MainServerurl + "profile/api/v1/Lookups/genders").Result;
                var responseContent = response.Content;
                string jsonString = await responseContent.ReadAsStringAsync();
                LookUps obj = JsonConvert.DeserializeObject<LookUps>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Fetches the nationality lookup with the given token, which is also left on the shared
        /// client's defaults; null on any exception.
        /// </summary>
        public static async Task<LookUps> GetNationalities(string token)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.GetAsync(Constants.MainServerurl + "profile/api/v1/Lookups/nationalities").Result;
                var responseContent = response.Content;
                string jsonString = await responseContent.ReadAsStringAsync();
                LookUps obj = JsonConvert.DeserializeObject<LookUps>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches the emirates lookup with the given token, which is also left on the shared
        /// client's defaults; null on any exception.
        /// </summary>
        public static async Task<LookUps> GetEmirates(string token)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.GetAsync(Constants.MainServerurl + "profile/api/v1/Lookups/Emirates").Result;
                var responseContent = response.Content;
                string jsonString = await responseContent.ReadAsStringAsync();
                LookUps obj = JsonConvert.DeserializeObject<LookUps>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches residential types with the given token, which is also left on the shared
        /// client's defaults; null on any exception.
        /// </summary>
        public static async Task<LookUps> ResidentTypes(string token)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = client.GetAsync(Constants.MainServerurl + "profile/api/v1/Lookups/residential-types").Result;
                var responseContent = response.Content;
                string jsonString = await responseContent.ReadAsStringAsync();
                LookUps obj = JsonConvert.DeserializeObject<LookUps>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches any profile lookup by path with the user's token, parsed into the profile result
        /// wrapper; null on any exception.
        /// </summary>
        public static APIProfileResultRoot<lookup> Profile_GetLookup(string LookupURL)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                var response = client.GetAsync(Constants.MainServerurl + "profile/api/v1/Lookups/" + LookupURL).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                APIProfileResultRoot<lookup> obj = JsonConvert.DeserializeObject<APIProfileResultRoot<lookup>>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same request as Profile_GetLookup, but parses the items as residential-type lookups.
        /// </summary>
        public static APIProfileResultRoot<lookupresidentialtypes> Profile_residentialtypes(string LookupURL)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.userToken?.access_token);

                var response = client.GetAsync(Constants.MainServerurl + "profile/api/v1/Lookups/" + LookupURL).Result;
                var responseContent = response.Content;
                string jsonString = responseContent.ReadAsStringAsync().Result;
                APIProfileResultRoot<lookupresidentialtypes> obj = JsonConvert.DeserializeObject<APIProfileResultRoot<lookupresidentialtypes>>(jsonString);
                return obj;
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts an attestation request with a caller-supplied token on a private client; returns
        /// the parsed result or null on any exception.
        /// </summary>
        public static ApiResult Attestation(string token, AttestationrequestModel model)
        {
            try
            {
                // The throwaway client keeps this token off the shared client's defaults.
                using (var newClient = new HttpClient())
                {
                    newClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    newClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    var body = JsonConvert.SerializeObject(model);
                    var response = newClient.PostAsync(Constants.MainServerurl + "grad-att/api/v1/Attestations", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                    var responseContent = response.Content;
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    ApiResult obj = JsonConvert.DeserializeObject<ApiResult>(jsonString);
                    return obj;
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Requests an app-level token with the client-credentials grant. Only an exception
        /// triggers a retry, so an error response is parsed and returned like a success.
        /// </summary>
        public static Token getSystemAccessToken(int tryNo = 0)
        {
            try
            {
                // tryNo counts attempts already made: calls with 0, 1 and 2 each send a request,
                // and the fourth call, with 3, returns null, so at most three requests are sent.
                if (tryNo == 3)
                    return null;
                // A private client, so the token endpoint request carries none of the shared
                // bearer headers.
                using (var newClient = new HttpClient())
                {
                    newClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded"));
                    string body = "client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET&grant_type=client_credentials&scope=generic-api sso-api";
                    var response = newClient.PostAsync(Constants.MainServerurl + "sso/connect/token", new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
                    var responseContent = response.Content;
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    // The body is parsed without a status check; an error reply gives a Token
                    // whose fields come only from that reply.
                    Token token = JsonConvert.DeserializeObject<Token>(jsonString);
                    return token;
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                // Recursive retry with no delay between attempts.
                return getSystemAccessToken(tryNo + 1);
            }
        }

        /// <summary>
        /// Exchanges a user name and password for a user token with the password grant on a private
        /// client; returns the parsed token, or null on any exception.
        /// </summary>
        public static Token getUserccessToken(string userName, string password)
        {
            try
            {
                using (var newClient = new HttpClient())
                {
                    newClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded"));
                    // Both values are escaped so reserved characters survive form decoding, for
                    // example "a+b&c" is sent as "a%2Bb%26c"; a null value is sent as an empty
                    // string.
                    string body = "client_id=YOUR_CLIENT_ID&username=" + Uri.EscapeDataString(userName ?? "") + "&password=" + Uri.EscapeDataString(password ?? "") + "&client_secret=YOUR_CLIENT_SECRET&grant_type=password&scope=generic-api sso-api openid profile phone";
                    var response = newClient.PostAsync(Constants.MainServerurl + "sso/connect/token", new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
                    var isSuccess = response.IsSuccessStatusCode;
                    var responseContent = response.Content;
                    string jsonString = responseContent.ReadAsStringAsync().Result;
                    // The reply is parsed whatever the status, so a rejected login still yields a
                    // Token built from the error body.
                    Token token = JsonConvert.DeserializeObject<Token>(jsonString);
                    return token;
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Fetches the user's requests for the dashboard through Flurl with the user's bearer
        /// token, choosing the attestation service for serviceId 1 and the inquiry service for 2.
        /// Returns null on any exception, after reporting it.
        /// </summary>
        public static async Task<ServicesApiResponse> GetDashboardRequests(int serviceId, int statusId)
        {
            try
            {
                string url = "";
                if (serviceId == 1)
                {
                    // serviceId 1 with statusId 3 gives attestationUrl + "my-requests/3".
                    url = attestationUrl
                .AppendPathSegment("my-requests/" + statusId.ToString());
                }
                else if (serviceId == 2)
                {
                    // serviceId 2 with statusId 3 gives inquiryUrl + "my-requests/3".
                    url = inquiryUrl.AppendPathSegment("my-requests/" + statusId.ToString());
                }
                // WithOAuthBearerToken sets the header on this Flurl request only, so the shared
                // HttpClient's headers are neither read nor changed.
                return await url.WithOAuthBearerToken(Settings.userToken?.access_token)
                    .GetJsonAsync<ServicesApiResponse>();
            }
            catch (Exception exc)
            {
                CommonUtils.ReportException(exc);
                return null;
            }
        }

        /// <summary>
        /// Fetches the search keywords for the saved language through the shared client; null on
        /// any exception.
        /// </summary>
        public static async Task<SearchKeyWordJsonModel> GetSearchKeywords()
        {
            try
            {
                // Only Accept is added; Authorization is whatever the shared client already
                // carries.
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpResponseMessage response;
                // The comparison is exact and case-sensitive, so "AR" selects the English list
                // here, unlike the lower-cased checks elsewhere.
                if (Settings.SavedLanguage == "ar")
                {
                    response = client.GetAsync("SearchKeywords/arabic").Result;
                }
                else
                    response = client.GetAsync("SearchKeywords/english").Result;

                string jsonString = await response.Content.ReadAsStringAsync();

                SearchKeyWordJsonModel objData = JsonConvert.DeserializeObject<SearchKeyWordJsonModel>(jsonString);
                return objData;
            }
            catch (Exception exc)
            {
                var msg = exc.Message;
                return null;
            }
        }

        /// <summary>
        /// Reads the rating of one service; serviceId 9 gives APIURL + "ServiceRating/9". No
        /// headers are set, so the shared client's current defaults go with the request.
        /// </summary>
        public static async Task<ServiceRatingApiModel> GetServiceRating(int serviceId)
        {
            try
            {
                var response = await client.GetAsync("ServiceRating/" + serviceId.ToString());
                string jsonString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<ServiceRatingApiModel>(jsonString);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                // Failures yield a result with Status "Unknown" rather than null.
                return new ServiceRatingApiModel { Status = "Unknown" };
            }
        }
        /// <summary>
        /// Posts a new rating for a service as JSON to the general API, using the shared client's
        /// current default headers.
        /// </summary>
        public static async Task<APIResultRoot> UpdateServiceRating(int serviceId, int rating)
        {
            try
            {
                // The body carries the service ID and rating; no range check is made on rating
                // before sending.
                var body = JsonConvert.SerializeObject(new ServiceCardRating { ServiceId = serviceId, Rating = rating });
                var response = await client.PostAsync("ServiceRating", new StringContent(body, Encoding.UTF8, "application/json"));
                string jsonString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<APIResultRoot>(jsonString);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                // Failures yield a result with status "Unknown" rather than null.
                return new APIResultRoot { status = "Unknown" };
            }
        }
        /// <summary>
        /// Fetches the privacy policy for the saved language with no cache; failures return a
        /// status-only model instead of null.
        /// </summary>
        public static async Task<PrivacyPolcyModel> GetPrivacyPolicy()
        {
            try
            {
                // "ar" in any letter case selects "arabic", anything else "english".
                var lng = Settings.SavedLanguage.ToLower() == "ar" ? "arabic" : "english";
                var string_Uri = "PrivacyPolicy/" + lng;
                
                // Fully awaited, and sent with whatever headers the shared client holds.
                var response = await client.GetAsync(string_Uri);
                var responseContent = response.Content;
                
                //Get Member Object from Array API        
                string jsonString = await responseContent.ReadAsStringAsync();

                var obj = JsonConvert.DeserializeObject<PrivacyPolcyModel>(jsonString);
                return obj;
            }
            catch (HttpRequestException exc)
            {
                // Transport and status failures map to "InternalServerError"; other exceptions map
                // to "Unknown" below.
                CommonUtils.ReportException(exc);
                return new PrivacyPolcyModel
                {
                    status = System.Net.HttpStatusCode.InternalServerError.ToString()
                };
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new PrivacyPolcyModel
                {
                    status = "Unknown"
                };
            }
        }

        /// <summary>
        /// Async counterpart of GetTermsAndConditions: no cache lookup and no trailing slash, so it
        /// requests APIURL + "TermsConditions/english" or "TermsConditions/arabic" and parses into
        /// TermsConditionsResponse.
        /// </summary>
        public static async Task<TermsConditionsResponse> GetTermsConditions()
        {
            try
            {
                var lng = Settings.SavedLanguage.ToLower() == "ar" ? "arabic" : "english";
                var string_Uri = "TermsConditions/" + lng;
                
                // Awaited, and sent with the shared client's current default headers.
                var response = await client.GetAsync(string_Uri);
                var responseContent = response.Content;
                
                //Get Member Object from Array API        
                string jsonString = await responseContent.ReadAsStringAsync();

                var obj = JsonConvert.DeserializeObject<TermsConditionsResponse>(jsonString);
                return obj;
            }
            catch (HttpRequestException exc)
            {
                // Transport and status failures give status "InternalServerError"; any other
                // exception gives "Unknown".
                CommonUtils.ReportException(exc);
                return new TermsConditionsResponse
                {
                    status = System.Net.HttpStatusCode.InternalServerError.ToString()
                };
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new TermsConditionsResponse
                {
                    status = "Unknown"
                };
            }
        }
    }
}
