/*
 * Drives a three-step modal application for a higher-institution license. One instance of this
 * view model is passed into the LicenseHigherInstitutions2 and LicenseHigherInstitutions3 pages,
 * so all steps share the same entered fields, relationship flags and attachment list.
 * ContinueCommand takes a step string: it validates the current step's fields and pushes the next
 * page, and at the last step it posts the collected data. On success it opens a happiness-meter
 * page with the returned application id. Attachments come from the camera, the gallery or the file
 * picker and are held in memory as base64 text.
 */
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using JaldeZo.WebRequests;
using JaldeZo.Enums;
using Prism.Ioc;
using Prism.Unity;
using Prism.Navigation;
using Plugin.Media.Abstractions;
using Plugin.Media;

namespace JaldeZo.ViewModels
{
    public class LicenseHigherInstitutionsVM : newBaseViewModel
    {

        /// <summary>
        /// Holds every field typed across the three steps; GetCreateJsonModel reads the submission
        /// from it.
        /// </summary>
        private ApplicationofLicenseUiModel _EquivalencyAttestationVerification;
        /// <summary>
        /// Shows the relationship-details field and makes RelationshipDetails mandatory at step
        /// three.
        /// </summary>
        private bool _ShowDetailOfContractualRelationship;
        /// <summary>
        /// RadioButtonCommand keeps YesButton and NoButton opposite to each other.
        /// </summary>
        private bool _YesButton;
        private bool _NoButton;
        /// <summary>
        /// Starts non-null. Each item carries base64 content and a file name, and DeleteFromList
        /// uses the file name as the lookup key.
        /// </summary>
        private ObservableCollection<AttachmentJsonModel> _attachments = new ObservableCollection<AttachmentJsonModel>();

        /// <summary>
        /// Falls back to the shared ApplicationofLicenseWebRequest.Instance when the constructor
        /// receives null.
        /// </summary>
        private readonly IApplicationofLicenseWebRequest _applicationofLicenseWebRequest;
        
        public ICommand ContinueCommand { get; set; }
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand UploadFile { get; set; }
        public ICommand DeleteFile { get; private set; }
        public ICommand InstitutionHaveAContractualRelationship { get; private set; }

        /// <summary>
        /// Setters here raise NotifyPropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public ApplicationofLicenseUiModel EquivalencyAttestationVerification
        {
            get { return _EquivalencyAttestationVerification; }
            set
            {
                _EquivalencyAttestationVerification = value;
                NotifyPropertyChanged(nameof(EquivalencyAttestationVerification));
            }
        }

        public bool ShowDetailOfContractualRelationship
        {
            get
            {
                return _ShowDetailOfContractualRelationship;
            }
            set
            {
                _ShowDetailOfContractualRelationship = value;
                NotifyPropertyChanged(nameof(ShowDetailOfContractualRelationship));

            }
        }

        public bool YesButton
        {
            get
            {
                return _YesButton;
            }
            set
            {
                _YesButton = value;
                NotifyPropertyChanged(nameof(YesButton));

            }
        }

        public bool NoButton
        {
            get
            {
                return _NoButton;
            }
            set
            {
                _NoButton = value;
                NotifyPropertyChanged(nameof(NoButton));

            }
        }
        public ObservableCollection<AttachmentJsonModel> Attachments
        {
            get { return _attachments; }
            set
            {
                _attachments = value;
                NotifyPropertyChanged(nameof(Attachments));
            }
        }

        public LicenseHigherInstitutionsVM(string title, IApplicationofLicenseWebRequest applicationofLicenseWebRequest = null)
        {
            _applicationofLicenseWebRequest = applicationofLicenseWebRequest ?? ApplicationofLicenseWebRequest.Instance;
            EquivalencyAttestationVerification = new ApplicationofLicenseUiModel();
            Title = title;
            SetupCommands();
        }

        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            UploadFile = new Command(UploadFileMethod);
            DeleteFile = new Command(DeleteFromList);
            InstitutionHaveAContractualRelationship = new Command(RadioButtonCommand);
        }

        /// <summary>
        /// The parameter "0" selects Yes; any other value selects No. A null parameter throws
        /// inside Equals, which the catch turns into the server-error dialog.
        /// </summary>
        private void RadioButtonCommand(object obj)
        {
            try
            {
                if (obj.Equals("0")) // Yes button selected
                {
                    YesButton = true;
                    NoButton = false;
                    ShowDetailOfContractualRelationship = true;
                    EquivalencyAttestationVerification.IsHasRelationship = true;
                }
                else // NO button is selected
                {
                    YesButton = false;
                    NoButton = true;
                    ShowDetailOfContractualRelationship = false;
                    EquivalencyAttestationVerification.IsHasRelationship = false;
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Acts only when the parameter is a string file name and the user confirms. It removes the
        /// first attachment with that name, so among duplicates only one goes. If no attachment
        /// matches, Remove receives null, returns false and leaves the list unchanged.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {

                if (obj is string id)
                {
                    var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No);
                    if (result)
                    {
                        var item = Attachments?.FirstOrDefault(x => x.fileName == id);
                        Attachments?.Remove(item);
                    }
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }

        }

        private async void UploadFileMethod(object obj)
        {
            try
            {
                // Another file is allowed while the count is 12 or less, so the list can reach 13
                // entries: with 12 present a 13th is added, and with 13 the count-limit alert
                // appears.
                if(Attachments.Count <= 12)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading);

                    // Offers camera, gallery and files. A null or Cancel result clears the busy
                    // state and exits. Any other result, such as OK, matches no branch and only
                    // clears the busy state at the end.
                    string action = await Application.Current.MainPage
                           .DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel,
                               ApplicationResource.ScanDocument, ApplicationResource.Gallery, ApplicationResource.Files);
                    if (action is null
                        || action == ApplicationResource.Cancel)
                    {
                        ChangeBusyStatus(false);
                        return;
                    }

                    if (action == ApplicationResource.ScanDocument) // Take Picture from Camera
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);

                        await CrossMedia.Current.Initialize();

                        var photoOption = new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true,
                        };
                            var photo = await CrossMedia.Current.TakePhotoAsync(photoOption);
                            if (photo is null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }

                            // limit the uploaded size to 1 MB
                            var photoStream = photo.GetStream();
                            // The camera limit is 1048576 bytes (1 MiB); the gallery branch allows
                            // twice that.
                            if (photoStream.Length > 1048576)
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }

                            // The whole image is read into one buffer of the stream's length.
                            // Base64 adds about a third, so a 1048576-byte photo becomes 1398104
                            // characters.
                            byte[] bytes = new byte[photoStream.Length];
                            await photoStream.ReadAsync(bytes, 0, (int)photoStream.Length);
                            var photoBase64 = Convert.ToBase64String(bytes);
                            // The add is posted to the main thread because the bound collection
                            // updates the UI. The stored name is the file part of the photo path.
                            Device.BeginInvokeOnMainThread(() =>
                                Attachments.Add(new AttachmentJsonModel
                                { fileContent = photoBase64, fileName = Path.GetFileName(photo.Path) }));
                            ChangeBusyStatus(false);

                    }
                    else if (action == ApplicationResource.Gallery) // Browse image from File explorer
                    {

                        // Gallery failures are swallowed here: the busy state clears and no dialog
                        // is shown.
                        try
                        {
                            ChangeBusyStatus(true, ApplicationResource.Loading);
                            await CrossMedia.Current.Initialize();
                            var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.Small,

                            });
                            if (photo is null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }



                            var photoStream = photo.GetStream();
                            // 2097152 bytes is 2 MiB, the gallery size limit.
                            if (photoStream.Length > 2097152)
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);

                                return;
                            }

                            byte[] bytes = new byte[photoStream.Length];
                            await photoStream.ReadAsync(bytes, 0, (int)photoStream.Length);
                            var photoBase64 = Convert.ToBase64String(bytes);
                            Device.BeginInvokeOnMainThread(() => Attachments.Add(new AttachmentJsonModel { fileContent = photoBase64, fileName = Path.GetFileName(photo.Path) }));
                            ChangeBusyStatus(false);

                        }
                        catch (Exception)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }

                    }

                    // Browse file from device File Manager
                    else if (action == ApplicationResource.Files)
                    {
                        // PickFile is not awaited, so the busy state clears below as soon as
                        // PickFile reaches its first await, while the picking continues.
                        PickFile();
                    }
                    ChangeBusyStatus(false);
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK);
                }
               
            }
            catch (Exception)
            {
                ChangeBusyStatus(false);
                ShowDialog(ApplicationResource.servererror);
            }

        }
        /// <summary>
        /// A cancelled pick (null) returns silently. The format is checked before encoding, and an
        /// empty base64 result from Filebase64 is reported as a too-large file.
        /// </summary>
        private async void PickFile()
        {

            try
            {
                FileResult fileData = await UploadMedia.PickFile();
                if (fileData is null)
                {
                    return;
                }
                if (UploadMedia.IsValidFormat(fileData))
                {

                    var fileToUpload = await UploadMedia.Filebase64(fileData);
                    if (!string.IsNullOrEmpty(fileToUpload))
                    {
                        Attachments.Add(
                             new AttachmentJsonModel
                             {
                                 fileContent = fileToUpload,
                                 fileName = fileData.FileName
                             });
                    }
                    else
                    {
                        ChangeBusyStatus(false);
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                        return;
                    }
                }
                else
                {
                    ChangeBusyStatus(false);
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK);
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);

            }
        }
        /// <summary>
        /// "FirstStep" asks for exit confirmation before popping the modal page; any other value
        /// pops it directly.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {

                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {

                        await Navigation.PopModalAsync();
                    }

                }
                else
                {
                    await Navigation.PopModalAsync();
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// The confirmation runs on the main thread. Accepting navigates to the absolute
        /// /DashboardPage URI, which in Prism replaces the navigation stack. The catch covers only
        /// the scheduling call, not the awaited work inside the lambda.
        /// </summary>
        private void CloseServiceMethod()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                });
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// "GoToStepTwo" validates the first page, "GoToStepThree" validates the second, and any
        /// other value submits. Each check stops at the first failing field and shows GmMessage
        /// followed by that field's label.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.EducationalInstitutionName))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.EducationalInstitutionName, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.EducationalInstitutionAddress))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.LocationInstitution, ApplicationResource.OK);
                        return;
                    }
                    // The expiration date is a string here, so only emptiness is checked, not the
                    // date format.
                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.LicenseExpirationDate))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.LicenseExpirationDate, ApplicationResource.OK);
                        return;
                    }
                    // Passing this makes the next page bind to the same instance and its data.
                    await Navigation.PushModalAsync(new LicenseHigherInstitutions2(this));
                }

                else if (step.Equals("GoToStepThree"))
                {
                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.ApplicantName))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ApplicantName, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.ApplicantJob))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ApplicantJob, ApplicationResource.OK);
                        return;
                    }

                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.PhoneNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.PhoneNumber, ApplicationResource.OK);
                        return;
                    }
                    // A nine-character number fails this length check before the UAE-format check
                    // runs.
                    if (EquivalencyAttestationVerification.PhoneNumber.Length < 10)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK);
                        return;
                    }
                    if (!ValidationUtils.IsUAEMobileNumber(EquivalencyAttestationVerification.PhoneNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.validation_Mobile, ApplicationResource.OK);
                        return;
                    }
                    if (string.IsNullOrEmpty(EquivalencyAttestationVerification.Email))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK);
                        return;
                    }
                    if (!ValidationUtils.isServiceValidEmail(EquivalencyAttestationVerification.Email))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_correctEmail, ApplicationResource.OK);
                        return;
                    }
                    // Details are mandatory only after Yes was chosen, since
                    // ShowDetailOfContractualRelationship mirrors that choice.
                    if ((ShowDetailOfContractualRelationship) && string.IsNullOrEmpty(EquivalencyAttestationVerification.RelationshipDetails))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.RelationshipDetails, ApplicationResource.OK);
                        return;
                    }
                    await Navigation.PushModalAsync(new LicenseHigherInstitutions3(this));
                }

                else
                {

                    // Submission needs at least one attachment.
                    if (Attachments.Count == 0)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Attached, ApplicationResource.OK);
                        return;
                    }

                    // While the page reports busy, a tap returns without any message, so an
                    // ongoing operation is not doubled.
                    if (PageIsBusy)
                    {
                        return;
                    }
                    var model = GetCreateJsonModel();
                    if (model is null)
                    {
                        return;
                    }
                    // HandleWebRequest awaits the post with the loading message and returns a
                    // success flag along with the response data.
                    Task<ReceiveJsonModel> webRequest = _applicationofLicenseWebRequest
                        .PostRenewApplicationLicense(model);
                    (bool isSuccess, ReceiveJsonModel data) = await HandleWebRequest(webRequest, true, ApplicationResource.Loading);
                    if (isSuccess)
                    {
                        // Passes a fixed identifier and the response's application id; if data is
                        // null, the id passed is null.
                        await Navigation.PushModalAsync(new HappinessMeterView("7476", data?.applicationId));
                    }
                }

            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }

        }

        // method for ApplicationofLicenseJsonModel for create
        private ApplicationofLicenseJsonModel GetCreateJsonModel()
        {

            // Copies the shared fields into the request. ToList gives the request its own list of
            // the same attachment items, so later changes to Attachments do not alter it.
            return new ApplicationofLicenseJsonModel()
            {
                applicantName = EquivalencyAttestationVerification.ApplicantName,
                applicantJob = EquivalencyAttestationVerification.ApplicantJob,
                educationalInstitutionAddress = EquivalencyAttestationVerification.EducationalInstitutionAddress,
                educationalInstitutionName = EquivalencyAttestationVerification.EducationalInstitutionName,
                isHasRelationship = EquivalencyAttestationVerification.IsHasRelationship,
                licenseExpirationDate = EquivalencyAttestationVerification.LicenseExpirationDate,
                phoneNumber = EquivalencyAttestationVerification.PhoneNumber,
                relationshipDetails = EquivalencyAttestationVerification.RelationshipDetails,
                attachments = Attachments?.ToList()
            };
        }
    }
}
