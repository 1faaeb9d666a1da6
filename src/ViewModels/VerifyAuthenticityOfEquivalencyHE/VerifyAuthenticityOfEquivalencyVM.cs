/*
 * Backs a form that checks whether an equivalency certificate is authentic: the user enters a
 * document number and a verification number, Submit validates them locally, queries the
 * equivalency API, and opens the returned certificate as a PDF. Commands are created once in the
 * constructor. Back and close actions pop one modal page or the whole modal stack.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.EquivalencyHE;
using JaldeZo.Resources;

namespace JaldeZo.ViewModels.VerifyAuthenticityOfEquivalencyHE
{
    /// <summary>
    /// Plain class without change notification, so bound properties only flow from the view into
    /// these properties, not back.
    /// </summary>
    public class VerifyAuthenticityOfEquivalencyVM
    {
        #region ----------- Commands -----------

        public ICommand BackButtonCommand { get; set; }
        public ICommand CloseServiceCommand { get; set; }
        public ICommand SubmitCommand { get; set; }

        #endregion

        #region ----------- Properties -----------

        public string Title { get; set; }
        public string DocumentNumber { get; set; }
        public string VerificationNumber { get; set; }

        #endregion

        #region ----------- Constructor -----------

        public VerifyAuthenticityOfEquivalencyVM(string title)
        {
            Title = title;
            SetupCommands();
        }

        #endregion

        #region ----------- Private functions -----------

        /// <summary>
        /// Setting up all commands
        /// </summary>
        private void SetupCommands()
        {
            BackButtonCommand = new Command(GoToPreviousPage);
            CloseServiceCommand = new Command(CloseServiceMethod);
            // Wrapped in a lambda because Submit returns a Task and Command takes a plain action.
            SubmitCommand = new Command(async () => await Submit());
        }

        /// <summary>
        /// Responsible for submission new request
        /// </summary>
        private async Task Submit()
        {
            // Validation runs before the loader is shown, so invalid input never triggers a
            // network call.
            if (!ValidateData())
            {
                return;
            }

            CallApi.Show();

            var isDataValid = await EquivalencyHEController.VerifyIssueCertificate(DocumentNumber, VerificationNumber);

            CallApi.Hide();

            // A null response also fails this check, because the null-conditional yields null,
            // which is not equal to 200.
            if (isDataValid?.Status_id != 200)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.CertificateNotFound, ApplicationResource.OK);
                return;
            }

            // Only the first certificate item is opened; any further items are ignored.
            OpenDocument(isDataValid.CertificateDetailsItems[0]);
        }

        /// <summary>
        /// Responsible for validation each fields
        /// </summary>
        private bool ValidateData()
        {
            // Fields are checked in order and the first failure stops validation, so at most one
            // alert is shown per submit.
            if (!ValidationUtils.IsValidEquivalencyDocumentNumber(DocumentNumber))
            {
                ShowValidationError(ApplicationResource.DocumentNumber);
                return false;
            }

            if (!ValidationUtils.IsValidNumber(VerificationNumber))
            {
                ShowValidationError(ApplicationResource.VerificationNumber);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Open document in new page
        /// </summary>
        private async void OpenDocument(CertificateDetailsItem certificate)
        {
            // The Unix-seconds suffix gives each opened certificate its own file name.
            await Application.Current.MainPage.Navigation.PushModalAsync(new PDFViewAndDownload($"Certificate{DateTimeOffset.Now.ToUnixTimeSeconds()}.pdf", certificate.Certificate));
        }

        /// <summary>
        /// Display validation error alert for a given field name
        /// </summary>
        private void ShowValidationError(string fieldName)
        {
            // In English the word "valid" goes before the field name; in any other saved language
            // it follows it.
            var message = Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {fieldName}"
                : $"{fieldName} {ApplicationResource.Valid}";

            // The alert is not awaited, so ValidateData returns false while the alert is still
            // showing.
            CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, $"{ApplicationResource.GmMessage} {message}", ApplicationResource.OK);
        }

        #endregion

        #region ----------- Command Methods -----------

        /// <summary>
        /// Responsible for closing current window
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            // Pops just this modal page, with the default animation.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Responsible for closing the service
        /// </summary>
        private void CloseServiceMethod()
        {
            App.PopToRootModal();
        }

        #endregion
    }
}
