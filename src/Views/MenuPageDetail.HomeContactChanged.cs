/*
 * Shows the view model's selected home contact on the page. The map is recentred on the contact's
 * coordinates with a three-mile radius, and its first pin is replaced by one labelled with the
 * city. The address, working-hour, phone and e-mail labels and the city picker title are then
 * refreshed from the view model. These are the same steps as the "refreshmaphome" handler set up
 * in the page constructor, and any exception goes to CommonUtils.ReportException instead of
 * escaping.
 */
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using System;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PlatformConfiguration;
using System.Net.Mail;

namespace JaldeZo.Views
{
    public partial class MenuPageDetail : ContentPage, IPageLifeCycle
    {
        private void OnHomeContactChanged(MenuPageDetailViewModel sender)
        {
            try
            {
                if (vm != null)
                {
                    if (vm.SelectedHomeContact != null)
                    {
                        mapcontrol.MoveToRegion(MapSpan.FromCenterAndRadius(
                                 new Position(vm.SelectedHomeContact.Coordinate.Lat, vm.SelectedHomeContact.Coordinate.Lng), Distance.FromMiles(3)));

                        Pin pin = new Pin
                        {
                            Label = vm.SelectedHomeContact?.CityName,
                            Position = new Position(vm.SelectedHomeContact.Coordinate.Lat, vm.SelectedHomeContact.Coordinate.Lng)
                        };

                        // Only the pin at index 0 is dropped, so a map holding one pin ends with
                        // exactly one, and an empty map simply gets the new pin.
                        if (mapcontrol.Pins.Count > 0)
                        {
                            mapcontrol.Pins.RemoveAt(0);
                        }
                        mapcontrol.Pins.Add(pin);

                        // An empty address or e-mail leaves the label's previous text in place,
                        // while working hours and phone are overwritten even when empty.
                        if (!string.IsNullOrEmpty(vm.AddressText))
                        {
                            txtaddress.Text = vm.AddressText;
                        }

                        txtworkhour.Text = vm.WorkingHour;
                        vm.Direction = vm.Direction;
                        txtphone.Text = vm.Phone;

                        if (!string.IsNullOrEmpty(vm.Email))
                        {
                            txtmail.Text = vm.Email;
                        }
                        city_picker.Title = vm.CitypickerTitle;
                        city_picker.TextColor = Color.Black;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
