/*
 * Modal page that mirrors its layout for Arabic, closes on the back tap, and stops any
 * text-to-speech when it leaves the screen.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class FinancialTransactionsPage : ContentPage
    {
        public FinancialTransactionsPage()
        {
            InitializeComponent();

            // Set only at construction, so a language change affects only pages created
            // afterwards.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping here rather than in the back handler also covers other ways of leaving the
            // page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
