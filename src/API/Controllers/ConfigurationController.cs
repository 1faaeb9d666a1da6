/*
 * Loads one configuration payload from the server, keeps it in a static field, and exposes its
 * lookup lists to the rest of the app. GetConfiguration is the only method that fetches and fills
 * the shared cache. It also hands each list to a DataManager after a successful fetch. Every
 * getter checks the cache first and only calls GetConfiguration when the cache is still null. The
 * getters then return a filtered and name-sorted copy, or the cached list itself. A getter never
 * throws: every failure is reported through CommonUtils.ReportException and turned into null or an
 * empty list.
 */
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using Plugin.Connectivity;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JaldeZo.API.Controllers
{
    /// <summary>
    /// Stateless apart from the shared cache, so every member is static and called without an
    /// instance.
    /// </summary>
    public class ConfigurationController
    {
        /// <summary>
        /// The RestClient comes from the ApiClient singleton, so the base address and default
        /// settings used for the request are configured there.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        /// <summary>
        /// Cache shared by every method in this class. It stays null until a fetch succeeds with a
        /// body, and nothing in this class clears it again.
        /// </summary>
        private static ConfigurationModel configuration;

        /// <summary>
        /// Returns the configuration, or null when offline, unauthorized, unsuccessful or failing.
        /// The first successful call with data stores the result in the cache, and later online
        /// calls return the cache without a request.
        /// </summary>
        public static async Task<ConfigurationModel> GetConfiguration()
        {
            try
            {
                // The connectivity check comes before the cache check. While offline this method
                // returns null even if the cache is filled, but the getters below still serve the
                // cache because they read the field directly.
                if (CrossConnectivity.Current.IsConnected)
                {
                    // When the cache is empty the request is sent again on each call, so a failed
                    // or empty response is retried the next time.
                    if (configuration == null)
                    {
                        var request = new RestRequest(Constants.ConfigurationUrl);
                        var response = await client.ExecuteGetAsync<ConfigurationModel>(request);
                        // A 401 response returns null and leaves the cache unset, so no partial
                        // data is kept.
                        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            return null;
                        }
                        else if (!response.IsSuccessful)
                        {
                            // Any other non-success status, including transport failures that
                            // RestSharp reports through IsSuccessful, returns null as well.
                            return null;
                        }
                        else if (response.Data != null)
                        {
                            // The cache is assigned before the DataManager inserts. If an insert
                            // throws, the catch below returns null, but the cache keeps the new
                            // data and later calls return it.
                            configuration = response.Data;
                            // Each list is passed to the DataManager for its element type. Genders
                            // are stored as ActionItemStatus entries.
                            DataManager<ActionItemStatus>.Instance.Insert(configuration.Genders);
                            DataManager<Country>.Instance.Insert(configuration.Countries);
                            DataManager<UaeArea>.Instance.Insert(configuration.UaeAreas);
                            DataManager<City>.Instance.Insert(configuration.Cities);
                            // Emirates and passport issue places share the element type
                            // AssessmentSpecification, so both go to the same DataManager
                            // instance.
                            DataManager<AssessmentSpecification>.Instance.Insert(configuration.Emirates);
                            DataManager<AssessmentSpecification>.Instance.Insert(configuration.PassportIssuePlaces);
                        }
                        // On success with an empty body, Data is null, so null is returned and the
                        // cache stays unset.
                        return response.Data;
                    }
                    else
                    {
                        // Cache hit: no request is sent, so the server is asked only once per
                        // process.
                        return configuration;
                    }
                }
                else
                {
                    // Offline with an empty cache: callers see the same null as for a failed
                    // request.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request, deserialization or inserts are reported here
                // instead of reaching the caller.
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the countries whose AttestationId is set, ordered by Name. For example, [B
        /// (AttestationId 3), A (none), C (AttestationId 5)] gives [B, C]. A null or empty country
        /// list gives an empty list.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForAttestation()
        {
            try
            {
                // Cached path: the list is read without any connectivity check.
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.AttestationId != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    // After a fresh fetch, Countries is not null-checked. If it is null, the Where
                    // call throws, the exception is reported, and the catch returns an empty list.
                    return configuration.Countries.Where(x => x.AttestationId != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Same flow as GetCountriesForAttestation, but it keeps the countries whose EquivalencyId
        /// is set, ordered by Name.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForEquivalency()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.EquivalencyId != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.Where(x => x.EquivalencyId != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Same flow, keeping the countries with a non-null Cccid, ordered by Name.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForCcc()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.Cccid != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.Where(x => x.Cccid != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Same flow, keeping the countries with a non-null Pesid, ordered by Name.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForPes()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.Pesid != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.Where(x => x.Pesid != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Same flow, keeping the countries with a non-null NapoId, ordered by Name.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForNapo()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.NapoId != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.Where(x => x.NapoId != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }

        /// <summary>
        /// Same flow, keeping the countries with a non-null Emsatid, ordered by Name.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForEmsat()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.Emsatid != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.Where(x => x.Emsatid != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Filters on NapoId, just as GetCountriesForNapo does, so the two methods return the same
        /// countries in the same order.
        /// </summary>
        public static async Task<List<Country>> GetCountriesForScholarship()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.Where(x => x.NapoId != null).OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.Where(x => x.NapoId != null).OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Returns every country ordered by Name. The result is a new list, so callers can change
        /// it without touching the cache.
        /// </summary>
        public static async Task<List<Country>> GetCountries()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Countries != null && configuration.Countries.Count > 0)
                    {
                        return configuration.Countries.OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<Country>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Countries.OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<Country>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<Country>();
            }
        }
        /// <summary>
        /// Returns the genders in server order, with no sorting.
        /// </summary>
        public static async Task<List<ActionItemStatus>> GetGenders()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Genders != null && configuration.Genders.Count > 0)
                    {
                        // The cached list itself is returned rather than a copy, so changes a
                        // caller makes to it show up in later calls.
                        return configuration.Genders;
                    }
                    else
                    {
                        return new List<ActionItemStatus>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    // After a fresh fetch this returns Genders as is, so a null list reaches the
                    // caller as null instead of an empty list.
                    return configuration.Genders;
                }
                else
                {
                    return new List<ActionItemStatus>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<ActionItemStatus>();
            }
        }
        /// <summary>
        /// Returns the UAE areas as a new list ordered by Name, or an empty list when they are
        /// missing or loading fails.
        /// </summary>
        public static async Task<List<UaeArea>> GetUaeAreas()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.UaeAreas != null && configuration.UaeAreas.Count > 0)
                    {
                        return configuration.UaeAreas.OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<UaeArea>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.UaeAreas.OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<UaeArea>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<UaeArea>();
            }
        }
        /// <summary>
        /// Returns the cities as a new list ordered by Name, following the same cache-then-fetch
        /// flow as the country getters.
        /// </summary>
        public static async Task<List<City>> GetCities()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Cities != null && configuration.Cities.Count > 0)
                    {
                        return configuration.Cities.OrderBy(x => x.Name).ToList();
                    }
                    else
                    {
                        return new List<City>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Cities.OrderBy(x => x.Name).ToList();
                }
                else
                {
                    return new List<City>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<City>();
            }
        }
        /// <summary>
        /// Returns the emirates ordered by Name. Unlike the methods above, the cached branch has no
        /// else of its own and falls through to the shared empty-list return.
        /// </summary>
        public static async Task<List<AssessmentSpecification>> GetEmirates()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.Emirates != null && configuration.Emirates.Count > 0)
                    {
                        return configuration.Emirates.OrderBy(x => x.Name).ToList();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.Emirates.OrderBy(x => x.Name).ToList();
                }
                // This return covers two cases: a cached configuration with no emirates, and a
                // fetch that returned null.
                return new List<AssessmentSpecification>();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<AssessmentSpecification>();
            }
        }
        /// <summary>
        /// Returns the passport issue places in server order, with no sorting.
        /// </summary>
        public static async Task<List<AssessmentSpecification>> GetPassportIssuePlaces()
        {
            try
            {
                if (configuration != null)
                {
                    if (configuration.PassportIssuePlaces != null && configuration.PassportIssuePlaces.Count > 0)
                    {
                        // As with Genders, this is the cached list itself, and after a fresh fetch
                        // a null list is passed back unchanged.
                        return configuration.PassportIssuePlaces;
                    }
                    else
                    {
                        return new List<AssessmentSpecification>();
                    }
                }
                else if (await GetConfiguration() != null)
                {
                    return configuration.PassportIssuePlaces;
                }
                else
                {
                    return new List<AssessmentSpecification>();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return new List<AssessmentSpecification>();
            }
        }
    }
}
