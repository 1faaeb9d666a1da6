/*
 * Runs a three-step certificate equivalence request form, and shows an existing request read-only
 * when a request id is passed in. OnViewAppearing fills the lookup lists for gender, zones,
 * nationalities and grade levels 1 to 12. It then either loads the saved request through
 * GetViewData or prefills a new form from the user profile. Pickers and radio-style commands write
 * into one shared CertificateEquivalenceUiModel, and the step pages are built with this same
 * instance. ContinueCommand, with parameter "1", "2" or "3", validates one step's fields and then
 * pushes the next page or posts the request. Attachments from the camera, the gallery or the file
 * picker are held as base64 strings and copied into the request when it is built.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// NotifyPropertyChanged, HandleWebRequest, ChangeBusyStatus, ShowDialog, PageIsBusy,
    /// Navigation and Title are used here without being declared in this class, so they come from
    /// newBaseViewModel.
    /// </summary>
    public class EquivalenceStep1ViewModel : newBaseViewModel
    {
        /// <summary>
        /// Starts non-null so OnViewAppearing can read UserProfileData.userProfile before any load;
        /// a null userProfile is what triggers GetUserProfileData.
        /// </summary>
        private UserSerrviceProfileDetailsUiModel _userProfileData = new UserSerrviceProfileDetailsUiModel();
        /// <summary>
        /// Starts as an empty object rather than null, so GetCreateJsonModel can read
        /// SelectedGender.id even if no gender was ever picked.
        /// </summary>
        private LookupsUiModel selectedGender = new LookupsUiModel();
        private List<LookupsUiModel> genderList;
        /// <summary>
        /// Holds the form state shared by all three step pages. GetViewData and GetUserProfileData
        /// replace it with a new instance, so views must bind through the
        /// CertificateEquivalenceUiModel property to see the replacement.
        /// </summary>
        private CertificateEquivalenceUiModel _certificateEquivalenceUiModel = new CertificateEquivalenceUiModel();
        private LookupsUiModel selectedZone = new LookupsUiModel();
        private List<LookupsUiModel> zoneList = new List<LookupsUiModel>();
        /// <summary>
        /// Display name of the pickup place, filled only in view mode by GetViewData from
        /// PickUpList.
        /// </summary>
        private string _placeofPickDocument;
        private bool _issVisibleMode;
        private bool _isShowMode;
        private bool isView;
        private bool _isViewMode;
        private bool _privateschoolchecked;
        private bool _publicshoolchecked;
        private bool _workchecked;
        private bool _studychecked;
        private bool _primarychecked;
        private bool _secondarychecked;
        private bool _gradelevel2;
        private bool _gradelevel1;
        private List<GradeLevel> _gradelevellist;
        private GradeLevel _selectedlevel = new GradeLevel();
        /// <summary>
        /// The pickup place chosen on step 3; its id is checked before submit and sent as
        /// placeToPickDocumentId.
        /// </summary>
        private LookupsUiModel _selectWorkPickUpPlace = new LookupsUiModel();
        private List<LookupsUiModel> _PickUpList = new List<LookupsUiModel>();
        private LookupsUiModel selectNationality;
        private List<LookupsUiModel> selectNationalityList;
        /// <summary>
        /// A non-null value makes OnViewAppearing load that request read-only instead of starting a
        /// new one.
        /// </summary>
        private string _requestid;
        private IEquivalenceGeneralEducationWebRequest _certificateEquivelance;
        private ILookupsWebRequests _lookupsWebRequests;
        /// <summary>
        /// Sent as serviceId in the posted request and passed to the step 2 and step 3 pages.
        /// </summary>
        private int _Serviceid;
        /// <summary>
        /// Files added by UploadAttachment_Method and PickFile; each entry carries a fileName and
        /// base64 fileContent.
        /// </summary>
        private ObservableCollection<AttachmentJsonModel> _attachments;

        public ICommand ContinueCommand { get; set; }
        public ICommand CertificateSchoolTypeCommand { get; set; }
        public ICommand CertificateLevelCommand { get; set; }
        public ICommand EquivalenceForCommand { get; set; }
        public ICommand CloseService { get; set; }
        public UserSerrviceProfileDetailsUiModel UserProfileData
        {
            get { return _userProfileData; }
            set
            {
                _userProfileData = value;
                NotifyPropertyChanged("UserProfileData");
            }
        }

        public List<LookupsUiModel> GenderList
        {
            get { return genderList; }
            set
            {
                genderList = value;
                NotifyPropertyChanged(nameof(GenderList));
            }
        }

        /// <summary>
        /// Null assignments are ignored, so the previous selection survives when a picker reports
        /// no selection.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get { return selectedGender; }
            set
            {
                if (value == null) return;

                selectedGender = value;
                NotifyPropertyChanged(nameof(SelectedGender));
            }
        }

        public CertificateEquivalenceUiModel CertificateEquivalenceUiModel
        {
            get { return _certificateEquivalenceUiModel; }
            set
            {
                _certificateEquivalenceUiModel = value;
                NotifyPropertyChanged(nameof(CertificateEquivalenceUiModel));
            }
        }

        public string PlaceofPickDocument
        {
            get { return _placeofPickDocument; }
            set
            {
                _placeofPickDocument = value;
                NotifyPropertyChanged("PlaceofPickDocument");
            }
        }
        public bool IsVisibleMode
        {
            get { return _issVisibleMode; }
            set
            {
                _issVisibleMode = value;
                NotifyPropertyChanged(nameof(IsVisibleMode));
            }
        }
        public bool IsShowMode
        {
            get { return _isShowMode; }
            set
            {
                _isShowMode = value;
                NotifyPropertyChanged(nameof(IsShowMode));
            }
        }

        /// <summary>
        /// Besides storing the selection, copies the zone id into the model as a number; for
        /// example, id "4" sets Zone to 4. An id that is not numeric makes int.Parse throw, the
        /// exception is caught, and Zone keeps its old value.
        /// </summary>
        public LookupsUiModel SelectedZone
        {
            get { return selectedZone; }
            set
            {
                selectedZone = value;
                NotifyPropertyChanged(nameof(SelectedZone));
                try
                {
                    if (SelectedZone?.id != null)
                    {
                        CertificateEquivalenceUiModel.Zone = int.Parse(SelectedZone?.id);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        public List<LookupsUiModel> ZoneList
        {
            get { return zoneList; }
            set
            {
                zoneList = value;
                NotifyPropertyChanged(nameof(ZoneList));
            }
        }
        public bool IsView
        {
            get { return isView; }
            set
            {
                isView = value;
                NotifyPropertyChanged(nameof(IsView));
            }
        }
        public bool IsViewMode
        {
            get { return _isViewMode; }
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged(nameof(IsViewMode));
            }
        }

        public bool privateschoolchecked
        {
            get { return _privateschoolchecked; }
            set
            {
                _privateschoolchecked = value;
                NotifyPropertyChanged(nameof(privateschoolchecked));
            }
        }
        public bool publicshoolchecked
        {
            get { return _publicshoolchecked; }
            set
            {
                _publicshoolchecked = value;
                NotifyPropertyChanged(nameof(publicshoolchecked));
            }
        }
        public bool workchecked
        {
            get { return _workchecked; }
            set
            {
                _workchecked = value;
                NotifyPropertyChanged(nameof(workchecked));
            }
        }
        public bool studychecked
        {
            get { return _studychecked; }
            set
            {
                _studychecked = value;
                NotifyPropertyChanged(nameof(studychecked));
            }
        }
        public bool primarychecked
        {
            get { return _primarychecked; }
            set
            {
                _primarychecked = value;
                NotifyPropertyChanged(nameof(primarychecked));
            }
        }
        public bool secondarychecked
        {
            get { return _secondarychecked; }
            set
            {
                _secondarychecked = value;
                NotifyPropertyChanged(nameof(secondarychecked));
            }
        }
        public bool gradelevel2
        {
            get { return _gradelevel2; }
            set
            {
                _gradelevel2 = value;
                NotifyPropertyChanged(nameof(gradelevel2));
            }
        }
        public bool gradelevel1
        {
            get { return _gradelevel1; }
            set
            {
                _gradelevel1 = value;
                NotifyPropertyChanged(nameof(gradelevel1));
            }
        }
        /// <summary>
        /// Picking level "7" sets GradeLevelId to 7. Step 3 rejects a GradeLevelId of 0, so a level
        /// must have been picked through this setter or restored by GetViewData.
        /// </summary>
        public GradeLevel SelectedLevel
        {
            get { return _selectedlevel; }
            set
            {
                if (value == null) return;

                _selectedlevel = value;
                NotifyPropertyChanged(nameof(SelectedLevel));
                CertificateEquivalenceUiModel.GradeLevelId = _selectedlevel.id;
            }
        }

        public List<GradeLevel> GradeLevelList
        {
            get { return _gradelevellist; }
            set
            {
                _gradelevellist = value;
                NotifyPropertyChanged(nameof(GradeLevelList));
            }
        }

        /// <summary>
        /// Null is ignored, so the field never becomes null and step 3 can read
        /// SelectWorkPickUpPlace.id directly.
        /// </summary>
        public LookupsUiModel SelectWorkPickUpPlace
        {
            get { return _selectWorkPickUpPlace; }
            set
            {
                if (value == null) return;

                _selectWorkPickUpPlace = value;
                NotifyPropertyChanged(nameof(SelectWorkPickUpPlace));
            }
        }

        /// <summary>
        /// Stores the nationality's Name, not its id, in the model, and only when the id is
        /// present.
        /// </summary>
        public LookupsUiModel SelectNationality
        {
            get { return selectNationality; }
            set
            {
                if (value == null) return;
                selectNationality = value;
                NotifyPropertyChanged(nameof(SelectNationality));
                if (selectNationality?.id != null)
                {
                    CertificateEquivalenceUiModel.Nationality = selectNationality?.Name;
                }
            }
        }
        public List<LookupsUiModel> SelectNationalityList
        {
            get { return selectNationalityList; }
            set
            {
                selectNationalityList = value;
                NotifyPropertyChanged("SelectNationalityList");
            }
        }

        public List<LookupsUiModel> PickUpList
        {
            get { return _PickUpList; }
            set
            {
                _PickUpList = value;
                NotifyPropertyChanged(nameof(PickUpList));
            }
        }
        public string Requestid
        {
            get { return _requestid; }
            set
            {
                _requestid = value;
                NotifyPropertyChanged(nameof(Requestid));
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

        public ICommand DeleteCommand { get; set; }

        public ICommand UploadFile { get; set; }
        /// <summary>
        /// The web request services fall back to their shared Instance objects when none are
        /// injected. A non-null requestid puts the page into read-only view mode.
        /// </summary>
        public EquivalenceStep1ViewModel(string title, int Serviceid, IEquivalenceGeneralEducationWebRequest certificateequivalence = null, ILookupsWebRequests lookupsWebRequests = null, string requestid = null)
        {
            _certificateEquivelance = certificateequivalence ?? EquivalenceGeneralEducationWebRequest.Instance;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            _Serviceid = Serviceid;
            Title = title;
            SetupCommands();
            // The lists are created here because OnViewAppearing adds grade levels to
            // GradeLevelList without creating it first, and the empty-list checks there expect
            // non-null lists.
            GradeLevelList = new List<GradeLevel>();
            SelectNationalityList = new List<LookupsUiModel>();
            PickUpList = new List<LookupsUiModel>();
            Attachments = new ObservableCollection<AttachmentJsonModel>();
            if (requestid != null)
            {
                Requestid = requestid;
            }
        }
        /// <summary>
        /// Command&lt;object&gt; hands each handler the view's CommandParameter; ContinueCommand
        /// receives "1", "2" or "3" and the radio commands receive "0" or another value.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command<object>(CertificateEquivalenceCommandExcute);
            CertificateLevelCommand = new Command<object>(CertificateLevelCommandExcute);
            CertificateSchoolTypeCommand = new Command<object>(CertificateSchoolTypeCommandExcute);
            EquivalenceForCommand = new Command<object>(EquivalenceForCommandExcute);
            DeleteCommand = new Command<object>(DeleteFromList);
            UploadFile = new Command(UploadAttachment_Method);
            CloseService = new Command(CloseServiceMethod);
        }
        /// <summary>
        ///         DISPLAY LIST DATA METHODS STARTS
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {
                if (obj != null)
                {
                    var id = obj as string;
                    if (id != null)
                    {
                        var ans = await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No);
                        if (ans)
                        {
                            var del = Attachments?.FirstOrDefault(x => x.fileName == id);
                            Attachments?.Remove(del);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Lets the user pick a document through UploadMedia and adds it to Attachments as base64
        /// only if its name ends in one of the listed document or image extensions.
        /// </summary>
        private async void PickFile()
        {
            try
            {
                var fileData = await Helpers.UploadMedia.PickFile();
                if (fileData == null)
                    return;

                if (fileData.FileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".doc", StringComparison.OrdinalIgnoreCase)
                    || fileData.FileName.EndsWith(".docx", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)
                    || fileData.FileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)
                    || fileData.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".png"))
                {
                    // An empty result from Filebase64 is reported with the too-large-file message,
                    // and nothing is added.
                    string fileContent = await Helpers.UploadMedia.Filebase64(fileData);
                    if (!String.IsNullOrEmpty(fileContent) )
                    {
                        Attachments.Add(new AttachmentJsonModel
                        {
                            fileContent = fileContent,
                            fileName = fileData.FileName
                        });
                    }
                    else
                    {

                        ChangeBusyStatus(false, null);
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                    }

                }
                else
                {

                    ChangeBusyStatus(false, null);
                    await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Offers camera, gallery or file picker, turns the chosen file into base64 and adds it to
        /// Attachments. The busy indicator is cleared on every exit path.
        /// </summary>
        private async void UploadAttachment_Method(object obj)
        {
            try
            {
                // The picker opens only while the list holds 12 items or fewer; otherwise the
                // attachment-count alert is shown.
                if (Attachments.Count <= 12)
                {

                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    string[] Actions = { ApplicationResource.ScanDocument, ApplicationResource.Gallery, ApplicationResource.Files };
                    // A null or Cancel result ends the method with the busy indicator cleared and
                    // nothing added.
                    var result = await Application.Current.MainPage.DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel, Actions);
                    if (result == null || result == ApplicationResource.Cancel)
                    {

                        ChangeBusyStatus(false, null);
                        return;
                    }

                    byte[] bytes;
                    if (result == ApplicationResource.ScanDocument)
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);

                        await CrossMedia.Current.Initialize();

                        // Takes a small-size photo and also saves it to the device album; a null
                        // result means the camera was dismissed.
                        var photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true
                        });

                        if (photo == null)
                        {

                            ChangeBusyStatus(false, null);
                            return;
                        }

                        var stream = photo.GetStream();

                        // Camera photos are limited to 1024 * 1024 = 1,048,576 bytes; a larger
                        // stream shows the too-large alert and adds nothing.
                        if (stream.Length > 1024 * 1024)
                        {

                            ChangeBusyStatus(false, null);
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                            return;
                        }

                        bytes = new byte[stream.Length];
                        // Reads the whole stream into a buffer sized to its length, then encodes
                        // it as base64.
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);

                        string base64 = Convert.ToBase64String(bytes);
                        // The add runs on the main thread because Attachments is an
                        // ObservableCollection bound to the UI.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Attachments.Add(new AttachmentJsonModel
                            {
                                fileContent = base64,
                                fileName = System.IO.Path.GetFileName(photo.Path)
                            });
                        });
                        ChangeBusyStatus(false, null);
                    }
                    else if (result == ApplicationResource.Gallery)
                    {
                        try
                        {
                            ChangeBusyStatus(true, ApplicationResource.Loading);

                            await CrossMedia.Current.Initialize();
                            var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,

                            });

                            if (photo == null)
                            {

                                ChangeBusyStatus(false, null);
                                return;
                            }

                            var stream = photo.GetStream();
                            // Gallery images may be up to 2 * 1024 * 1024 = 2,097,152 bytes, twice
                            // the camera limit.
                            if (stream.Length > 2 * 1024 * 1024)
                            {
                                ChangeBusyStatus(false, null);
                                await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }

                            bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);

                            string base64 = Convert.ToBase64String(bytes);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Attachments.Add(new AttachmentJsonModel
                                {
                                    fileContent = base64,
                                    fileName = System.IO.Path.GetFileName(photo.Path)
                                });
                            });
                            ChangeBusyStatus(false, null);
                        }
                        catch (Exception ex)
                        {
                            ChangeBusyStatus(false, null);
                            return;
                        }
                    }
                    else if (result == ApplicationResource.Files)
                    {
                        // PickFile shows its own alerts and adds the file itself.
                        PickFile();
                    }
                    ChangeBusyStatus(false, null);
                }
                else
                {
                    await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                ChangeBusyStatus(false, null);
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// In read-only mode (IsShowMode) goes straight to the dashboard. In edit mode it asks for
        /// confirmation first, so an unsaved form is not left by accident. The absolute URI makes
        /// Prism start a new navigation stack at DashboardPage.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IsShowMode)
                {
                    var dashboard = await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new System.Uri("/DashboardPage", UriKind.Absolute));
                }
                else
                {
                    if (await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        var dashboard = await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new System.Uri("/DashboardPage", UriKind.Absolute));
                    }

                }

            });
        }

        /* COMMANDS*/

        private async void EquivalenceForCommandExcute(object obj)
        {

            // A string parameter overwrites EquivalencFor. Any other parameter keeps the stored
            // value, and the radio flags and pickup list are refreshed from it.
            if (obj is string strValue)
            {
                CertificateEquivalenceUiModel.EquivalencFor = strValue;
            }

            // "1" means study and "0" means work. Each choice reloads PickUpList from its own
            // lookup, so the pickup places always match the selected purpose.
            if (CertificateEquivalenceUiModel.EquivalencFor == "1")
            {
                studychecked = true;
                workchecked = false;
                await studyPlace();
            }
            else if (CertificateEquivalenceUiModel.EquivalencFor == "0")
            {
                studychecked = false;
                workchecked = true;
                await workplace();
            }

        }
        /// <summary>
        /// Loads the pickup places for study. On failure PickUpList keeps its previous contents.
        /// </summary>
        public async Task studyPlace()
        {
            var studyPlaceRequest = _lookupsWebRequests.GetPickUpPlaceStudy();
            var (status, model) = await HandleWebRequest(studyPlaceRequest, true, ApplicationResource.Loading);
            if (status == true)
            {
                PickUpList = LookupsUiModel.GetListUiFromJsonModel(model.list);
            }
        }
        /// <summary>
        /// Loads the pickup places for work. GetViewData and step 2 both await this before using
        /// PickUpList.
        /// </summary>
        public async Task workplace()
        {
            var WorkPlaceRequest = _lookupsWebRequests.GetPickUpPlaceWork();
            var (status, model) = await HandleWebRequest(WorkPlaceRequest, true, ApplicationResource.Loading);
            if (status == true)
            {
                PickUpList = LookupsUiModel.GetListUiFromJsonModel(model.list);
            }
        }
        /// <summary>
        /// Only the string "0" selects Primary; any other value, null included, selects Secondary.
        /// The model stores the localized resource text, not the code.
        /// </summary>
        private void CertificateLevelCommandExcute(object obj)
        {
            if (obj is string strValue && strValue == "0")
            {
                primarychecked = true;
                secondarychecked = false;
                CertificateEquivalenceUiModel.CertificateLevel = ApplicationResource.Primary;
            }
            else
            {
                primarychecked = false;
                secondarychecked = true;
                CertificateEquivalenceUiModel.CertificateLevel = ApplicationResource.Secondary;
            }
        }
        /// <summary>
        /// Only "0" selects public school; anything else selects private school. As with the level,
        /// the localized resource text is stored in the model.
        /// </summary>
        private void CertificateSchoolTypeCommandExcute(object obj)
        {
            if (obj is string strValue && strValue == "0")
            {
                publicshoolchecked = true;
                privateschoolchecked = false;
                CertificateEquivalenceUiModel.CertificateSchoolType = ApplicationResource.publicschool; ;
            }
            else
            {
                publicshoolchecked = false;
                privateschoolchecked = true;
                CertificateEquivalenceUiModel.CertificateSchoolType = ApplicationResource.Privateschool; ;
            }

        }

        /// <summary>
        /// Handles Continue for all three pages. The parameter picks the step: "1" checks step 1
        /// and opens step 2, "2" checks step 2 and opens step 3, and "3" checks step 3 and posts
        /// the request. Any other value only copies the gender and zone into the model.
        /// </summary>
        private async void CertificateEquivalenceCommandExcute(Object decisive)
        {
            try
            {
                // Gender and zone are copied from the pickers on every call, so the checks below
                // see the current selections.
                if (SelectedGender?.id != null)
                {
                    CertificateEquivalenceUiModel.Gender = SelectedGender?.id;
                }
                try
                {
                    if (SelectedZone?.id != null)
                    {
                        CertificateEquivalenceUiModel.Zone = int.Parse(SelectedZone?.id);
                    }
                }
                catch (Exception ex)
                {
                }

                if (string.Equals((decisive as string), "1", StringComparison.OrdinalIgnoreCase)) // 1 means moving to step 2
                {
                    // These strings must match CertificateEquivalenceUiModel property names
                    // exactly, because ScopeValidation finds the properties by name through
                    // reflection.
                    var validationlist = new List<string>()
                    {
                        "StudentName", "StudentNumber", "FatherName","Nationality", "ContactNo", "DateofBirth", "Gender"
                    };

                    (bool isvalid, string erroMessageString) = ScopeValidation(CertificateEquivalenceUiModel, validationlist);
                    if (isvalid)
                    {
                        // Checks the phone format only after every required field is present, so
                        // the user sees the missing-field message first.
                        if (!ValidationUtils.isValidMobile(CertificateEquivalenceUiModel.ContactNo))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK);
                            return;
                        }
                        // Rejects a birth date whose text equals today's date at 00:00:00 in this
                        // exact format.
                        if (CertificateEquivalenceUiModel.DateofBirth == DateTime.Now.Date.ToString("MM/dd/yyyy HH:mm:ss"))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Valid_DateOfbirth, ApplicationResource.OK);
                            return;
                        }
                        // "0" is the id of the placeholder entry that OnViewAppearing puts at the
                        // top of GenderList, so choosing it counts as no gender.
                        if (CertificateEquivalenceUiModel.Gender == "0")
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Gender, ApplicationResource.OK);
                            return;
                        }
                        // Restores the zone picker from the stored Zone number before step 2
                        // opens, so the page shows the zone already chosen.
                        if (CertificateEquivalenceUiModel.Zone != 0)
                        {
                            SelectedZone = zoneList.FirstOrDefault(x => x.id == CertificateEquivalenceUiModel.Zone.ToString());

                        }
                        // Step 2 gets this same view model, so its fields edit the shared
                        // CertificateEquivalenceUiModel. The default school type below is set
                        // after the push returns.
                        await Navigation.PushModalAsync(new EquivalenceStep2(this, this._Serviceid));
                        // Pre-selects public school on the first visit to step 2, so that field
                        // always has a value when the request is built.
                        if (string.IsNullOrEmpty(CertificateEquivalenceUiModel.CertificateSchoolType))
                        {
                            publicshoolchecked = true;
                            CertificateEquivalenceUiModel.CertificateSchoolType = ApplicationResource.publicschool;
                        }

                    }
                    else
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + erroMessageString, ApplicationResource.OK);
                    }

                }
                if (string.Equals((decisive as string), "2", StringComparison.OrdinalIgnoreCase)) // 2 means moving to step 3
                {
                    var validationlist = new List<string>()
                    {
                        "SchoolName", "Zone", "CountryofStudy","SchoolType",
                    };

                    (bool isvalid, string erroMessageString) = ScopeValidation(CertificateEquivalenceUiModel, validationlist);
                    if (isvalid)
                    {
                       
                        // A picked zone is required here as well as by ScopeValidation, because
                        // Zone holds a number parsed from the selection and the picker's Name is
                        // the direct sign that a zone was chosen.
                        if (SelectedZone?.Name == null)
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Zone, ApplicationResource.OK);
                            return;
                        }
                        // On the first visit to step 3, defaults the purpose to work ("0") and
                        // loads the work pickup places only if none are loaded. It also
                        // pre-selects the Primary level.
                        await Navigation.PushModalAsync(new EquivalenceStep3(this, this._Serviceid));
                        if (string.IsNullOrEmpty(CertificateEquivalenceUiModel.EquivalencFor))
                        {
                            workchecked = true;
                            CertificateEquivalenceUiModel.EquivalencFor = "0";
                            if (PickUpList == null || PickUpList?.Count == 0)
                            {
                                await workplace();
                            }
                        }
                        if (string.IsNullOrEmpty(CertificateEquivalenceUiModel.CertificateLevel))
                        {
                            primarychecked = true;
                            CertificateEquivalenceUiModel.CertificateLevel = ApplicationResource.Primary;
                        }

                    }
                    else
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + erroMessageString, ApplicationResource.OK);
                    }
                }
                if (string.Equals((decisive as string), "3", StringComparison.OrdinalIgnoreCase)) // 3 will means save
                {
                    var validationlist = new List<string>()
                    {
                        "WhomToSubmit","GraduateYear", "CertificateName", "CertificateLevel", "CertificateSchoolName"
                    };

                    (bool isvalid, string erroMessageString) = ScopeValidation(CertificateEquivalenceUiModel, validationlist);
                    if (isvalid)
                    {
                        // GradeLevelId is not in the scope list above, so 0, meaning no level
                        // picked, is checked here.
                        if (CertificateEquivalenceUiModel.GradeLevelId  == 0)
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_GradeLevelId, ApplicationResource.OK);
                            return;
                        }
                        // SelectWorkPickUpPlace starts as an empty object, so an empty id means no
                        // pickup place was chosen.
                        if (string.IsNullOrEmpty(SelectWorkPickUpPlace.id))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.PlaceofPickDocument, ApplicationResource.OK);
                            return;
                        }
                        try
                        {
                            // The graduation year must parse as an integer and pass IsBetween with
                            // 1990 and the year after the current one.
                            if (!(int.Parse(CertificateEquivalenceUiModel.GraduateYear).IsBetween(1990, DateTime.Now.AddYears(1).Year)))
                            {
                                await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_gradeyear, ApplicationResource.OK);
                                return;
                            }
                        }
                        catch (Exception ex)
                        {

                        }


                        // Returns without posting while PageIsBusy is set.
                        if (PageIsBusy) return;


                        var certificateEquivalenceJsonModel = GetCreateJsonModel();
                        if (certificateEquivalenceJsonModel == null) return;

                        var postEventRequest = this._certificateEquivelance.PostCertificateEquivalence(certificateEquivalenceJsonModel);
                        // Posts the request with the loading indicator. Only a successful status
                        // shows the confirmation and opens the follow-up page.
                        var (status, obj) = await HandleWebRequest(postEventRequest, true, ApplicationResource.Loading);
                        if (status)
                        {
                            // The message joins the success and request-number resource texts with
                            // the applicationId returned by the server.
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage + ApplicationResource.requestnumberis + obj.applicationId, ApplicationResource.OK);
                            var createresult = (status, obj);
                            CallApi.Show();

                            // Opens HappinessMeterView with the new applicationId from the saved
                            // result tuple.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushModalAsync(new HappinessMeterView(7568.ToString(), createresult.obj.applicationId, true, false, null, 4));


                            });
                            CallApi.Hide();
                        }

                    }
                    else
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + erroMessageString, ApplicationResource.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the three steps is written to the console and the CallApi
                // indicator is hidden. No alert is shown.
                Console.WriteLine(ex);
                CallApi.Hide();
            }
        }

        /* DATA METHODS*/


        private async Task GetzoneListData()
        {
            try
            {
                ZoneList = new List<LookupsUiModel>();

                var lIcenceRequest = _lookupsWebRequests.GetProfileZone();
                var (status, licencesModel) = await HandleWebRequest(lIcenceRequest, false, null);

                if (status)
                {
                    ZoneList = LookupsUiModel.GetListUiFromJsonModel(licencesModel.list);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns true only when every model property named in validationscope has a non-blank
        /// ToString value; null counts as blank, and names with no matching property are ignored.
        /// The message is the localized resource string keyed by the first blank property name in
        /// reflection order. For example, with scope {"StudentName","FatherName"} and FatherName
        /// null, it returns (false, text of resource "FatherName").
        /// </summary>
        public Tuple<bool, string> ScopeValidation(CertificateEquivalenceUiModel _certificateequivalenceUiModel, List<string> validationscope)
        {
            bool isvalid = _certificateequivalenceUiModel.GetType().GetProperties()
                .Where(x => validationscope.Contains(x.Name)).Select(c => !string.IsNullOrWhiteSpace(c?.GetValue(_certificateequivalenceUiModel)?.ToString())).ToList().All((p) => p == true);
            var errorMessageKeys = _certificateequivalenceUiModel.GetType().GetProperties()
                .Where(x => string.IsNullOrWhiteSpace(x?.GetValue(_certificateequivalenceUiModel)?.ToString()) && validationscope.Contains(x.Name)).Select(c => c.Name).ToList();
            // When nothing is missing the message is empty. Each property name doubles as a
            // resource key, so renaming a property also needs a matching resource entry.
            string errorMessageString = (errorMessageKeys != null && errorMessageKeys.Any()) ? ApplicationResource.ResourceManager?.GetString(errorMessageKeys?.FirstOrDefault(), ApplicationResource.Culture) : string.Empty;
            return Tuple.Create(isvalid, errorMessageString);
        }

        /// <summary>
        /// Maps the shared form model and the current selections into the JSON body for
        /// PostCertificateEquivalence. Gender comes from SelectedGender, the pickup place from
        /// SelectWorkPickUpPlace, and serviceId from the constructor argument.
        /// </summary>
        private CertificateEquivalenceJsonModel GetCreateJsonModel()
        {
            // A new list is built on each call, so building the body again does not add the same
            // attachments twice.
            CertificateEquivalenceUiModel.Attachments = new List<AttachmentJsonModel>();
            CertificateEquivalenceUiModel.Attachments.AddRange(Attachments);

            CertificateEquivalenceJsonModel certificateEquivalenceJsonModel = new CertificateEquivalenceJsonModel()
            {
                name = CertificateEquivalenceUiModel.StudentName,
                fatherName = CertificateEquivalenceUiModel.FatherName,
                studentNumber = CertificateEquivalenceUiModel.StudentNumber,
                contactNo = CertificateEquivalenceUiModel.ContactNo,
                nationality = CertificateEquivalenceUiModel.Nationality,
                dateOfBirth = CertificateEquivalenceUiModel.DateofBirth,
                gender = SelectedGender.id,
                certificateLevel = CertificateEquivalenceUiModel.CertificateLevel,
                certificateName = CertificateEquivalenceUiModel.CertificateName,
                certificateSchoolName = CertificateEquivalenceUiModel.CertificateSchoolName,
                certificateSchoolType = CertificateEquivalenceUiModel.CertificateSchoolType,
                countryOfStudy = CertificateEquivalenceUiModel.CountryofStudy,
                equivalencFor = CertificateEquivalenceUiModel.EquivalencFor,
                gradeLevelId = CertificateEquivalenceUiModel.GradeLevelId.ToString(),
                graduateYear = CertificateEquivalenceUiModel.GraduateYear,
                placeToPickDocumentId = SelectWorkPickUpPlace?.id,
                zoneId = CertificateEquivalenceUiModel.Zone.ToString(),
                whomToSubmit = CertificateEquivalenceUiModel.WhomToSubmit,
                comments = CertificateEquivalenceUiModel.Comments,
                serviceId = _Serviceid.ToString(),
                attachments = CertificateEquivalenceUiModel.Attachments,
                schoolName = CertificateEquivalenceUiModel.SchoolName

            };

            return certificateEquivalenceJsonModel;
        }
        /// <summary>
        /// Loads nationalities only when the list is empty; a failed request leaves the empty list
        /// so a later call can try again.
        /// </summary>
        private async Task LoadNationality()
        {
            if (SelectNationalityList == null || SelectNationalityList.Count == 0)
            {
                SelectNationalityList = new List<LookupsUiModel>();

                var nIcenceRequest = _lookupsWebRequests.GetNationalities();
                var (status, licencesModel) = await HandleWebRequest(nIcenceRequest, false, null);

                if (status)
                {
                    SelectNationalityList = LookupsUiModel.GetListUiFromJsonModel(licencesModel.list);

                }
            }
        }
        /// <summary>
        /// Loads a saved request and restores every picker, radio flag, pickup place name and
        /// attachment from it for read-only display. It relies on GenderList, ZoneList and
        /// GradeLevelList having been filled first by OnViewAppearing.
        /// </summary>
        private async Task GetViewData()
        {
            try
            {
                // Switches the page into show mode; CloseServiceMethod then goes to the dashboard
                // without asking.
                IsVisibleMode = false;
                IsShowMode = true;
                var getdatarequest = _certificateEquivelance.GetServiceViewData(Requestid);
                var result = await HandleWebRequest(getdatarequest, false, null);
                if (result.Item1)
                {
                    PickUpList = new List<LookupsUiModel>();
                    CertificateEquivalenceUiModel = new CertificateEquivalenceUiModel();
                    // Replaces the whole form model with the server data, dropping anything
                    // entered before.
                    CertificateEquivalenceUiModel = CertificateEquivalenceUiModel.GetUiFromJsonModel(result.Item2.certificateEquivalency);
                    try
                    {
                        // Each lookup is wrapped on its own, so a missing list or entry leaves
                        // only that selection unset and the rest of the restore goes on.
                        SelectedGender = genderList.FirstOrDefault(x => x.id == CertificateEquivalenceUiModel.Gender);
                    }
                    catch
                    {
                    }
                    try
                    {
                        SelectedZone = ZoneList.FirstOrDefault(x => x.id == CertificateEquivalenceUiModel.Zone.ToString());
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        SelectedLevel = GradeLevelList?.FirstOrDefault(x => x.id == CertificateEquivalenceUiModel.GradeLevelId);
                    }
                    catch (Exception ex)
                    {

                    }
                    // "0" restores the work purpose and any other value restores study. The
                    // matching pickup list is awaited before its name lookup, because
                    // PlaceofPickDocument is found by id in that list.
                    if (CertificateEquivalenceUiModel.EquivalencFor == "0")
                    {
                        workchecked = true;
                        studychecked = false;
                        await workplace();
                        try
                        {
                            PlaceofPickDocument = PickUpList?.FirstOrDefault(x => x.id == CertificateEquivalenceUiModel?.PlaceToPickDocumentId.ToString()).Name;
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    else
                    {
                        workchecked = false;
                        studychecked = true;
                        await studyPlace();
                        try
                        {
                            PlaceofPickDocument = PickUpList?.FirstOrDefault(x => x.id == CertificateEquivalenceUiModel?.PlaceToPickDocumentId.ToString()).Name;

                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    // Compared in lower case, so stored text that differs only in case still
                    // matches; any value that is not public school shows as private.
                    if (CertificateEquivalenceUiModel.CertificateSchoolType.ToLower() == ApplicationResource.publicschool.ToLower())
                    {
                        this.publicshoolchecked = true;
                        this.privateschoolchecked = false;
                    }
                    else
                    {
                        this.publicshoolchecked = false;
                        this.privateschoolchecked = true;
                    }
                    // Same rule as the school type: anything other than Primary, ignoring case,
                    // shows as Secondary.
                    if (CertificateEquivalenceUiModel.CertificateLevel.ToLower() == ApplicationResource.Primary.ToLower())
                    {
                        this.primarychecked = true;
                        this.secondarychecked = false;
                    }
                    else
                    {
                        this.primarychecked = false;
                        this.secondarychecked = true;
                    }
                    try
                    {
                        Attachments = new ObservableCollection<AttachmentJsonModel>();
                        // Shows the attachments saved with the request in place of any local ones.
                        Attachments = new ObservableCollection<AttachmentJsonModel>(result.Item2?.certificateEquivalency?.attachment);

                    }
                    catch (Exception ex)
                    {

                    }
                }

            }
            catch (Exception EX)
            {
            }
        }
        /// <summary>
        /// Runs on every appearance, including returns from the step pages. Each lookup is fetched
        /// only when empty, so selections made on earlier steps are kept. The lookups load before
        /// GetViewData because it matches saved values against them.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            ChangeBusyStatus(true, ApplicationResource.Loading);
            if (GenderList == null ||  GenderList.Count == 0)
            {
                // The first entry, id "0", is a placeholder labelled with the Gender title. Step 1
                // rejects it, so the user must pick Male or Female.
                List<LookupsJsonModel> genderList = new List<LookupsJsonModel>()
                        {
                            new LookupsJsonModel(){arabicName=ApplicationResource.Gender,englishName=ApplicationResource.Gender,id="0" },
                            new LookupsJsonModel(){arabicName=ApplicationResource.Male,englishName=ApplicationResource.Male,id="male"},
                            new LookupsJsonModel(){arabicName=ApplicationResource.Female,englishName=ApplicationResource.Female,id="female"},
                        };
                GenderList = LookupsUiModel.GetListUiFromJsonModel(genderList);
            }
            if (zoneList == null || zoneList.Count == 0)
            {
                await GetzoneListData();
            }

            // Nationalities are fetched only while the form has no nationality yet.
            if (string.IsNullOrEmpty(CertificateEquivalenceUiModel.Nationality))
            {
                await LoadNationality();
            }

            if (GradeLevelList == null || GradeLevelList.Count == 0)
            {
                // Builds grade levels 1 to 12 locally, with each id equal to its number, so no
                // request is needed.
                for (int i = 1; i <= 12; i++)
                {
                    GradeLevelList.Add(new GradeLevel()
                    {
                        name = i.ToString(),
                        id = i
                    });
                }
            }
            // Requestid selects between read-only view of a saved request and a new editable form.
            if (this.Requestid != null)
            {
                await GetViewData();
            }
            else
            {
                this.IsViewMode = true;
                this.IsVisibleMode = true;
                this.IsShowMode = false;
                // The profile is fetched only once; later appearances keep the prefilled and
                // edited form.
                if (UserProfileData.userProfile == null)
                {
                    await GetUserProfileData();
                }

            }
            ChangeBusyStatus(false, null);
        }
        /// <summary>
        /// Fetches the user's service profile and starts a new form prefilled with the student
        /// name, contact number, father name and nationality.
        /// </summary>
        public async Task GetUserProfileData()
        {
            var UProfileRequest = _lookupsWebRequests.GetServiceUserProfile();
            var (status, model) = await HandleWebRequest(UProfileRequest, false, null);
            if (status == true)
            {
                UserProfileData = UserSerrviceProfileDetailsUiModel.GetUiFromJsonModel(model);
                // A new model replaces the current one, so this prefill must run before the user
                // types into the form, as it does on the first appearance of a new request.
                CertificateEquivalenceUiModel = new CertificateEquivalenceUiModel();
                CertificateEquivalenceUiModel.StudentName = UserProfileData.userProfile.studentName;
                CertificateEquivalenceUiModel.ContactNo = UserProfileData.userProfile.contactNo;
                CertificateEquivalenceUiModel.FatherName = UserProfileData.userProfile.fatherName;
                CertificateEquivalenceUiModel.Nationality = UserProfileData.userProfile.nationality;
               
            }
        }


    }
}
