/*
 * Builds a contact page whose text, minister section and send command depend on the type argument.
 * Type 1 shows the contact-us text and hides MinisterGrid; any other value shows the ministers
 * text and the grid. The send tap binds to Send_tap only when type is 0, and to Send_tapMinistry
 * otherwise. Text-to-speech is stopped whenever the page appears or disappears.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Models;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsUsingEmail : ContentPage
    {

   
        public ContactUsUsingEmail(string Header = "", int type = 0)
        {
            // The view model is set as BindingContext before InitializeComponent, so the XAML
            // bindings resolve against it as the page loads.
            var vm = AppClient.CurrentContainer.Resolve<ContactUsUsingEmailViewModel>();
            BindingContext = vm;
            InitializeComponent();
            if (type == 1)
            {
                bodyContactUs.Text = ApplicationResource.contactUslbl;
                MinisterGrid.IsVisible = false;
                txttype.Text = "1";
            }
            else
            {
                bodyContactUs.Text = ApplicationResource.contactTheMinisterslbl;
                MinisterGrid.IsVisible = true;
                txttype.Text = "0";
            }
            lblHeader.Text = Header;
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Copies the checkbox state into the view model once, at construction; later toggles
            // are not copied here.
            if (checkBox.IsChecked)
            {
                vm.checkBox = true;
            }
            else
            {
                vm.checkBox = false;
            }
            if (type == 0)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The path is resolved against the recognizer's inherited BindingContext, which is
                // the view model.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "Send_tap");
                btnSend.GestureRecognizers.Add(tapGestureRecognizer);
            }
            else
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "Send_tapMinistry");
                btnSend.GestureRecognizers.Add(tapGestureRecognizer);
            }



        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Pops the modal stack, so the page is expected to be pushed modally.
            await Navigation.PopModalAsync();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
       
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        #region event handlers

        private void OnScrollEventHandler(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Passes the vertical offset to the header. Failures are logged and swallowed, so
                // scrolling carries on.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }
        #endregion
    }
}
