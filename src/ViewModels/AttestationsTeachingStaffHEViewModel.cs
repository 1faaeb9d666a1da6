/*
 * Runs a three-step, modal form for an attestation request for higher-education teaching staff,
 * then posts it through the injected web request service. A single instance of this view model is
 * handed to each step page, so the model being filled, the selected lookups and the attachment
 * list persist while the user moves forward and back. On first appearance it loads the gender,
 * nationality, mobile-code and emirate lookups and prefills the form from the user profile.
 * Institutes load only after step one passes validation, and document types only after step two
 * does. The submit command copies the attachments into the model, posts it and opens the rating
 * page on success.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Bound by all three step pages, which receive this instance in their constructors. Each
    /// picker selection is written through to AttestationfModel by its property setter, so the
    /// model is always ready to post without a separate mapping step.
    /// </summary>
    public class AttestationsTeachingStaffHEViewModel : newBaseViewModel
    {
        #region ---properties---
        /// <summary>
        /// Receives a string command parameter: "GoToStepTwo" and "GoToStepThree" run the step
        /// validations, and any other value submits the request.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        /// <summary>
        /// Receives "FirstStep" to ask for confirmation before leaving; any other parameter simply
        /// closes the current step page.
        /// </summary>
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand UploadFile { get; set; }
        public ICommand DeleteFile { get; private set; }
        /// <summary>
        /// Has no command assigned in SetupCommands, so it stays null.
        /// </summary>
        public ICommand femaleCommand { get; set; }
        /// <summary>
        /// The command parameter is an attachment's fileName, which serves as the lookup key in
        /// Attachments.
        /// </summary>
        public ICommand DwonloadFile { get; set; }

        /// <summary>
        /// The request body that is posted on submit. GetUserProfileData replaces it with a new
        /// instance, so bindings must go through AttestationfModel to see the change notification.
        /// </summary>
        private AttestationsTeachingStaffHEJsonModel attestationModel = new AttestationsTeachingStaffHEJsonModel();
        public AttestationsTeachingStaffHEJsonModel AttestationfModel
        {
            get { return attestationModel; }
            set { attestationModel = value; NotifyPropertyChanged("AttestationfModel"); }
        }

        private LookupsUiModel selectedGender = new LookupsUiModel();
        /// <summary>
        /// Null assignments are ignored, so the previous choice survives when a FirstOrDefault
        /// lookup finds no match. A non-null id is parsed as an integer into genderId. Picking the
        /// placeholder with id "0" therefore sets genderId to 0, which step one then rejects.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get { return selectedGender; }
            set
            {
                if (value == null) return;
                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
                if (selectedGender?.id != null)
                {
                    AttestationfModel.genderId = int.Parse(selectedGender?.id);
                }
            }
        }
        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get { return genderList; }
            set { genderList = value; NotifyPropertyChanged("GenderList"); }
        }

        private LookupsUiModel selectNationality = new LookupsUiModel();
        /// <summary>
        /// Like the gender setter, it ignores null and writes the parsed id into nationalityId.
        /// Step one treats 0 as "not chosen".
        /// </summary>
        public LookupsUiModel SelectNationality
        {
            get { return selectNationality; }
            set
            {
                if (value == null) return;
                selectNationality = value;
                NotifyPropertyChanged("SelectNationality");
                if (selectNationality?.id != null)
                {
                    AttestationfModel.nationalityId = int.Parse(selectNationality?.id);
                }
            }
        }
        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get { return nationalityList; }
            set { nationalityList = value; NotifyPropertyChanged("NationalityList"); }
        }

        private LookupsUiModel _selectmobilecode = new LookupsUiModel();
        /// <summary>
        /// The mobile code id is stored as the raw string without parsing, because the model keeps
        /// mobileCode as text and step one concatenates it in front of the number.
        /// </summary>
        public LookupsUiModel SelectMobileCode
        {
            get { return _selectmobilecode; }
            set
            {
                if (value == null) return;
                _selectmobilecode = value;
                NotifyPropertyChanged("SelectMobileCode");
                if (_selectmobilecode?.id != null)
                {
                    AttestationfModel.mobileCode = _selectmobilecode.id;
                }
            }
        }
        private ObservableCollection<LookupsUiModel> _mobileCodeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodeList
        {
            get { return _mobileCodeList; }
            set { _mobileCodeList = value; NotifyPropertyChanged("MobileCodeList"); }
        }

        private LookupsUiModel selectEmirate = new LookupsUiModel();
        /// <summary>
        /// Writes the parsed emirate id into emirateId. A value of 0 fails the step-one check.
        /// </summary>
        public LookupsUiModel SelectEmirate
        {
            get { return selectEmirate; }
            set
            {
                if (value == null) return;
                selectEmirate = value;
                NotifyPropertyChanged("SelectEmirate");
                if (selectEmirate?.id != null)
                {
                    AttestationfModel.emirateId = int.Parse(selectEmirate?.id);
                }
            }
        }
        private ObservableCollection<LookupsUiModel> emirateList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get { return emirateList; }
            set { emirateList = value; NotifyPropertyChanged("EmirateList"); }
        }

        private LookupsUiModel selectInstitute = new LookupsUiModel();
        /// <summary>
        /// Writes the parsed institute id into instituteId, which step two requires to be non-zero.
        /// </summary>
        public LookupsUiModel SelectInstitute
        {
            get { return selectInstitute; }
            set
            {
                if (value == null) return;
                selectInstitute = value;
                NotifyPropertyChanged("SelectInstitute");
                if (selectInstitute?.id != null)
                {
                    AttestationfModel.instituteId = int.Parse(selectInstitute?.id);
                }
            }
        }
        private ObservableCollection<LookupsUiModel> instituteList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> InstituteList
        {
            get { return instituteList; }
            set { instituteList = value; NotifyPropertyChanged("InstituteList"); }
        }

        /// <summary>
        /// Holds the uploaded files as base64 strings together with their names and descriptions.
        /// Its count is capped by the upload command and it is copied into the model only at submit
        /// time.
        /// </summary>
        private ObservableCollection<AttachmentDescJsonModel> _attachments = new ObservableCollection<AttachmentDescJsonModel>();
        public ObservableCollection<AttachmentDescJsonModel> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; NotifyPropertyChanged("Attachments"); }
        }
        private ObservableCollection<LookupsUiModel> _documentTypeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> DocumentTypeList
        {
            get { return _documentTypeList; }
            set { _documentTypeList = value; NotifyPropertyChanged("DocumentTypeList"); }
        }

        private LookupsUiModel _SelectedDocumentType = new LookupsUiModel();
        /// <summary>
        /// Only shows or hides the free-text description field. An id of "100" reveals it, and any
        /// other non-null id hides it. When the upload code resets this to an empty LookupsUiModel,
        /// its id is null and neither branch runs, which is why that code also sets
        /// ShowOtherDocumentDescription to false itself.
        /// </summary>
        public LookupsUiModel SelectedDocumentType
        {
            get { return _SelectedDocumentType; }
            set
            {
                if (value == null) return;
                _SelectedDocumentType = value;
                NotifyPropertyChanged("SelectedDocumentType");
                if (_SelectedDocumentType?.id != null)
                {
                    if (_SelectedDocumentType?.id == "100")
                    {
                        ShowOtherDocumentDescription = true;
                    }
                    else
                    {
                        ShowOtherDocumentDescription = false;
                    }
                }
            }
        }

        private string otherDocumentDescription;
        /// <summary>
        /// Used as the attachment's description in place of the document type name whenever the
        /// selected type's id is "100". Upload refuses to proceed while it is empty in that case.
        /// </summary>
        public string OtherDocumentDescription
        {
            get { return otherDocumentDescription; }
            set { otherDocumentDescription = value; NotifyPropertyChanged("OtherDocumentDescription"); }
        }

        private bool showOtherDocumentDescription;
        public bool ShowOtherDocumentDescription
        {
            get { return showOtherDocumentDescription; }
            set { showOtherDocumentDescription = value; NotifyPropertyChanged("ShowOtherDocumentDescription"); }
        }

        ILookupsWebRequests _lookupsWebRequests;
        IAttestationsTeachingStaffHEWebRequest _attestationWebRequests;
        int _serviceid;
        String _Requestid;
        #endregion

        #region  ---constructors---
        /// <summary>
        /// Callers may pass their own request implementations. When they pass null, the shared
        /// Instance objects are used. Commands are created here, so they exist before any page
        /// binds to them.
        /// </summary>
        public AttestationsTeachingStaffHEViewModel(string title, int serviceid, IAttestationsTeachingStaffHEWebRequest attestationWebRequests = null, ILookupsWebRequests lookupsWebRequests = null)
        {
            Title = title;
            _serviceid = serviceid;
            _attestationWebRequests = attestationWebRequests ?? AttestationsTeachingStaffHEWebRequest.Instance;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            SetupCommands();
        }
        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            UploadFile = new Command(UploadAttachment_Method);
            DeleteFile = new Command(DeleteFromList);
            DwonloadFile = new Command(DwonloadFileFromList);
        }
        #endregion

        #region ---Functions---
        /// <summary>
        /// The two validation methods are async void and are not awaited. Each call hands off to
        /// them, and the following return ends this handler while their dialogs or navigation are
        /// still running.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    Step1Validation();
                    return;
                }
                if (step.Equals("GoToStepThree"))
                {
                    Step2Validation();
                    return;
                }
                // A fresh list is built from Attachments on every submit, so deletions made after
                // an earlier failed attempt are reflected in what is posted.
                AttestationfModel.attachments = new List<AttachmentDescJsonModel>();
                AttestationfModel.attachments.AddRange(Attachments);
                var createresult = await HandleWebRequest(_attestationWebRequests.PostAttestationsTeachingStaffHE(AttestationfModel), true, ApplicationResource.Loading);

                if (createresult.didSucceed)
                {
                    // Navigation is marshalled to the UI thread because the await above may resume
                    // off it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The returned applicationId from the create response is passed to the
                        // rating page. It opens as another modal on top of the step pages.
                        await Navigation.PushModalAsync(new HappinessMeterView(6589.ToString(), createresult.responses.applicationId, true, false, null, 4));
                    });
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, showing one alert for
        /// that field. For example, a 7-character mobile number passes the length check and is then
        /// validated together with its code by ValidationUtils.isValidMobile. An 18-character
        /// idNumber is required; a 15-character one shows Valid_emirateid and stops there.
        /// </summary>
        private async void Step1Validation()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(AttestationfModel.applicantName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ApplicantName, ApplicationResource.OK);
                    return;
                }
                if (SelectMobileCode == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumberCode, ApplicationResource.OK);
                    return;
                }
                if (string.IsNullOrWhiteSpace(AttestationfModel.mobileNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber, ApplicationResource.OK);
                    return;
                }
                // The length is checked before the combined code-and-number validation, so a short
                // number gets the specific length message rather than the generic invalid-number
                // one.
                if (AttestationfModel.mobileNumber.Length != 7)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.validation_Mobile, ApplicationResource.OK);
                    return;
                }
                if (!ValidationUtils.isValidMobile(AttestationfModel.mobileCode + AttestationfModel.mobileNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK);
                    return;
                }
                // SelectedGender itself is never set to null by its setter, so in practice the
                // genderId check is what catches the placeholder choice.
                if (SelectedGender == null || AttestationfModel.genderId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Gender, ApplicationResource.OK);
                    return;
                }
                if (string.IsNullOrEmpty(AttestationfModel.idNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.EmirateID, ApplicationResource.OK);
                    return;
                }
                if (AttestationfModel.idNumber.Length != 18)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Valid_emirateid, ApplicationResource.OK);
                    return;
                }
                if (string.IsNullOrEmpty(AttestationfModel.Email))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK);
                    return;
                }
                if (SelectNationality == null || AttestationfModel.nationalityId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                    return;
                }
                if (SelectEmirate == null || AttestationfModel.emirateId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Emirate, ApplicationResource.OK);
                    return;
                }

                // The next step page is pushed with this same instance, so it binds to the data
                // already entered.
                await Navigation.PushModalAsync(new AttestationsTeachingStaffHEStep2(this));

                // Institutes are fetched after the page is shown and only while the list is empty.
                // Returning to step two later does not repeat the request.
                if (InstituteList.Count == 0)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    await LoadInstitute();
                    ChangeBusyStatus(false);
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Requires a non-zero institute and a non-empty numberOfDocuments string, then opens step
        /// three and loads document types once, in the same way step one loads institutes.
        /// </summary>
        private async void Step2Validation()
        {
            try
            {

                if (SelectInstitute == null || AttestationfModel.instituteId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Institution, ApplicationResource.OK);
                    return;
                }
                if (string.IsNullOrEmpty(AttestationfModel.numberOfDocuments))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Noofdocuments, ApplicationResource.OK);
                    return;
                }
                await Navigation.PushModalAsync(new AttestationsTeachingStaffHEStep3(this));
                if (DocumentTypeList.Count == 0)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    await LoadDocumentType();
                    ChangeBusyStatus(false);
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// After the user confirms, navigates with an absolute Prism URI. An absolute URI replaces
        /// the navigation stack with the dashboard instead of popping only the modal steps.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
            });
        }

        /// <summary>
        /// Leaving the first step closes the whole service, so it needs confirmation. Later steps
        /// just pop back to the previous step with their data still held here.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        await Navigation.PopModalAsync();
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
        /// Finds the attachment by file name and splits the name into base and extension. For
        /// example, "scan.JPG" gives ".JPG" and "scan"; the lower-cased comparison sends it down
        /// the image path. Any other extension, such as ".pdf", goes down the file path.
        /// </summary>
        private async void DwonloadFileFromList(object obj)
        {
            try
            {
                var id = obj as string;
                if (id != null)
                {
                    // Show the confirm 
                    bool IsUserConfrim = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedFile, ApplicationResource.Yes, ApplicationResource.No);
                    // Check if user chose Yes from upper confrim
                    if (IsUserConfrim)
                    {
                        // FirstOrDefault returns the first attachment with that name, so when two
                        // attachments share a name the earlier one is always the one shown.
                        var model = Attachments?.FirstOrDefault(x => x.fileName == id);
                        string fileExtension = Path.GetExtension(model.fileName);
                        string fileName = model.fileName.Replace(fileExtension, "");
                        if (fileExtension.ToLower() == ".jpg" || fileExtension.ToLower() == ".png" || fileExtension.ToLower() == ".jpeg")
                        {
                            ShowFile(ServiceFileType.image, fileName, fileExtension, model.fileContent);
                        }
                        else
                        {
                            ShowFile(ServiceFileType.file, fileName, fileExtension, model.fileContent);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Show error message if Something wrong with dowwnload file
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Decodes the stored base64 content back to bytes and hands them to the platform IViewPDF
        /// service for saving and viewing. It then waits three seconds before showing the success
        /// alert.
        /// </summary>
        private async void ShowFile(ServiceFileType type, string fileName, string fileExtension, string fileContent)
        {
            try
            {
                DependencyService.Get<IMessage>().ShortAlert(ApplicationResource.StartDownload);
                byte[] bytes = Convert.FromBase64String(fileContent);
                DependencyService.Get<IViewPDF>().SaveViewFile(bytes, type, fileName, fileExtension);
                await Task.Delay(3000);
                // Show Sucsessfully confirm
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedSuccessfully, ApplicationResource.OK);
            }
            catch (Exception)
            {
                // Show error message if Something wrong with dowwnload file
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Removes the first attachment whose fileName matches the command parameter, after
        /// confirmation. ObservableCollection.Remove returns false without throwing when no item
        /// matches.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {
                var id = obj as string;
                if (id != null)
                {
                    // Show the confirm 
                    var IsUserConfrim = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No);
                    // Check if user chose Yes from upper confrim
                    if (IsUserConfrim)
                    {
                        // Remom from list
                        var model = Attachments?.FirstOrDefault(x => x.fileName == id);
                        // Removing from the bound collection updates the attachment list on the
                        // page immediately. The model's own attachments list is rebuilt from this
                        // collection at submit.
                        Attachments?.Remove(model);
                    }
                }
            }
            catch (Exception)
            {
                // Show error message if Something wrong with delete file
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// Allows an upload only while fewer than six attachments exist, so at most six can be
        /// added. A document type must be chosen first; after each successful add the type is
        /// reset, so every file needs its own type selection.
        /// </summary>
        private async void UploadAttachment_Method(object obj)
        {
            try
            {
                if (Attachments.Count < 6)
                {
                    // After a reset, SelectedDocumentType is an empty LookupsUiModel whose Name is
                    // null, so this check is what forces a new choice.
                    if (SelectedDocumentType?.Name == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.DocumentType, ApplicationResource.OK);
                        return;
                    }
                    if (SelectedDocumentType?.id == "100" && string.IsNullOrEmpty(OtherDocumentDescription))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.OtherDocumentDescription, ApplicationResource.OK);
                        return;
                    }
                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    // The three sources offered are camera, gallery and file picker. The chosen
                    // label is compared with the same resource strings below to pick the branch.
                    string[] templist = { ApplicationResource.ScanDocument,
                        ApplicationResource.Gallery,ApplicationResource.Files};
                    string action = await Application.Current.MainPage.DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel, templist);
                    // A dismissed action sheet returns null, which is treated the same as Cancel.
                    if (action == null || action == ApplicationResource.Cancel)
                    {
                        ChangeBusyStatus(false);
                        return;
                    }
                    if (action == ApplicationResource.ScanDocument)
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();
                        // A small photo size keeps camera images within the 1 MiB limit checked
                        // below more often.
                        var cameraPhoto = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true
                        };
                        var photo = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(cameraPhoto);
                        if (photo == null)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }
                        Stream docImageStream = photo.GetStream();
                        // 1048576 bytes is 1 MiB. Camera photos above that are rejected before
                        // reading.
                        if (docImageStream.Length > 1048576)
                        {
                            ChangeBusyStatus(false);
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                            return;
                        }
                        byte[] bytes = new byte[docImageStream.Length];
                        // A single read of the whole stream is used. The size limit above keeps
                        // the length well within int range, so the cast cannot overflow.
                        await docImageStream.ReadAsync(bytes, 0, (int)docImageStream.Length);
                        string baseSrt = Convert.ToBase64String(bytes);
                        // The add runs on the UI thread because the collection is bound to the
                        // page. The description is the type name unless the type id is "100", in
                        // which case the typed description is used.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Attachments.Add(new AttachmentDescJsonModel()
                            {
                                fileContent = baseSrt,
                                fileName = Path.GetFileName(photo.Path),
                                fileDescription = SelectedDocumentType?.id != "100" ? SelectedDocumentType?.Name : OtherDocumentDescription

                            });
                            // Resets the type, description and field visibility so the next upload
                            // starts blank. The visibility is set explicitly because the type
                            // setter leaves it unchanged when the id is null.
                            SelectedDocumentType = new LookupsUiModel();
                            OtherDocumentDescription = string.Empty;
                            ShowOtherDocumentDescription = false;
                        });
                        ChangeBusyStatus(false);
                    }
                    else if (action == ApplicationResource.Gallery)
                    {
                        try
                        {
                            ChangeBusyStatus(true, ApplicationResource.Loading);
                            await CrossMedia.Current.Initialize();
                            var photo = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                            {
                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                            });
                            if (photo == null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }
                            Stream docImageStream = photo.GetStream();
                            // 2097152 bytes is 2 MiB, so the gallery limit is twice the camera
                            // limit.
                            if (docImageStream.Length > 2097152)
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }
                            byte[] bytes = new byte[docImageStream.Length];
                            await docImageStream.ReadAsync(bytes, 0, (int)docImageStream.Length);
                            string baseSrt = Convert.ToBase64String(bytes);

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Attachments.Add(new AttachmentDescJsonModel()
                                {
                                    fileContent = baseSrt,
                                    fileName = Path.GetFileName(photo.Path),
                                    fileDescription = SelectedDocumentType?.id != "100" ? SelectedDocumentType?.Name : OtherDocumentDescription
                                });
                                SelectedDocumentType = new LookupsUiModel();
                                OtherDocumentDescription = string.Empty;
                                ShowOtherDocumentDescription = false;
                            });
                            ChangeBusyStatus(false);
                        }
                        catch (Exception)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }
                    }
                    else if (action == (ApplicationResource.Files))
                    {
                        // PickFile is async void and is not awaited. It returns at its first
                        // await, so the busy status below is cleared while the file picker is
                        // still open.
                        PickFile();
                    }

                    ChangeBusyStatus(false);
                }
                else
                {
                    // Shown when six attachments already exist.
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationOne, ApplicationResource.OK);
                }
            }
            catch (Exception)
            {
                ChangeBusyStatus(false);
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Accepts only .pdf, .png, .jpg and .jpeg names, compared without regard to case. So
        /// "Report.PDF" is accepted and "notes.docx" gets the invalid-format alert.
        /// </summary>
        private async void PickFile()
        {
            try
            {
                var fileData = await UploadMedia.PickFile();
                if (fileData == null)
                    return;
                if (fileData.FileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase)
                    )
                {

                    await SelectFile(fileData);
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
        /// UploadMedia.Filebase64 supplies the base64 content. An empty result is reported with the
        /// too-large message and adds nothing. On success it resets the document type fields in the
        /// same way as the camera and gallery paths.
        /// </summary>
        private async Task SelectFile(Xamarin.Essentials.FileResult fileData)
        {
            try
            {
                string fileContent = await UploadMedia.Filebase64(fileData);
                if (!string.IsNullOrEmpty(fileContent))
                {
                    Attachments.Add(new AttachmentDescJsonModel()
                    {
                        fileContent = fileContent,
                        fileName = fileData.FileName,
                        fileDescription = SelectedDocumentType?.id != "100" ? SelectedDocumentType?.Name : OtherDocumentDescription
                    });
                    SelectedDocumentType = new LookupsUiModel();
                    OtherDocumentDescription = string.Empty;
                    ShowOtherDocumentDescription = false;
                }
                else
                {
                    ChangeBusyStatus(false);
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region ---LoadData---
        /// <summary>
        /// Replaces the model first and then sets each picker from the profile, so the selection
        /// setters write into the new model. Each lookup matches by comparing its id with the
        /// profile value as a string. For example, gender 2 selects the entry with id "2". When no
        /// entry matches, the setter ignores the null and the raw profile value already copied into
        /// the model remains. This relies on the lookup lists being loaded beforehand.
        /// </summary>
        public async Task GetUserProfileData()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetUserProfile());
                if (result.didSucceed)
                {
                    profileModel UserProfile = result.responses.profile;
                    AttestationfModel = new AttestationsTeachingStaffHEJsonModel();

                    //Step1
                    AttestationfModel.applicantName = UserProfile.firstName + " " + UserProfile.middleName + " " + UserProfile.lastName;
                    AttestationfModel.genderId = UserProfile.gender;
                    SelectedGender = GenderList.FirstOrDefault(s => s.id == UserProfile.gender.ToString());
                    // A negative nationality is stored as 0, which step one treats as unselected.
                    // For example, -1 becomes 0.
                    AttestationfModel.nationalityId = UserProfile.nationality >= 0 ? UserProfile.nationality : 0;
                    SelectNationality = NationalityList.FirstOrDefault(s => s.id == UserProfile.nationality.ToString());
                    AttestationfModel.idNumber = UserProfile.emiratesId;
                    AttestationfModel.mobileCode = UserProfile.MobileAreaCode;
                    SelectMobileCode = MobileCodeList.FirstOrDefault(s => s.id == UserProfile.MobileAreaCode.ToString());
                    AttestationfModel.mobileNumber = UserProfile.mobileNumber;
                    AttestationfModel.Email = UserProfile.Email;
                    AttestationfModel.emirateId = UserProfile.emirate;
                    SelectEmirate = EmirateList.FirstOrDefault(s => s.id == UserProfile.emirate.ToString());
                }
                else
                {
                    // When the profile request fails, only the email is prefilled, from
                    // Settings.email, and the existing model instance is kept.
                    AttestationfModel.Email = Settings.email;
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Builds the gender list locally rather than from the server. The first entry, with id
        /// "0", carries the Gender label as a prompt; selecting it sets genderId to 0 and fails
        /// validation.
        /// </summary>
        private void LoadGender()
        {
            try
            {
                List<LookupsJsonModel> genderlist = new List<LookupsJsonModel>()
                {
                    new LookupsJsonModel(){arabicName=ApplicationResource.Gender,englishName=ApplicationResource.Gender,id="0"},
                    new LookupsJsonModel(){arabicName=ApplicationResource.Male,englishName=ApplicationResource.Male,id="1"},
                    new LookupsJsonModel(){arabicName=ApplicationResource.Female,englishName=ApplicationResource.Female,id="2"},
                };
                // Each Load method replaces its whole collection, so the property setter raises a
                // change notification for the bound picker.
                GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(genderlist));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Lookup loaders swallow errors and leave the list empty. An empty list makes
        /// OnViewAppearing try again the next time the page appears.
        /// </summary>
        private async Task LoadNationality()
        {
            try
            {
                var result = await HandleWebRequest<LookupsRootObjectJsonModel>(_lookupsWebRequests.GetAttestationHENationalities());

                if (result.didSucceed)
                {
                    NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task LoadMobilecode()
        {
            try
            {
                var result = await HandleWebRequest<LookupsRootObjectJsonModel>(_lookupsWebRequests.GetAttestationHEMobileCode());

                if (result.didSucceed)
                {
                    MobileCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task LoadEmirate()
        {
            try
            {
                var result = await HandleWebRequest<LookupsRootObjectJsonModel>(_lookupsWebRequests.GetAttestationHEEmirates());

                if (result.didSucceed)
                {
                    EmirateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task LoadInstitute()
        {
            try
            {
                var result = await HandleWebRequest<LookupsRootObjectJsonModel>(_lookupsWebRequests.GetAttestationHEInstitutes());

                if (result.didSucceed)
                {
                    // Unlike the other lookups, institutes are converted with
                    // GetListUiFromJsonModelWithDefaultValue.
                    InstituteList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithDefaultValue(result.responses.list));
                }
            }
            catch (Exception)
            {

            }
        }
        private async Task LoadDocumentType()
        {
            try
            {
                var result = await HandleWebRequest<LookupsRootObjectJsonModel>(_lookupsWebRequests.GetDocumentTypes());

                if (result.didSucceed)
                {
                    DocumentTypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region ---Intialize---
        /// <summary>
        /// Each lookup is loaded only while its list is empty, so returning to the first page does
        /// not fetch again. The lookups are awaited before the profile request because
        /// GetUserProfileData matches profile values against these lists. The profile is fetched
        /// only while applicantName is empty, so data the user has already typed is not overwritten
        /// when the page reappears.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            ChangeBusyStatus(true, ApplicationResource.Loading);
            if (GenderList.Count == 0)
            {
                LoadGender();
            }
            if (NationalityList.Count == 0)
            {
                await LoadNationality();
            }
            if (MobileCodeList.Count == 0)
            {
                await LoadMobilecode();
            }
            if (EmirateList.Count == 0)
            {
                await LoadEmirate();
            }
            // Without this check, every appearance would replace the model and discard the user's
            // edits, including the chosen institute and number of documents.
            if (string.IsNullOrEmpty(AttestationfModel.applicantName))
                await GetUserProfileData();
            ChangeBusyStatus(false);
        }
        #endregion
    }
}
