/*
 * Shows guidelines in a modal page whose bound AgreeCommand posts a caller-supplied callback to
 * the main thread, while GoBack closes the modal; layout becomes right-to-left when the saved
 * language is "ar".
 */
using JaldeZo.Helpers;
using JaldeZo.Resources;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.Scholarship
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuidelinesPage : ContentPage
    {
        Action _agreeAction;
        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand AgreeCommand => new Command(() => Device.BeginInvokeOnMainThread(_agreeAction));

        public GuidelinesPage(Action agreeAction)
        {
            _agreeAction = agreeAction;

            InitializeComponent();

            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // The page is its own binding context, so the XAML can bind to AgreeCommand.
            BindingContext = this;
        }

        async void GoBack(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
