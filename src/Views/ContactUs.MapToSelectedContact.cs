/*
 * Recenters the page's map on the view model's selected contact, showing a three-mile radius
 * around its latitude and longitude.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace JaldeZo.Views
{
    public partial class ContactUs : ContentPage
    {
        private void OnContactSelected(ContactUsViewModel sender)
        {
            // Exceptions from reading the contact or moving the map are reported, not propagated
            // from the handler.
            try
            {
                mapcontrol.MoveToRegion(MapSpan.FromCenterAndRadius(
                                            new Position(vm.SelectedContact.Coordinate.Lat,
                                                         vm.SelectedContact.Coordinate.Lng), Distance.FromMiles(3)));

            }
            catch (System.Exception e)
            {
                CommonUtils.ReportException(e);
            }
        }
    }
}
