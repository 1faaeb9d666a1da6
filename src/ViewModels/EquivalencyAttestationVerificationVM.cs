/*
 * Takes a document number and a verification number, checks both, sends them for verification, and
 * then either reports that the certificate was not found or opens the returned file in a modal
 * viewer. Submit drives the flow. ValidateData stops at the first bad field and shows a localized
 * message through ShowValidationError. A loading indicator is shown around the Verify call, and
 * OpenDocument picks image or file display mode from the returned file name's extension. Back pops
 * the current modal page; close goes back to the root modal.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.VerifyCertificateAuthenticity;
using JaldeZo.Resources;
using Prism.Navigation;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public class EquivalencyAttestationVerificationVM : newBaseViewModel
    {
        private string _documentNumber;
        private string _verificationNumber;

        public EquivalencyAttestationVerificationVM(string title)
        {
            Title = title;
            // Commands are created in the constructor, so they exist before any view binds to
            // them.
            SetupCommands();
        }

        public ICommand BackButtonCommand { get; set; }
        public ICommand CloseServiceCommand { get; set; }
        public ICommand SubmitCommand { get; set; }


        public string DocumentNumber
        {
            get => _documentNumber;
            set
            {
                this.SetProperty(ref this._documentNumber, value);
            }
        }

        public string VerificationNumber
        {
            get => _verificationNumber;
            set
            {
                this.SetProperty(ref this._verificationNumber, value);
            }
        }

        private void SetupCommands()
        {
            BackButtonCommand = new Command(GoToPreviousPage);
            CloseServiceCommand = new Command(CloseServiceMethod);
            // Wraps the Task-returning Submit so it fits the plain Action the Command expects.
            SubmitCommand = new Command(async () => await Submit());
        }

        private async Task Submit()
        {
            // Invalid input returns before the loading indicator is shown, so no Hide call is
            // needed on that path.
            if (!ValidateData())
                return;
            CallApi.Show();
            var responseModel = await VerifyCertificateAuthenticityController.Verify(_documentNumber, _verificationNumber);
            CallApi.Hide();
            // A response with IsValid false only shows the not-found error; nothing is opened.
            if (!responseModel.IsValid)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.CertificateNotFound, ApplicationResource.OK);
            }
            else
            {
                await OpenDocument(responseModel);

            }
        }

        private bool ValidateData()
        {
            // The document number is checked first, so when both fields are invalid only the
            // document-number message appears.
            if (!ValidationUtils.IsValidNumber(DocumentNumber))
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

        private async Task OpenDocument(VerifyCertificateAuthenticityResponseModel responseModel)
        {
            // The extension is lower-cased before comparing. For example, "cert.JPG" gives ".jpg"
            // and opens as an image, while "cert.pdf" or any other extension opens as a file.
            var extention = Path.GetExtension(responseModel.FileName);
            var fileType = ServiceFileType.file;
            if (extention.ToLower() == ".jpg" || extention.ToLower() == ".png" || extention.ToLower() == ".jpeg")
            {
                fileType = ServiceFileType.image;
            }
            await Navigation.PushModalAsync(new PDFViewAndDownload(responseModel.FileName, responseModel.Base64, fileType));
        }

        private void ShowValidationError(string fieldName)
        {
            // Word order depends on the saved language. For field text X, "en" builds Valid + " "
            // + X, and any other language builds X + " " + Valid.
            var message = Helpers.Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + fieldName : fieldName + " " + ApplicationResource.Valid;
            // The alert is not awaited, so ValidateData returns false while the alert is still
            // showing.
            Helpers.CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, $"{ApplicationResource.GmMessage} {message}", ApplicationResource.OK);
        }

        private async void GoToPreviousPage(object step)
        {
            // The step argument is ignored; this only pops the top modal page.
            await Navigation.PopModalAsync();
        }

        private void CloseServiceMethod()
        {
            App.PopToRootModal();
        }
    }
}
