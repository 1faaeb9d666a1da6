/*
 * Holds a no-op constructor and three static methods, PrivacyPolicy, TermsAndConditions and
 * OpenData, whose bodies are empty, so calling any of them has no effect.
 */
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using Plugin.Connectivity;
using RestSharp;

namespace JaldeZo.API.Controllers
{
    public class StaticResourcesController
    {
        public StaticResourcesController()
        {

        }

        public static void PrivacyPolicy()
        {

        }

        public static void TermsAndConditions()
        {

        }
        public static void OpenData()
        {

        }
    }
}
