/*
 * Fetches lookup entries of a requested type from two API groups and returns the list member of
 * each response. Both methods follow one pattern: a missing response or any exception yields null,
 * and CallApi.Hide runs afterwards in every case.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldeZo
{
    public class LookupsBL
    {
        public async Task<List<lookup>> Attestations_GetLookup(string lookupType)
        {
            List<lookup> response = null;
            try
            {
                // The CallApi call is synchronous, and a null response leaves response at its
                // initial null.
                var result = CallApi.Attestations_GetLookup(lookupType);
                if (result != null)
                {
                    response = result.list;
                }
            }
            catch (Exception)
            {
                response = null;
            }
            finally
            {
                // Because Hide sits in finally, it runs after success, after a null response and
                // after an exception alike.
                CallApi.Hide();
            }
            return response;
        }

        public async Task<List<lookup>> EduIns_GetLookup(string lookupType)
        {
            List<lookup> response = null;
            try
            {
                var result = CallApi.EduIns_GetLookup(lookupType);
                if (result != null)
                {
                    response = result.list;
                }
            }
            catch (Exception)
            {
                response = null;
            }
            finally
            {
                CallApi.Hide();
            }
            return response;
        }

    }
}
