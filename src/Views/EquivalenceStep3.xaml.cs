/*
 * Drives a Xamarin.Forms page whose constructor sets up the attachment list template, layout
 * direction, view model binding and a service-dependent title, then reacts to events. Scrolling
 * passes the vertical offset to the header view, the back tap pops the modal page, and leaving the
 * page stops text-to-speech.
 */
using System.Diagnostics.Contracts;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.Settings.Abstractions;
using Prism.Services;
using SkiaSharp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    /// <summary>
    /// Represents the equivalence step 3 view.
    /// </summary>
    public partial class EquivalenceStep3 : BaseView
    {
        /// <summary>
        /// Holds the view model passed to the constructor, which is the step 1 view model type.
        /// </summary>
        private EquivalenceStep1ViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:JaldeZo.Views.EquivalenceStep3"/> class.
        /// </summary>
        /// <param name="vm">The Equivalence view model.</param>
        /// <param name="serviceid">The Equivalence Service Id.</param>
        public EquivalenceStep3(EquivalenceStep1ViewModel vm, int serviceid)
        {
            InitializeComponent();
            ListLayout.ItemTemplate = CreateAttachmentTemplate();
            // Only a saved language of "ar" gives right-to-left layout; any other value gives
            // left-to-right.
            this.FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
            _vm = vm;
            // A service id of 12 shows the equivalence certificate title; any other id, such as 5,
            // shows the general education title.
            titeltext.Text = serviceid == 12 ? JaldeZo.Resources.ApplicationResource.equivalencecertificate : JaldeZo.Resources.ApplicationResource.CertificateequivalencyGeneralEducation;
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop task is not awaited, so only its faulted state at the moment of the call is
            // written.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);

            }
            catch (Exception ex)
            {
                // If the offset update throws, the header corner is reset with an offset of zero.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        private void Attachphoto_Tapped(object sender, EventArgs e)
        {

        }

        private async void getPhotoAsync()
        {

        }

        private void Txt_gradyear_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech when the page leaves the screen so playback does not continue behind
            // other pages.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
