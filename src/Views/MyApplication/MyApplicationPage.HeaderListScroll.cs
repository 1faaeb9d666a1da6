/*
 * Keeps the header strip in step with the selection: when the header list's view changes, it
 * scrolls the strip, animated, so the view model's SelectedHeader sits at its start.
 */
using Flurl.Util;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Helper = JaldeZo.Helpers.CommonUtils;

namespace JaldeZo.Views.MyApplication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyApplicationPage : ContentPage
    {
        #region Privates Fields
        private async void HeaderList_ViewChanged(object sender, EventArgs e)
        {
            try
            {
                // Exceptions are reported and swallowed here, because one escaping an async void
                // handler would bring the app down.
                index = _myApplicationViewModel.HeaderList.IndexOf(_myApplicationViewModel.SelectedHeader);
                this.headerList.ScrollTo(index,-1, ScrollToPosition.Start, true);
            }
            catch(Exception ex)
            {
                Helper.ReportException(ex);
            }

        }
        #endregion
    }
}
