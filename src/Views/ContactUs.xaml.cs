/*
 * Code-behind for a contact page. The constructor resolves its navigation service and view model
 * from the app container, binds the view model, then sets flow direction and label alignment from
 * the saved language and platform. A "refreshmap" message from the view model recenters the map on
 * the selected contact. Tap handlers close the page, open email pages modally or share the
 * address. Scrolling nudges the scroll view's top margin.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Models;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUs : ContentPage
    {
        PageNavigationService _Pagenavigationservice;
        ContactUsViewModel vm;

        public ContactUs()
        {

            // BindingContext is set before InitializeComponent, so the XAML's bindings resolve
            // against vm as elements are created.
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            vm = AppClient.CurrentContainer.Resolve<ContactUsViewModel>();
            BindingContext = vm;
            InitializeComponent();
            // Starts at the same -10 margin that ScrollView_Scrolled restores when the offset
            // rounds to zero.
            scroll_view.Margin = new Thickness(0, -10, 0, 0);

            // Only the saved value "ar" selects right-to-left; any other language lays out
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            var pxSize = Device.Info.PixelScreenSize;
            if (Helpers.Settings.SavedLanguage == "ar")
            {
                // Alignment is set only for iOS and Android, so any other platform keeps the XAML
                // defaults.
                switch (Device.RuntimePlatform)
                {
                    case "iOS":
                        {
                            txtaddress.HorizontalTextAlignment = TextAlignment.End;
                            txtemail.HorizontalTextAlignment = TextAlignment.End;
                            break;
                        }
                    case "Android":
                        {

                            txtaddress.HorizontalTextAlignment = TextAlignment.Start;
                            txtworkhour.HorizontalTextAlignment = TextAlignment.Start;
                            txtemail.HorizontalTextAlignment = TextAlignment.End;

                            break;
                        }
                }
            }
            else
            {
                switch (Device.RuntimePlatform)
                {
                    case "iOS":
                        {
                            txtaddress.HorizontalTextAlignment = TextAlignment.Start;
                            txtworkhour.HorizontalTextAlignment = TextAlignment.Start;
                            break;
                        }
                    case "Android":
                        {
                            txtaddress.HorizontalTextAlignment = TextAlignment.Start;
                            txtworkhour.HorizontalTextAlignment = TextAlignment.Start;
                            break;
                        }
                }
            }

            // Each "refreshmap" sent by a ContactUsViewModel centers the map on the selected
            // contact's coordinates with a 3-mile radius.
            MessagingCenter.Subscribe<ContactUsViewModel>(this, "refreshmap", (sender) =>
            {

                try
                {
                    mapcontrol.MoveToRegion(MapSpan.FromCenterAndRadius(
  new Position(vm.SelectedContact.Coordinate.Lat, vm.SelectedContact.Coordinate.Lng), Distance.FromMiles(3)));

                }
                catch (Exception ex)
                {
                    // A failure, such as a missing SelectedContact or Coordinate, is reported
                    // rather than thrown from the message callback.
                    CommonUtils.ReportException(ex);
                }
            });

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// This handler and the next push the same email page, differing only in the title resource
        /// and the integer passed.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new ContactUsUsingEmail(JaldeZo.Resources.ApplicationResource.ContactTheMinisters.ToString(),0));
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new ContactUsUsingEmail(JaldeZo.Resources.ApplicationResource.ContactUs.ToString(),1));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Speech is stopped both on appearing and on disappearing, so narration started
            // elsewhere does not continue over this page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
            
        }

        async void Share_Tapped(object sender, EventArgs e)
        {
            // The shared text is the address and working hours, each on its own line.
            var message = new ShareTextRequest
            {
                Text = txtaddress.Text + "\n" + txtworkhour.Text,
                Title = JaldeZo.Resources.ApplicationResource.ContactUs,

            };
            await Xamarin.Essentials.Share.RequestAsync(message);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Convert.ToInt16 rounds to the nearest even value, so ScrollY 0.5 gives 0 and keeps
            // -10, while 0.6 gives 1 and switches to -18.
            var result = Convert.ToInt16(e.ScrollY);

            if (result == 0)
            {
                scroll_view.Margin = new Thickness(0, -10, 0, 0);
            }
            else
            {
                scroll_view.Margin = new Thickness(0, -18, 0, 0);
            }
        }
    }
}
