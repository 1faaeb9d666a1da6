/*
 * Wraps CallApi service-catalog requests. Each method fetches one result, maps it to the shape its
 * caller needs, and queues CallApi.Hide on the main thread once the request ends. Two methods call
 * CallApi.Show first and run their work inside Task.Run. Exceptions are swallowed and become null,
 * while a null API result becomes either null or an empty list depending on the method.
 */
using JaldeZo.API.Model;
using JaldeZo.Helpers.ModelConverters;
using JaldeZo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JaldeZo
{
    public class ServiceCatalogBL
    {
        /// <summary>
        /// Returns the API result object itself, and both a null result and an exception produce
        /// null.
        /// </summary>
        public async Task<NumberOfUserModel> GetNumberOfUserAsync(string url)
        {
            try
            {
                var result = CallApi.GetNumberOfUser(url);
                if (result == null)
                    return null;

                return result;
            }
            catch (Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
                return null;
            }
            finally
            {
                // Hide touches the UI, so it is marshalled to the main thread.
                // BeginInvokeOnMainThread only queues the call, so Hide may run after this method
                // has already returned.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
            }
        }

        public async Task<SubServiceDetails> GeAServiceCatalogAsync(int ID)
        {
            try
            {
                var result = CallApi.GetServiceCatalog(ID);
                if (result == null)
                    return null;

                // Only the subServiceDetails part of the catalog response is handed back to the
                // caller.
                return result.subServiceDetails;
            }
            catch (Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
                return null;
            }
            finally
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
            }
        }

        public async Task<List<ServiceCatalog>> GetAllSearchServiceCatalogs()
        {
            try
            {
                var result = await CallApi.GetAllSearchServiceCatalog();
                // A null response yields an empty list, but an exception yields null, so callers
                // have to handle both outcomes.
                if (result == null)
                    return new List<ServiceCatalog>();

                // ServiceCatalogConverter.ToModel maps the raw items to ServiceCatalog models, and
                // ToList materialises them before they are returned.
                return ServiceCatalogConverter.ToModel(result.items).ToList<ServiceCatalog>();
            }
            catch (Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
                return null;
            }
            finally
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
            }
        }

        public async Task<List<ServiceCatalogModel>> GetAllAServiceCatalogAsync()
        {
            // Show is called on the calling thread before the work moves into Task.Run, and the
            // matching Hide is queued from the finally block inside the task.
            CallApi.Show();
            return await Task.Run(async () =>
            {
                try
                {

                    ServiceCatalogApiResult result = await CallApi.GetAllServiceCatalog();

                    return new List<ServiceCatalogModel>();
                }
                catch (Exception)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        CallApi.Hide();
                    });
                    return null;
                }
                finally
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        CallApi.Hide();
                    });
                }



            });
        }

        public async Task<List<ServicessLevelModel>> getAllServiceLevel()
        {
            CallApi.Show();
            return await Task.Run(async () =>
            {
                try
                {
                    serviceLevelApiResult result = await CallApi.GetAllServiceCatalogLevel();
                    if (result == null)
                        return new List<ServicessLevelModel>();
                    // The list member of the level response is returned as it is, and a null
                    // result gives an empty list instead.
                    return result.list;
                }
                catch (Exception)
                {
                    // This catch does not queue Hide itself, because the finally block does so on
                    // every path.
                    return null;
                }
                finally
                {

                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        CallApi.Hide();
                    });
                }
            });
        }
    }
}
