/*
 * Collects an applicant's contact details and file attachments, checks them, and submits the
 * assembled inquiry model through CallApi.Inquiries. The model from the previous page arrives in
 * OnNavigatingTo. FillModel copies the bound fields into that model and into
 * AppClient.CashedInquireModel. When a cached model exists, the constructor copies its values back
 * into the bound properties. Attachments from the camera, the gallery or a file picker are stored
 * as Base64 strings in two parallel lists, _Model.attachments and Attachments, and deletion
 * removes the matching entry from each. Nationality and mobile-code lookups fill the pick lists
 * when the view model is constructed.
 */
namespace JaldeZo.ViewModels
{
    using JaldeZo.Enums;
    using JaldeZo.Helpers;
    using JaldeZo.Model;
    using JaldeZo.Resources;
    using Prism.Commands;
    using Prism.Ioc;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Plugin.Connectivity;
    using Xamarin.Forms;
    using Plugin.Media;
    using Plugin.Media.Abstractions;
    using Xamarin.Essentials;

    public class InquireStep3ViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Request model that submission sends. OnNavigatingTo replaces it when a navigation
        /// parameter supplies one, and FillModel creates it if it is still null. The attachment
        /// handlers use _Model.attachments directly, so while it is null their catch blocks absorb
        /// the failure and nothing is added or removed.
        /// </summary>
        public InquireEducationalInstitutesModel
            _Model;

        public PageNavigationService _navigationService;
        public IPageDialogService _pageDialogService;

        /// <summary>
        /// Bound copy of the attachments, kept beside _Model.attachments. FillModel copies this
        /// list, not the model's list, into the cache.
        /// </summary>
        public ObservableCollection<Attachment> Attachments { get => _attachments; set => SetProperty(ref _attachments, value); }
        ObservableCollection<Attachment> _attachments = new ObservableCollection<Attachment>();
        ServiceInquiryBL ServiceInquiryBL_BL = new ServiceInquiryBL();
        /// <summary>
        /// Read once, when the type is initialised. The submit path reads Settings.SavedLanguage
        /// directly when it runs.
        /// </summary>
        public static string Language = JaldeZo.Helpers.Settings.SavedLanguage;

        LookupsBL Lookups_BL = new LookupsBL();

        private JaldeZo.Helpers.SystemCodes
            _SelectedMobileCode;

        /// <summary>
        /// Its Name, for example "05", prefixes the typed number during validation. Its ID builds
        /// mobileNumberCode in FillModel.
        /// </summary>
        public JaldeZo.Helpers.SystemCodes SelectedMobileCode
        {
            get { return _SelectedMobileCode; }
            set
            {
                SetProperty(ref _SelectedMobileCode, value);
            }
        }
        ObservableCollection<JaldeZo.Helpers.SystemCodes> _mobileCodeList = new ObservableCollection<JaldeZo.Helpers.SystemCodes>();
        /// <summary>
        /// Filled by LoadMobileCodes. The constructor looks up the cached mobile code in this list
        /// by ID.
        /// </summary>
        public ObservableCollection<JaldeZo.Helpers.SystemCodes> mobileCodeList
        {
            get { return _mobileCodeList; }
            set
            {
                SetProperty(ref _mobileCodeList, value);
                RaisePropertyChanged("mobileCodeList");
            }
        }
        public ObservableCollection<JaldeZo.Helpers.SystemCodes>
            _NationalityList = new ObservableCollection<JaldeZo.Helpers.SystemCodes>();

        /// <summary>
        /// Filled by LoadNationalities. The constructor looks up the cached nationality in this
        /// list by ID.
        /// </summary>
        public ObservableCollection<JaldeZo.Helpers.SystemCodes> NationalityList
        {
            get { return _NationalityList; }
            set
            {
                SetProperty(ref _NationalityList, value);
                RaisePropertyChanged("NationalityList");
            }
        }

        public JaldeZo.Helpers.SystemCodes
           _Nationality = new JaldeZo.Helpers.SystemCodes();
        public JaldeZo.Helpers.SystemCodes Nationality
        {
            get { return _Nationality; }
            set
            {
                SetProperty(ref _Nationality, value);
            }
        }
        private string _applicantName;
        public string applicantName
        {
            get { return _applicantName; }
            set { SetProperty(ref _applicantName, value); }
        }
        private string _phoneNumber;
        public string phoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }
        private string _idNumber;
        public string idNumber
        {
            get { return _idNumber; }
            set { SetProperty(ref _idNumber, value); }
        }
        private string _fax;
        public string fax
        {
            get { return _fax; }
            set { SetProperty(ref _fax, value); }
        }
        private string _Email;
        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        private string _nationalityId;
        public string nationalityId
        {
            get { return _nationalityId; }
            set { SetProperty(ref _nationalityId, value); }
        }
        private string _notes;
        public string notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }
        private string _mobileNumberCode;
        public string mobileNumberCode
        {
            get { return _mobileNumberCode; }
            set { SetProperty(ref _mobileNumberCode, value); }
        }
        private string _mobileNumber;
        public string mobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }
        /// <summary>
        /// Copied to the model and the cache as it stands. ValidateControls does not check it.
        /// </summary>
        private int? _genderId;
        public int? genderId
        {
            get { return _genderId; }
            set { SetProperty(ref _genderId, value); }
        }
        private DelegateCommand _SaveCommand;
        /// <summary>
        /// Created on first access. The command starts btn_Submit_click, which is async void, so
        /// the command returns before submission finishes.
        /// </summary>
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(() => { btn_Submit_click(); }));
        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(() => { btn_back_click(); }));

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks connectivity, shows the loader, then does filling, validation and the API call on
        /// a background task. Every alert and the loader calls are sent back to the main thread.
        /// </summary>
        private async void btn_Submit_click()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }
            // Shown before the background work starts. The last statement inside the task hides it
            // again after whichever alert branch ran.
            Device.BeginInvokeOnMainThread(() => CallApi.Show());
            await Task.Run(() =>
            {
                string ErrorMessage = "";


                // Runs before validation, so the cache is updated even when the input fails a
                // check.
                FillModel();

              
                if (ValidateControls(out ErrorMessage))
                {
                    // Inquiries returns its result directly rather than a task, so it blocks this
                    // background thread instead of the UI thread.
                    var result = CallApi.Inquiries(this._Model);
                    if (result != null)
                    {
                        // Only the exact status string "Success" counts as success. Any other
                        // value goes to the error branch.
                        if (result.status == "Success")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The message is SuccessMessage, then requestnumberis, then the
                                // returned applicationId, joined with no separators.
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.requestnumberis + result.applicationId, ApplicationResource.OK);
                            });
                        }
                        else
                        {

                            // Takes the first error's Arabic text when the saved language is "ar",
                            // and its English text otherwise. If any link in the chain is null,
                            // FailMessage is used instead. For example, an empty errors list gives
                            // a null FirstOrDefault and so FailMessage.
                            ErrorMessage = (JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? result.errors?.FirstOrDefault()?.errorMessages?.ar : result.errors?.FirstOrDefault()?.errorMessages?.en) ?? ApplicationResource.FailMessage;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMessage, ApplicationResource.OK);
                            });
                        }
                    }
                    else
                    {
                        // A null result from the API gets the generic failure text.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.FailMessage, ApplicationResource.OK);
                        });
                    }
                }
                else
                {
                    // ErrorMessage here is the text that ValidateControls set for the first failed
                    // check.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMessage, ApplicationResource.OK);
                    });
                }


                Device.BeginInvokeOnMainThread(() => CallApi.Hide());
            });




        }

        /// <summary>
        /// GoBackAsync is not awaited, so the command returns before navigation completes.
        /// </summary>
        private void btn_back_click()
        {
            _navigationService.GoBackAsync();
        }
        /// <summary>
        /// Checks fields in a fixed order: name, mobile code, mobile number, combined mobile, ID
        /// number, email, nationality. It returns false with the first failure's message, or true
        /// with an empty message. Fax, phone number, notes and gender are not checked.
        /// </summary>
        public bool ValidateControls(out string ErrorMsg)
        {
            Boolean Isvalid = true;

            ErrorMsg = "";

            if (string.IsNullOrEmpty(_applicantName))
            {
                ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_ApplicantName;
                Isvalid = false;
                return Isvalid;
            }
            if (SelectedMobileCode == null)
            {
                ErrorMsg = ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_mobileCode;
                Isvalid = false;
                return Isvalid;
            }
            if (string.IsNullOrEmpty(_mobileNumber))
            {
                ErrorMsg = ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_mobileNumber;
                Isvalid = false;
                return Isvalid;
            }

            // Prefix and number are joined before the check. With code Name "05" and number
            // "12345678", the value tested is "0512345678".
            if (!ValidationUtils.isValidMobile(SelectedMobileCode.Name + _mobileNumber))
            {
                ErrorMsg = ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_ValidmobileNumber;
                Isvalid = false;
                return Isvalid;
            }

            if (string.IsNullOrEmpty(_idNumber))
            {
                ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_IDnumber;
                Isvalid = false;
                return Isvalid;
            }

            // One check covers both missing and malformed addresses. Inside the failure branch, an
            // empty address gets the required-field message and any other address gets the
            // correct-format message.
            if (!ValidationUtils.isValidEmail(this.Email))
            {
                if (string.IsNullOrEmpty(this.Email))
                    ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_email;
                else
                    ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_correctEmail;

                Isvalid = false;
                return Isvalid;
            }

            // Rejects a missing selection and ID 0. LoadNationalities also leaves ID 0 out of the
            // list.
            if (_Nationality == null || _Nationality.ID == 0)
            {
                ErrorMsg = ErrorMsg = JaldeZo.Resources.ApplicationResource.Validation_Nationality;
                Isvalid = false;
                return Isvalid;
            }
            return Isvalid;
        }

        /// <summary>
        /// The as cast gives null when "Step2Model2" is absent or of another type. The ?? then
        /// keeps the existing _Model.
        /// </summary>
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            _Model = parameters["Step2Model2"] as InquireEducationalInstitutesModel ?? _Model;
        }

        /// <summary>
        /// Copies the bound fields into _Model, creating it if needed, and copies the same values
        /// into AppClient.CashedInquireModel. The cache also keeps the selected SystemCodes
        /// objects, so the constructor can reselect them by ID.
        /// </summary>
        public void FillModel()
        {
            if (_Model == null)
                _Model = new InquireEducationalInstitutesModel();
            this._Model.applicantName = this._applicantName;
            try
            {
                this._Model.phoneNumber = this._phoneNumber;
            }
            catch (Exception) { }

            this._Model.idNumber = this._idNumber;
            this._Model.fax = this._fax;
            // A missing nationality is stored as 0.
            this._Model.nationalityId = Nationality != null ? Nationality.ID : 0;
            this._Model.notes = this._notes;
            this._Model.genderId = this._genderId;


            // Sent as "0" followed by the code's ID, for example ID 5 gives "05". With no code
            // selected it is an empty string.
            this._Model.mobileNumberCode = this._SelectedMobileCode == null ? "" : ("0" + this._SelectedMobileCode.ID?.ToString());
            this._Model.mobileNumber = this._mobileNumber;
            this._Model.email = this._Email;



            #region Cached Model
            if (AppClient.CashedInquireModel == null)
                AppClient.CashedInquireModel = new InquireEducationalInstitutesModel();

            AppClient.CashedInquireModel.applicantName = this._applicantName;
            try
            {
                AppClient.CashedInquireModel.phoneNumber = this._phoneNumber;
            }
            catch (Exception) { }

            AppClient.CashedInquireModel.idNumber = this._idNumber;
            AppClient.CashedInquireModel.fax = this._fax;
            AppClient.CashedInquireModel.nationalityId = Nationality != null ? Nationality.ID : 0;
            AppClient.CashedInquireModel.notes = this._notes;
            AppClient.CashedInquireModel.genderId = this._genderId;

            try
            {
                AppClient.CashedInquireModel.mobileNumberCode = this.SelectedMobileCode == null ? "" : ("0" + this._SelectedMobileCode.ID?.ToString()); ;
            }
            catch (Exception) { }
            try
            {
                AppClient.CashedInquireModel.SelectedMobileCode = this._SelectedMobileCode;
            }
            catch (Exception) { }

            // Stores the whole object, not only its ID. The constructor matches on this object's
            // ID to restore the selection.
            AppClient.CashedInquireModel.Nationality = this._Nationality;
            AppClient.CashedInquireModel.mobileNumber = this._mobileNumber;

            AppClient.CashedInquireModel.notes = _notes;
            AppClient.CashedInquireModel.email = _Email;
            AppClient.CashedInquireModel.attachments = _Model.attachments;


            // This assignment replaces the previous one. The cache ends up holding a new list
            // copied from the bound Attachments.
            AppClient.CashedInquireModel.attachments = Attachments.ToList();

            #endregion



        }



        #region attachment


        /// <summary>
        /// Assigned in the constructor to run getPhotoAsync.
        /// </summary>
        public DelegateCommand AttachPhotoCommand
        {
            get
            {
                return _AttachPhoto;
            }
            set
            {
                SetProperty(ref _AttachPhoto, value);
            }
        }

        /// <summary>
        /// Bound with the attachment's file name as its command parameter. DeleteFromList only acts
        /// on string parameters.
        /// </summary>
        public ICommand DeleteFile { get; private set; }




        string _ImageName;

        public string ImageName
        {
            get { return _ImageName; }
            set { SetProperty(ref _ImageName, value); }
        }

        public DelegateCommand AttachPhotoCommand2
        {
            get
            {
                return _AttachPhoto2;
            }
            set
            {
                SetProperty(ref _AttachPhoto2, value);
            }
        }

        /// <summary>
        /// Assigned in the constructor to CloseServiceMethod.
        /// </summary>
        public Command CloseService { get; set; }

        string _ImageName2;

        public string ImageName2
        {
            get { return _ImageName2; }
            set { SetProperty(ref _ImageName2, value); }
        }

        /// <summary>
        /// After the user confirms, removes the first attachment whose fileName equals the string
        /// parameter from each list and clears both image-name fields. Null or non-string
        /// parameters are ignored, and exceptions are swallowed.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
           
            try
            {
                if (obj != null)
                {
                    var id = obj as String;
                    if (id != null)
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No))
                        {
                             // Every camera capture is named "PickedImage.jpg" and every gallery
                             // pick "PickedImage", so duplicates are common. Only the first match
                             // in each list is removed. When nothing matches, q and z are null and
                             // Remove changes nothing.
                             var q = _Model.attachments?.FirstOrDefault(x => x.fileName == id);
                             var z = Attachments?.FirstOrDefault(x => x.fileName == id);

                            _Model.attachments?.Remove(q);
                            Attachments?.Remove(z);
                            ImageName = string.Empty;
                            ImageName2 = string.Empty;

                        }
                    }
                }
            }
            catch (Exception)
            {


            }

        }

        /// <summary>
        /// Offers scan, gallery or file through an action sheet. Camera and gallery images are read
        /// fully into memory, limited to 2 MB, Base64-encoded, and added to both lists.
        /// </summary>
        private async void getPhotoAsync()
        {
            try
            {
                // The sheet opens when either list holds 12 or fewer entries. For example, with 12
                // in each list a 13th attachment can still be added. The count alert appears only
                // when both lists exceed 12.
                if (_Model.attachments.Count <= 12 || Attachments.Count <= 12)
                {
                    String[] projectsArray = new String[] { ApplicationResource.ScanDocument, ApplicationResource.Gallery, ApplicationResource.Files };
                    // OK is passed as the cancel button and Cancel as the destructive button. A
                    // result that matches none of the three options, such as OK, passes every
                    // branch and does nothing.
                    var pickedButton = await _pageDialogService.DisplayActionSheetAsync("", (ApplicationResource.OK), (ApplicationResource.Cancel), projectsArray);

                    if (pickedButton == null || pickedButton == ApplicationResource.Cancel)
                    {
                        return;
                    }
                    if (pickedButton == ApplicationResource.ScanDocument)
                    {
                        try
                        {
                            await CrossMedia.Current.Initialize();

                            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                            {
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.cameraavailable, ApplicationResource.OK);
                                return;
                            }

                              
                            // Small size, saved to the device album. The stored fileName is always
                            // "PickedImage.jpg", whatever the path of the captured file.
                            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { PhotoSize = PhotoSize.Small, Name = "PickedImage.jpg" ,SaveToAlbum = true});
                            if (file == null) return;
                             

                            var stream = file.GetStream();
                            // The limit is 1024 * 1024 * 2 = 2,097,152 bytes. Larger images are
                            // rejected before any bytes are read.
                            if (stream.Length > (1024 * 1024 * 2))
                            {
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }
                            // Because the length is already at most 2,097,152, casting it to int
                            // cannot overflow.
                            var bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);
                            var txt = Convert.ToBase64String(bytes);

                            // Each list gets its own Attachment object with the same content, so
                            // removing by fileName works on each list independently.
                            this._Model.attachments.Add(new Model.Attachment
                            {
                                content = txt,
                                extension = Path.GetExtension(file.Path),
                                fileName = "PickedImage.jpg"
                            });
                            Attachments.Add(new Model.Attachment { content = txt, extension = Path.GetExtension(file.Path), fileName = "PickedImage.jpg" });
                            ImageName = Path.GetFileName(file.Path);
                        }
                        catch (Exception)
                        {


                        }

                    }
                    else if (pickedButton == ApplicationResource.Gallery)
                    {
                        await CrossMedia.Current.Initialize();
                        // Gallery picks get the fileName "PickedImage" with no extension. The
                        // extension is kept separately from the file path.
                        var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Small });

                        if (file == null) return;

                        var stream = file.GetStream();
                        if (stream.Length > (1024 * 1024 * 2))
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                            return;
                        }
                        var bytes = new byte[stream.Length];
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);
                        var txt = Convert.ToBase64String(bytes);

                        this._Model.attachments.Add(new Model.Attachment
                        {
                            content = txt,
                            extension = Path.GetExtension(file.Path),
                            fileName = "PickedImage"
                        });
                        ImageName = Path.GetFileName(file.Path);
                        Attachments.Add(new Model.Attachment { content = txt, extension = Path.GetExtension(file.Path), fileName = "PickedImage" });
                        ImageName = Path.GetFileName(file.Path);
                    }
                    else if (pickedButton == ApplicationResource.Files)
                    {
                        // Not awaited. getPhotoAsync returns while the picker is still open, and
                        // PickFile handles its own errors.
                        PickFile();

                    }



                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK);
                    return;
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Picks a file through UploadMedia, checks its format, then encodes it. An empty Base64
        /// result is reported as a file that is too large.
        /// </summary>
        private async void PickFile()
        {
            try
            {
                var fileData = await UploadMedia.PickFile();
                if (fileData == null)
                {
                    return;
                }
                if (UploadMedia.IsValidFormat(fileData))
                {
                    var fileBase64 = await UploadMedia.Filebase64(fileData);
                    if (!string.IsNullOrEmpty(fileBase64))
                    {
                        // The extension is taken from the first dot onward, so "report.final.pdf"
                        // gives ".final.pdf". For a name with no dot, IndexOf returns -1,
                        // Substring throws, the catch absorbs it, and nothing is added.
                        this._Model.attachments.Add(new Model.Attachment { content = fileBase64, extension = fileData.FileName.Substring(fileData.FileName.IndexOf(".")), fileName = fileData.FileName});
                        Attachments.Add(new Model.Attachment { content = fileBase64, extension = fileData.FileName.Substring(fileData.FileName.IndexOf(".")), fileName = fileData.FileName });
                    }
                    else
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                }
                else
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK);
            }
            catch (Exception)
            {

            }
        }
        #endregion


        #endregion
        #region Constructor

        private DelegateCommand _AttachPhoto;
        private DelegateCommand _AttachPhoto2;
        /// <summary>
        /// Passes null to the base class. The two lookup loads are started but not awaited. If a
        /// cached model exists, its values are then copied into the bound properties. The commands
        /// are created last.
        /// </summary>
        public InquireStep3ViewModel(IPageDialogService pageDialogService
            ,PageNavigationService navigationService) : base(null)
        {
            this._navigationService = navigationService;
            this._pageDialogService = pageDialogService;
            Title = Settings.InquireServiceTitel;
            LoadNationalities();
            LoadMobileCodes();


            #region  Set Attachment

            if (AppClient.CashedInquireModel != null)
            {
                this.applicantName = AppClient.CashedInquireModel.applicantName;
                try
                {
                    this.phoneNumber = AppClient.CashedInquireModel?.phoneNumber;
                }
                catch (Exception) { }
                this.idNumber = AppClient.CashedInquireModel.idNumber;
                this.fax = AppClient.CashedInquireModel.fax;
                // The nationality is restored as the matching instance from NationalityList, or
                // null if no item in the list at this point has that ID. The mobile code below is
                // restored the same way.
                this.Nationality = AppClient.CashedInquireModel.Nationality != null ? NationalityList.Where(x => x.ID == AppClient.CashedInquireModel.Nationality.ID).FirstOrDefault() : null;
                this.notes = AppClient.CashedInquireModel.notes;
                this.genderId = AppClient.CashedInquireModel.genderId;
                try
                {
                    this.SelectedMobileCode = AppClient.CashedInquireModel.SelectedMobileCode != null ? mobileCodeList.Where(x => x.ID == AppClient.CashedInquireModel.SelectedMobileCode.ID).FirstOrDefault() : null;
                }
                catch (Exception) { }
                try
                {
                    this.mobileNumber = AppClient.CashedInquireModel.mobileNumber;
                }
                catch (Exception) { }
                this.Email = AppClient.CashedInquireModel.email;
                this.notes = AppClient.CashedInquireModel.notes;

                try
                {
                    if (AppClient.CashedInquireModel.attachments != null)
                    {
                        // Uses the first two cached attachments' names. With fewer entries the
                        // indexer throws, the catch absorbs it, and the field keeps its previous
                        // value.
                        this.ImageName = AppClient.CashedInquireModel.attachments[0]?.fileName;
                    }
                }
                catch (Exception)
                {

                }
                try
                {
                    if (AppClient.CashedInquireModel.attachments != null)
                    {
                        this.ImageName2 = AppClient.CashedInquireModel.attachments[1]?.fileName;
                    }
                }
                catch (Exception)
                {

                }
                try
                {
                    // A null cached list makes the ObservableCollection constructor throw. The
                    // catch absorbs that, and the empty collection created with the field is kept.
                    this.Attachments = new ObservableCollection<Attachment>(AppClient.CashedInquireModel.attachments);
                }
                catch (Exception)
                {

                }

            }
            #endregion
            AttachPhotoCommand = new DelegateCommand(getPhotoAsync);
            DeleteFile = new Command(DeleteFromList);
            CloseService = new Command(CloseServiceMethod);
        }

        /// <summary>
        /// Asks for confirmation on the main thread. On Yes it resolves a navigation service from
        /// the container and navigates to /DashboardPage with an absolute URI, which resets the
        /// navigation stack.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool res = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (res == true)
                {
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }

            });
        }

        #endregion

        #region Bring Data

        /// <summary>
        /// Load Lookups
        /// </summary>
        private async Task LoadNationalities()
        {
            // Builds nationality entries from the "nationalities" lookup, skipping ID 0, and names
            // each entry in Arabic or English by the saved language. NationalityList is rebuilt
            // after each added item, so the final assignment holds every nonzero entry. A null or
            // empty lookup leaves the list unchanged.
            List<lookup> dt = await Lookups_BL.EduIns_GetLookup("nationalities");

            var list = new List<JaldeZo.Helpers.SystemCodes>();
            if (dt != null && dt.Count > 0)
            {
                foreach (var item in dt)
                {
                    if (item.id != 0)
                    {
                        list.Add(new JaldeZo.Helpers.SystemCodes { ID = item.id, Name = Settings.SavedLanguage == "ar" ? item.arabicName : item.englishName });
                        NationalityList = new ObservableCollection<JaldeZo.Helpers.SystemCodes>(list);
                    }
                }
            }
        }



        /// <summary>
        /// Load Lookups
        /// </summary>
        private async Task LoadMobileCodes()
        {
            // Keeps every lookup ID, including 0, and names each entry "0" followed by the ID, so
            // ID 50 becomes "050". That name is the prefix ValidateControls puts before the typed
            // number.
            List<lookup> dt = await Lookups_BL.EduIns_GetLookup("mobileCodes");
            if (dt != null && dt.Count > 0)
            {
                var list = new List<JaldeZo.Helpers.SystemCodes>();
                foreach (var item in dt)
                {
                    list.Add(new JaldeZo.Helpers.SystemCodes { ID = item.id, Name = ("0" + item.id.ToString()) });
                    mobileCodeList = new ObservableCollection<JaldeZo.Helpers.SystemCodes>(list);
                }
            }
        }


        #endregion
    }
}
