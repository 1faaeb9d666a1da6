/*
 * Holds a lookups web-request dependency, using the ILookupsWebRequests passed in or, when none is
 * given, the shared LookupsWebRequests.Instance.
 */
using JaldeZo.Model;
using Xamarin.Essentials;
using JaldeZo.Interfaces;
using JaldeZo.Helpers;
using JaldeZo.WebRequests;
using Xamarin.Forms;
using Prism.Services;
using Prism.Navigation;
using JaldeZo.Abstractions.WebRequestAbstractions;

namespace JaldeZo.ViewModels
{
    public class SharedProfileDataViewModel : newBaseViewModel
    {
        private ILookupsWebRequests _lookupsWebRequests;

        public SharedProfileDataViewModel(ILookupsWebRequests lookupsWebRequests = null)
        {
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
        }
    }
}
