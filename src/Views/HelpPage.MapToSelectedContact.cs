/*
 * Recenters the map on the selected contact's coordinates, showing a three-mile radius, and passes
 * any exception to the shared reporter instead of letting it escape.
 */
using JaldeZo.ViewModels;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.UiModels;
using JaldeZo.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
	public partial class HelpPage : ContentPage
	{
		private void MoveMapToSelectedContact(HelpViewModel sender)
		{
			try
			{
				// With no contact selected, the map keeps its current region.
				if(vm.SelectedContact!=null)
				{
					mapcontrol.MoveToRegion(MapSpan.FromCenterAndRadius(
					new Position(vm.SelectedContact.Coordinate.Lat, vm.SelectedContact.Coordinate.Lng)
					, Distance.FromMiles(3))); 
				}

			}
			catch (Exception ex)
			{
				CommonUtils.ReportException(ex);
			}
		}
	}
}
