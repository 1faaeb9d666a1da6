/*
 * Runs one step of a form as a modal page and submits it. The constructor resolves the view model
 * from the app container, hands it the attestations model, picks the layout direction from the
 * saved language and defaults the gender to 1. Continue fills the model from the inputs, validates
 * it and sends it through CallApi.Inquiries on a background task. On success it opens
 * HappinessMeterView with the returned application id; otherwise it shows an error alert. Back
 * navigation also fills the model before closing the page, and the radio buttons keep genderId at
 * 1 or 2.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HigherEducationStep3 : ContentPage
    {
        protected INavigationService NavigationService { get; set; }

        public HigherEducationStep3(Model.AttestationsModel Model)
        {
            // BindingContext and _Model are both set before InitializeComponent, so the XAML loads
            // with the view model and its model already in place.
            HigherEducationStep3ViewModel vm = AppClient.CurrentContainer.Resolve<HigherEducationStep3ViewModel>();
            BindingContext = vm;
            (BindingContext as HigherEducationStep3ViewModel)._Model = Model;
            InitializeComponent();

                // Only "ar" gives right-to-left; any other saved language, including none, gives
                // left-to-right.
                FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;


            SetinitContent();
        }

        /// <summary>
        /// Starts at 1, the same value Male_Clicked sets when its button is checked.
        /// </summary>
        void SetinitContent()
        {
            (BindingContext as HigherEducationStep3ViewModel).genderId = 1;
        }

        private void Contine_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The loading indicator is shown on the main thread. The work then runs on
                // Task.Run so the network call does not block the UI, and each UI action inside it
                // goes back through BeginInvokeOnMainThread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Show();
                });
                Task.Run(() =>
                {
                    string ErrorMessage = "";


                    (BindingContext as HigherEducationStep3ViewModel).FillModel();
                    // FillModel runs first so validation checks the current inputs. On failure
                    // ValidateControls supplies the text shown in the alert.
                    if ((BindingContext as HigherEducationStep3ViewModel).ValidateControls(out ErrorMessage))
                    {

                        // The call is synchronous inside the background task. A null result is
                        // reported as a connection error rather than a server error.
                        ApiResult Return = CallApi.Inquiries((BindingContext as HigherEducationStep3ViewModel)._Model);
                        if (Return != null)
                        {
                            if (Return.status == "Success")
                            {

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Passes the fixed code along with the application id from the
                                    // response.
                                    await Navigation.PushModalAsync(new HappinessMeterView("6589", Return?.applicationId));
                                });
                                CallApi.Hide();

                            }
                            else
                            {
                                // Takes the first error's message in Arabic or English to match
                                // the saved language. A null anywhere along the chain falls back
                                // to FailMessage.
                                ErrorMessage = (Settings.SavedLanguage == "ar" ? Return.errors?.FirstOrDefault()?.errorMessages?.ar : Return.errors?.FirstOrDefault()?.errorMessages?.en) ?? JaldeZo.Resources.ApplicationResource.FailMessage;
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, ErrorMessage, JaldeZo.Resources.ApplicationResource.OK);
                                });
                            }

                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.ConnectionError, JaldeZo.Resources.ApplicationResource.OK);
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, ErrorMessage, JaldeZo.Resources.ApplicationResource.OK);
                        });
                    }
                    // Runs after every branch, so the indicator is hidden whether the submission
                    // succeeded, failed or never passed validation.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CallApi.Hide();
                    });
                });

            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Saves the inputs into the model, then closes the page itself. Returning true stops the
        /// platform's own back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                (BindingContext as HigherEducationStep3ViewModel).FillModel();
            }
            catch (Exception ex)
            {

            }
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Does the same save-and-close as the back button, without a return value.
        /// </summary>
        private void Contine_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as HigherEducationStep3ViewModel).FillModel();
            }
            catch (Exception ex)
            {

            }
            Navigation.PopModalAsync();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Passes the vertical scroll offset to the header as a float. If that throws, the
                // header is reset to offset 0.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);

                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Mirrors Female_Clicked: a checked Male gives 1 and an unchecked one gives 2. A sender
        /// that is not an InputKit RadioButton changes nothing.
        /// </summary>
        private void Male_Clicked(object sender, EventArgs e)
        {
            var radioButton = (sender as Plugin.InputKit.Shared.Controls.RadioButton);

            if (radioButton != null)
            {
                if (radioButton.IsChecked)
                {
                    (BindingContext as HigherEducationStep3ViewModel).genderId = 1;

                }
                else
                {
                    (BindingContext as HigherEducationStep3ViewModel).genderId = 2;

                }
            }

        }

        /// <summary>
        /// A checked Female gives 2 and an unchecked one gives 1.
        /// </summary>
        private void Female_Clicked(object sender, EventArgs e)
        {
            var radioButton = (sender as Plugin.InputKit.Shared.Controls.RadioButton);

            if (radioButton != null)
            {
                if (radioButton.IsChecked)
                {
                    (BindingContext as HigherEducationStep3ViewModel).genderId = 2;

                }
                else
                {
                    (BindingContext as HigherEducationStep3ViewModel).genderId = 1;

                }
            }
        }

        private void Entryphone_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops any text-to-speech still playing when the page is left.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Also stops speech when the page appears, so audio from the previous page does not
            // carry over.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
