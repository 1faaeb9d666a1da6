/*
 * Gathers the first step of an inquiry about an educational institute: the institution, study
 * level, number of years, major, country, an equalization flag and one or more attachments.
 * Attachments come from the camera, the photo gallery or a file picker. Each one is read into
 * base64 and added to both _Model.attachments, which travels to the next page, and Attachments,
 * which the view shows. Deleting removes the entry from both lists by file name. On save,
 * FillModel copies the bound properties into _Model, and ValidateControls checks them in a fixed
 * order. If they pass, _Model is handed to the InquireStep2 page.
 */
using JaldeZo.Helpers;
using JaldeZo.Model;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JaldeZo.Resources;
using System.IO;
using System.Windows.Input;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Path = System.IO.Path;

namespace JaldeZo.ViewModels
{
    public class InquireStep1ViewModel : ViewModelBase
    {
        #region Vars

        /// <summary>
        /// Payload passed to the next step. Its attachments list is kept in step with Attachments
        /// by every add and delete in this class.
        /// </summary>
        public InquireEducationalInstitutesModel _Model;
        public PageNavigationService _navigationService;
        IPageDialogService _pageDialogService;
        DelegateCommand _AttachPhoto;

        string _ImageName;
        /// <summary>
        /// Display copy of the attachments. Each add or remove here is mirrored on
        /// _Model.attachments, but with separate Attachment objects, so the two lists are matched
        /// by fileName rather than by reference.
        /// </summary>
        ObservableCollection<Attachment> _attachments = new ObservableCollection<Attachment>();

        public ObservableCollection<Attachment> Attachments
        {
            get { return _attachments; }
            set { SetProperty(ref _attachments, value); }
        }

        string _currentNumberOfYears;
        string _currentEducationalInstitutionName;
        string _currentStudyLevel;
        int _isCurrentCertificateEqualized;
        int? _issueCountryId;
        string _currentMajor;
        DelegateCommand _SaveCommand;
        DelegateCommand _BackCommand;
        #endregion
        #region Comboes
        LookupsBL Lookups_BL = new LookupsBL();
        /// <summary>
        /// Filled in place by LoadCountries, so a bound picker sees new items through
        /// collection-change events rather than through the CountryList setter.
        /// </summary>
        public ObservableCollection<SystemCodes> _CountryList = new ObservableCollection<SystemCodes>();
        public SystemCodes _Country = new SystemCodes();
        #endregion
        #region configuration

        /// <summary>
        /// The model and its empty attachment list must exist before any command runs, because
        /// getPhotoAsync reads attachments.Count and adds to it directly.
        /// </summary>
        public InquireStep1ViewModel(IPageDialogService pageDialogService, PageNavigationService navigationService) : base(null)
        {
            
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            this.Title = Settings.InquireServiceTitel;

            AttachPhotoCommand = new DelegateCommand(getPhotoAsync);
            DeleteFile = new Command(DeleteFromList);
            _Model = new InquireEducationalInstitutesModel();
            _Model.attachments = new List<Attachment>();
            // The returned task is not waited on here, so the country list fills in after the page
            // has been built.
            LoadCountries();




        }
        #endregion
        #region Commands
        public DelegateCommand AttachPhotoCommand
        {
            get { return _AttachPhoto; }
            set { SetProperty(ref _AttachPhoto, value); }
        }
        /// <summary>
        /// Takes the command parameter as the file name of the attachment to remove.
        /// </summary>
        public ICommand DeleteFile { get; private set; }
        public string ImageName
        {
            get { return _ImageName; }
            set { SetProperty(ref _ImageName, value); }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Acts only when the parameter is a non-null string and the user confirms the prompt. It
        /// then removes the first entry with that file name from each list. Camera items all share
        /// one name and gallery items share another, so one delete removes just one of several
        /// same-named entries. Any exception is swallowed.
        /// </summary>
        async private void DeleteFromList(object obj)
        {
            try
            {
                if (obj != null)
                {
                    string fileName = obj as string;
                    if (fileName != null)
                    {
                       if( await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            // FirstOrDefault gives null when no entry matches, and removing null
                            // from either collection leaves it unchanged rather than throwing.
                            var deletedItem = _Model.attachments?.FirstOrDefault(x => x.fileName == fileName);
                            var deletedItemShow = Attachments?.FirstOrDefault(x => x.fileName == fileName);
                            _Model.attachments?.Remove(deletedItem);
                            Attachments?.Remove(deletedItemShow);
                            ImageName = string.Empty;
                        }
                      
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Shows an action sheet with three sources and branches on the chosen label. The camera
        /// and gallery branches read the image, check its size, and append it to both attachment
        /// lists. The file branch hands off to PickFile.
        /// </summary>
        async private void getPhotoAsync()
        {
            try
            {
                // Proceeds while either list holds 12 or fewer entries. Otherwise it shows the
                // attachment-count message.
                if (_Model.attachments.Count <= 12 || Attachments.Count <= 12)
                {

                    string[] OptionsArray = { ApplicationResource.ScanDocument, ApplicationResource.Gallery, ApplicationResource.Files };
                    // A null result means the sheet was dismissed without a choice, so it is
                    // handled the same as Cancel.
                    var result = await _pageDialogService.DisplayActionSheetAsync("", ApplicationResource.OK, ApplicationResource.Cancel, OptionsArray);
                    if (result == null || result == ApplicationResource.Cancel)
                    { return; }

                    if (result == ApplicationResource.ScanDocument)
                    {
                        try
                        {
                            // The media plugin must be initialized before its camera capability
                            // flags are read.
                            await Plugin.Media.CrossMedia.Current.Initialize();

                            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable ||
                                !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                            {
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.cameraavailable, ApplicationResource.OK, null);
                                return;
                            }
                            // The name is fixed, so every camera attachment is stored as
                            // "PickedImage.jpg". ImageName instead shows the file name of the
                            // saved photo's path.
                            var cameraOptions = new StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.Small,
                                Name = "PickedImage.jpg",
                                SaveToAlbum = true
                            };
                            var file = await CrossMedia.Current.TakePhotoAsync(cameraOptions);
                            if (file == null)
                                return;
                            var fileBytes = file.GetStream();
                            // The limit is 2 × 1024 × 1024 = 2,097,152 bytes. A 2,500,000-byte
                            // photo is rejected, and a file of exactly 2,097,152 bytes passes
                            // because the test is strictly greater-than.
                            if (fileBytes.Length > 2097152)//2048 KB
                            {
                                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                                return;
                            }

                            // The buffer is sized from the stream length and filled by a single
                            // read. The int cast cannot overflow because the size check above caps
                            // the length near 2 MB.
                            byte[] bytes = new byte[fileBytes.Length];
                            await fileBytes.ReadAsync(bytes, 0, (int)fileBytes.Length);
                            var base64 = System.Convert.ToBase64String(bytes);
                            _Model.attachments.Add(new Attachment { content = base64, extension = Path.GetExtension(file.Path), fileName = cameraOptions.Name });
                            Attachments.Add(new Attachment { content = base64, extension = Path.GetExtension(file.Path), fileName = cameraOptions.Name });
                            ImageName = Path.GetFileName(file.Path);

                            return;
                        }
                        catch (Exception ex)
                        {
                            // Camera failures end the command without any message.
                            return;
                        }


                    }

                    else if (result == ApplicationResource.Gallery)
                    {
                        // Unlike the camera branch, this one checks no device capability. Picked
                        // photos are stored under the fixed name "PickedImage", with the extension
                        // taken from the picked file's path.
                        await Plugin.Media.CrossMedia.Current.Initialize();
                        var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
                        {
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small
                        });
                        if (file == null)
                            return;
                        var fileBytes = file.GetStream();
                        if (fileBytes.Length > 2097152)//2048 KB
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                            return;
                        }

                        byte[] bytes = new byte[fileBytes.Length];
                        await fileBytes.ReadAsync(bytes, 0, (int)fileBytes.Length);
                        var base64 = System.Convert.ToBase64String(bytes);
                        _Model.attachments.Add(new Attachment { content = base64, extension = Path.GetExtension(file.Path), fileName = "PickedImage" });
                        ImageName = Path.GetFileName(file.Path);
                        Attachments.Add(new Attachment { content = base64, extension = Path.GetExtension(file.Path), fileName = "PickedImage" });
                        ImageName = Path.GetFileName(file.Path);
                        return;
                    }

                    else if (result == ApplicationResource.Files)
                    {
                        // PickFile is async void and is not awaited, so this method returns while
                        // the file picker is still open.
                        PickFile();
                        return;
                    }
                }
                else

                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK, null);
                    return;
                }

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Accepts only names ending in one of nine suffixes, compared case-insensitively, so
        /// "SCAN.PDF" is allowed. The base64 text from UploadMedia.Filebase64 is added to both
        /// lists under the picked file's own name.
        /// </summary>
        async private void PickFile()
        {
            try
            {
                var fileData = await UploadMedia.PickFile();
                if (fileData == null)
                    return;

                if (fileData.FileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)
                    || fileData.FileName.EndsWith(".doc", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".docx", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ||
                    fileData.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase)
                    || fileData.FileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                {
                    var filebase64 = await UploadMedia.Filebase64(fileData);
                    if (!string.IsNullOrEmpty(filebase64))
                    {
                        // The extension is everything from the last dot, so "report.final.pdf"
                        // gives ".pdf". The suffix check above guarantees that a dot exists.
                        _Model.attachments.Add(new Attachment { content = filebase64, extension = fileData.FileName.Substring(fileData.FileName.LastIndexOf(".")), fileName = fileData.FileName });
                        Attachments.Add(new Attachment { content = filebase64, extension = fileData.FileName.Substring(fileData.FileName.LastIndexOf(".")), fileName = fileData.FileName });
                    }

                    else
                    {
                        // A null or empty base64 result is reported with the file-too-large
                        // message.
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK, null);
                    }
                    return;
                }
                // Reached for any suffix outside the allowed list, for example ".zip".
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK, null);
                return;
            }
            catch (Exception ex)
            {
            }
        }

        public ObservableCollection<SystemCodes> CountryList
        {
            get { return _CountryList; }
            // The extra RaisePropertyChanged fires a CountryList notification even when the same
            // collection is assigned again, a case in which SetProperty alone stays silent.
            set { SetProperty(ref _CountryList, value); RaisePropertyChanged("CountryList"); }
        }

        public SystemCodes Country
        {
            get { return _Country; }
            set { SetProperty(ref _Country, value); }
        }

        public string currentNumberOfYears { get => _currentNumberOfYears; set { SetProperty(ref _currentNumberOfYears, value); } }
        public string currentEducationalInstitutionName { get => _currentEducationalInstitutionName; set { SetProperty(ref _currentEducationalInstitutionName, value); } }
        public string currentStudyLevel { get => _currentStudyLevel; set { SetProperty(ref _currentStudyLevel, value); } }
        public int isCurrentCertificateEqualized { get => _isCurrentCertificateEqualized; set { SetProperty(ref _isCurrentCertificateEqualized, value); } }
        public int? issueCountryId { get => _issueCountryId; set { SetProperty(ref _issueCountryId, value); } }
        public string currentMajor { get => _currentMajor; set { SetProperty(ref _currentMajor, value); } }

        /// <summary>
        /// The command is created on first access and then reused. BackCommand follows the same
        /// pattern.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_SaveCommand == null)
                {
                    _SaveCommand = new DelegateCommand(() => btn_Continue_click());
                }
                return _SaveCommand;
            }

        }
        public DelegateCommand BackCommand
        {
            get
            {
                if (_BackCommand == null)
                {
                    _BackCommand = new DelegateCommand(() => btn_back_click());
                }
                return _BackCommand;
            }

        }



        #endregion
        #region basicMethods

        /// <summary>
        /// Shows the loading indicator, copies the inputs into _Model, then validates. On success
        /// it navigates; on failure it shows the first validation message. FillModel runs first, so
        /// _Model is updated even when validation fails. Navigation is not awaited, so the
        /// indicator is hidden right after navigation begins.
        /// </summary>
        private async void btn_Continue_click()
        {
            try
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Show();
                });

                string ErrorMsg = "";
                FillModel();
                if (ValidateControls(out ErrorMsg))
                { NavigationParameters parameters = new NavigationParameters();
                    // The next page receives the filled model under this key.
                    parameters.Add("Step1Model1", _Model);
                    _navigationService.NavigateAsync("InquireStep2", parameters); }
                else
                {
                    await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ErrorMsg, ApplicationResource.OK, null);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    CallApi.Hide();
                });
            }

            catch (Exception ex)
            { }
        }

        private void btn_back_click()
        {
            _navigationService.GoBackAsync();
        }
        #endregion
        public async override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Shows the loading indicator on entry. The save command hides it again after it
            // finishes.
            CallApi.Show();
        }

        /// <summary>
        /// Recreates the model if it is null, then copies each bound value across. The country is
        /// taken from the selected Country rather than from issueCountryId, so no selection yields
        /// a null issueCountryId.
        /// </summary>
        public void FillModel()
        {
            if (_Model == null)
            {
                _Model = new InquireEducationalInstitutesModel();
            }
            _Model.currentEducationalInstitutionName = currentEducationalInstitutionName;
            _Model.currentStudyLevel = currentStudyLevel;
            if ( !string.IsNullOrEmpty(_currentNumberOfYears) ||  _currentNumberOfYears != "0")
            {
                _Model.currentNumberOfYears = _currentNumberOfYears;
            }else
            if (!string.IsNullOrEmpty(_currentNumberOfYears) || _currentNumberOfYears != "0")
            {
                _Model.currentNumberOfYears = _currentNumberOfYears;
            }
            else
            {
                _currentNumberOfYears = _Model?.currentNumberOfYears;
            }
            _Model.currentMajor = currentMajor;
            _Model.issueCountryId = Country?.ID;
            _Model.isCurrentCertificateEqualized = isCurrentCertificateEqualized;

        }

        /// <summary>
        /// Checks fields in this order: institution name, study level, years, country, major, then
        /// attachments. It returns at the first failure with that field's message. For example, an
        /// empty name together with no attachments reports only the name message. The text fields
        /// are read from their backing fields.
        /// </summary>
        public bool ValidateControls(out string ErrorMsg)
        {
            bool Valid = true;
            ErrorMsg = "";

            if (string.IsNullOrEmpty(_currentEducationalInstitutionName))
            {
                ErrorMsg = ApplicationResource.Validation_EducationalInstitute;
                Valid = false;
                return Valid;
            }
            if (string.IsNullOrEmpty(_currentStudyLevel))
            {
                ErrorMsg = ApplicationResource.validation_Degree;
                Valid = false;
                return Valid;
            }

            try
            {
                // Years must fall between 1 and 9 inclusive. "9" passes and "10" or "0" fails.
                if (int.Parse(_currentNumberOfYears) < 1 || int.Parse(_currentNumberOfYears) > 9)
                {
                    ErrorMsg = ApplicationResource.InvalidcurrentYears;
                    Valid = false;
                    return Valid;
                }
            } catch (Exception ex) {
            }
            // The default Country is a new SystemCodes, and LoadCountries never adds an entry with
            // ID 0. So an ID of 0 here means nothing has been picked.
            if (Country == null || Country?.ID == 0)
            {
                ErrorMsg = ApplicationResource.Validation_Country;
                Valid = false;
                return Valid;
            }
            if (string.IsNullOrEmpty(_currentMajor))
            {
                ErrorMsg = ApplicationResource.Validation_major;
                Valid = false;
                return Valid;
            }
            // At least one displayed attachment is required.
            if (Attachments == null || Attachments.Count == 0)
            {
                ErrorMsg = ApplicationResource.Validation_Attached;
                Valid = false;
                return Valid;
            }
            return Valid;
        }
        /// <summary>
        /// Fetches the "countries" lookup and skips entries with id 0. Each name is shown in Arabic
        /// when the saved language is "ar" and in English otherwise. An empty or null result leaves
        /// the list unchanged.
        /// </summary>
        private async Task LoadCountries()
        {

            var objEdu = await Lookups_BL.EduIns_GetLookup("countries");

            if (objEdu != null && objEdu.Count > 0)
            {
                foreach (var x in objEdu)
                {
                    if (x.id != 0)
                        _CountryList.Add(new SystemCodes()
                        {
                            ID = x.id,
                            Name = (Helpers.Settings.SavedLanguage == "ar") ? x.arabicName : x.englishName
                        });
                }
            }
        }
    }
}
