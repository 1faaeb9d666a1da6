/*
 * Runs a three-page form for a student academic record request and keeps every entered value in
 * one StudentAcademicRecordUiModel, because each page it pushes is built with this same instance.
 * When the view appears it loads zones, builds a local gender list, and then either fetches an
 * existing record by request id or prefills name and contact fields from the user's service
 * profile. ContinueCommand takes a step key of "1", "2" or "3". Steps one and two validate their
 * own fields and push the next page; step three validates, requires attachments, posts the record
 * and shows the returned application id. Attachments are kept as base64 text from the camera,
 * gallery or a file picker and are removed by file name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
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
using Xamarin.Essentials;
using Xamarin.Forms;
using UiModels = JaldeZo.Model.UiModels;

namespace JaldeZo.ViewModels
{
    public class StudentAcdemicRecordViewModel : newBaseViewModel
    {
        // web cycle
        private  IStudentAcademicRecordWebRequest _studentAcademicRecordWebRequest;
        private  ILookupsWebRequests _lookupsWebRequests;
        // end web cycle

        public ICommand ContinueCommand { get; set; }
        public ICommand SchoolTypeCommand { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand UploadFile { get; set; }

        /// <summary>
        /// The setter ignores null. A picker clearing its selection, or a FirstOrDefault lookup
        /// with no match, therefore keeps the last zone instead of wiping it.
        /// </summary>
        UiModels.LookupsUiModel  selectedZone = new UiModels.LookupsUiModel ();
        public UiModels.LookupsUiModel  SelectedZone
        {
            get => selectedZone;
            set
            {
                if (value == null) return;

                selectedZone = value;
                NotifyPropertyChanged("SelectedZone");
            }
        }


        /// <summary>
        /// GetUserProfileData fills this. OnViewAppearing checks its userProfile for null to decide
        /// whether the profile still needs loading, so the profile loads once per instance.
        /// </summary>
        private UserSerrviceProfileDetailsUiModel _userProfileData = new UserSerrviceProfileDetailsUiModel();
        public UserSerrviceProfileDetailsUiModel UserProfileData
        {
            get => _userProfileData;
            set
            {
                _userProfileData = value;
                NotifyPropertyChanged("UserProfileData");
            }
        }

        /// <summary>
        /// Filled from the server lookup. GetViewData matches the record's zone id against it, and
        /// OnViewAppearing loads zones before the record for that reason.
        /// </summary>
        List<UiModels.LookupsUiModel> zoneList = new List<LookupsUiModel>();
        public List<UiModels.LookupsUiModel> ZoneList
        {
            get => zoneList;
            set
            {
                zoneList = value;
                NotifyPropertyChanged("ZoneList");
            }
        }
        /// <summary>
        /// Set true only in OnViewAppearing when no request id exists. When true,
        /// CloseServiceMethod asks before leaving and the profile prefill runs.
        /// </summary>
        bool _isViewMode;

        public bool IsViewMode
        {
            get => _isViewMode;
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }
        /// <summary>
        /// Holds every form field across the three pages. GetViewData and GetUserProfileData
        /// replace the whole instance, so views see the new data through the property change notice
        /// and not through a held reference.
        /// </summary>
        UiModels.StudentAcademicRecordUiModel studentAcademicRecordUiModel = new UiModels.StudentAcademicRecordUiModel();

        public UiModels.StudentAcademicRecordUiModel StudentAcademicRecordUiModel
        {
            get => studentAcademicRecordUiModel;
            set
            {
                studentAcademicRecordUiModel = value;
                NotifyPropertyChanged("StudentAcademicRecordUiModel");
            }
        }
        /// <summary>
        /// Like SelectedZone, this ignores null. Its id is copied into the model's Gender before
        /// step one is validated, and GetCreateJsonModel reads gender from this field directly.
        /// </summary>
        UiModels.LookupsUiModel selectedGender = new UiModels.LookupsUiModel();

        public UiModels.LookupsUiModel SelectedGender
        {
            get => selectedGender;
            set
            {
                if (value == null) return;
                
                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
            }
        }
        List<UiModels.LookupsUiModel> genderList = new List<LookupsUiModel>();

        public List<UiModels.LookupsUiModel> GenderList
        {
            get => genderList; 
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");
            }
        }
        string _fullbase64;

        public string Fullbase64
        {
            get => _fullbase64;
            set
            {
                _fullbase64 = value;
                NotifyPropertyChanged("Fullbase64");
            }
        }
        string _ImageFileName;

        public string ImageFileName
        {
            get => _ImageFileName;
            set
            {
                _ImageFileName = value;
                NotifyPropertyChanged("ImageFileName");
            }
        }
        /// <summary>
        /// SchoolType and GetViewData set this together with publicshoolchecked to opposite values,
        /// so only one school type shows as checked.
        /// </summary>
        bool _privateschoolchecked;
        public bool privateschoolchecked
        {
            get=> _privateschoolchecked;
            set
            {
                _privateschoolchecked = value;
                NotifyPropertyChanged("privateschoolchecked");
            }
        }
        /// <summary>
        /// A non-null value means an existing record is opened. OnViewAppearing then loads it by
        /// this id instead of prefilling from the profile.
        /// </summary>
        string _requestid;

        public string Requestid
        {
            get => _requestid;
            set
            {
                _requestid = value;
                NotifyPropertyChanged("Requestid");
            }
        }
        bool _publicshoolchecked;
        public bool publicshoolchecked
        {
            get => _publicshoolchecked;
            set
            {
                _publicshoolchecked = value;
                NotifyPropertyChanged("publicshoolchecked");
            }
        }
        ObservableCollection<AttachmentJsonModel> _attachments;
        public ObservableCollection<AttachmentJsonModel> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                NotifyPropertyChanged("Attachments");
            }
        }

        public ICommand DeleteCommand { get; set; }
        /// <summary>
        /// The command parameter is the attachment's file name, not an index. After a Yes answer,
        /// only the first attachment with that name is removed, so duplicates go one per call. A
        /// non-string parameter, a No answer or a name with no match leaves the list unchanged,
        /// since Remove gets null in that case.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try {
                string id = obj as string;

                if (id == null) return;

                var result = await CustomAlert.DisplayAlert(
                    AlertTypeEnum.Error,
                    ApplicationResource.AlertError,
                    ApplicationResource.DeleteMessageConfirmation,
                    ApplicationResource.Yes,
                    ApplicationResource.No);

                if (!result) return;

                var deleteAttachment = Attachments?.FirstOrDefault(x => x.fileName == id);
                Attachments?.Remove(deleteAttachment);
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror,true);
            }

        }
        //----------------------------------------------------------------------------Constructor
        public StudentAcdemicRecordViewModel(string title,
            IStudentAcademicRecordWebRequest studentAcademicRecordWebRequest = null,
            ILookupsWebRequests lookupsWebRequests = null,
            string requestid=null)
        {
            // A null argument falls back to the shared Instance of each default request class.
            _studentAcademicRecordWebRequest = studentAcademicRecordWebRequest ?? StudentAcademicRecordWebRequest.Instance;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            Title = title;
            SetupCommands();
            // Creating the list here gives the Count checks in UploadAttachment_Method and step
            // three, and the first Add of an upload, a collection to work on.
            Attachments = new ObservableCollection<AttachmentJsonModel>();
            // Requestid stays null otherwise, which OnViewAppearing treats as a new request.
            if (requestid != null)
            {
                Requestid = requestid;
            }
        }


        //----------------------------------------------------------------------functions that handle commands
        private void SetupCommands()
        {
            // The three generic commands take the page's CommandParameter: the step key for
            // ContinueCommand, "0" or another value for SchoolTypeCommand, and a file name for
            // DeleteCommand.
            ContinueCommand = new Command<object>(GeneralEducationStep2);
            SchoolTypeCommand = new Command<object>(SchoolType);
            CloseService = new Command(CloseServiceMethod);
            UploadFile = new Command(UploadAttachment_Method);
            DeleteCommand = new Command<object>(DeleteFromList);
        }
        
        private void CloseServiceMethod(object obj)
        {
            try
            {
                // BeginInvokeOnMainThread only queues the lambda. The surrounding try covers the
                // queuing, not exceptions thrown later inside the lambda.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // When IsViewMode is false (an existing request), the page leaves without
                    // asking. Otherwise the user must confirm first. The absolute Uri makes Prism
                    // replace the navigation stack with the dashboard page.
                    if (!IsViewMode)
                    {
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                    else
                    {
                        var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

                        if (result)
                        {
                            await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                        }
                    }
                });
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// "0" selects public school. Any other value, including null or a non-string parameter,
        /// selects private. The model stores the localized resource text, not the key, and
        /// GetViewData later compares that text case-insensitively.
        /// </summary>
        private void SchoolType(object objectValue)
        {
            string value = objectValue as string;
            if (value == "0")
            {
                publicshoolchecked = true;
                privateschoolchecked = false;
                StudentAcademicRecordUiModel.SchoolType =ApplicationResource.publicschool;
            }
            else
            {
                publicshoolchecked = false;
                privateschoolchecked = true;
                StudentAcademicRecordUiModel.SchoolType = ApplicationResource.Privateschool;
            }

        }

        /// <summary>
        /// Uses reflection over the model's public properties. A property named in validationscope
        /// passes when its value, turned to text, is not null, empty or whitespace. Scope names
        /// that match no property are ignored. The message is the resource string keyed by the
        /// first failing property name, in the order GetProperties returns them. For example, a
        /// blank FatherName gives the resource for "FatherName". The message is empty when all pass
        /// and null when no resource has that key.
        /// </summary>
        public Tuple<bool, string> ScopeValidation(UiModels.StudentAcademicRecordUiModel _generalEducationUiModel, List<string> validationscope)
        {

            var isvalid = _generalEducationUiModel
                .GetType()
                .GetProperties()
                .Where(x => validationscope.Contains(x.Name))
                .Select(c => !string.IsNullOrWhiteSpace(c?.GetValue(_generalEducationUiModel)?.ToString()))
                .All(p => p == true);

            var emptyname = _generalEducationUiModel
                .GetType()
                .GetProperties()
                .Where(x => string.IsNullOrWhiteSpace(x?.GetValue(_generalEducationUiModel)?.ToString()) && validationscope.Contains(x.Name))
                .Select(c => $"{(c?.Name)}")
                .ToList();


            var errorMessage = emptyname != null && emptyname.Any() ? ApplicationResource.ResourceManager?.GetString(emptyname?.FirstOrDefault(), ApplicationResource.Culture) : string.Empty;

            return Tuple.Create(isvalid, errorMessage);
        }

        //---------------------------------------------------------------------- web request methods
        private async void GeneralEducationStep2(object decisive)
        {
            try
            {
                // The picker selections are copied into the model before validation, because
                // Gender is in step one's scope and Zone in step two's. A selection without an id
                // leaves the model's value as it was.
                if(selectedGender?.id != null)
                {
                    StudentAcademicRecordUiModel.Gender = selectedGender?.id;
                }
                try
                {
                    if (SelectedZone?.id != null)
                    {
                        StudentAcademicRecordUiModel.Zone = SelectedZone?.id;
                    }
                }
                catch (Exception)
                {

                }

                List<string> validationscope = new List<string>();
                // The three key checks are separate ifs, but one string can equal only one of "1",
                // "2" or "3", so at most one block runs.
                if (decisive as string is string decisivenumber && string.Equals(decisivenumber, "1", StringComparison.OrdinalIgnoreCase))
                {
                    validationscope = new List<string>() { "StudentName", "StudentNumber", "FatherName", "ContactNo", "Nationality", "DateofBirth", "Gender" };
                    var (isvalid, errorMessage) = ScopeValidation(StudentAcademicRecordUiModel, validationscope);
                    if (isvalid)
                    {

                        // Once the required fields pass, checks run in order and the first failure
                        // alerts and stops: mobile format, then a birth date equal to today, then
                        // the gender placeholder.
                        if (!ValidationUtils.isValidMobile(StudentAcademicRecordUiModel.ContactNo))
                        {
                            await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                            ApplicationResource.Validation_ValidmobileNumber,
                            ApplicationResource.OK);
                            return;
                        }

                        // The birth date is compared as text with today's date at midnight in the
                        // MM/dd/yyyy HH:mm:ss pattern. The check therefore only matches when
                        // DateofBirth holds that same text form.
                        if (StudentAcademicRecordUiModel.DateofBirth == DateTime.Now.Date.ToString("MM/dd/yyyy HH:mm:ss").ToString())
                        {
                            await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                            ApplicationResource.Valid_DateOfbirth,
                            ApplicationResource.OK);
                            return;
                        }
                        // "0" is the id of the placeholder row built in OnViewAppearing. It passes
                        // ScopeValidation because "0" is not blank, so it is refused here.
                        if (StudentAcademicRecordUiModel.Gender == "0")
                        {
                            await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                                ApplicationResource.GmMessage+' '+ ApplicationResource.Gender,
                            ApplicationResource.OK);
                            return;
                        }
                        // The next page receives this same instance. SchoolType defaults to public
                        // after the push, so step two starts with a choice already made and the
                        // public flag checked.
                        await Navigation.PushModalAsync(new StudentAcdemicRecord2(this));
                        if (string.IsNullOrEmpty(StudentAcademicRecordUiModel.SchoolType))
                        {
                            publicshoolchecked = true;
                            StudentAcademicRecordUiModel.SchoolType = ApplicationResource.publicschool;
                        }
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                                ApplicationResource.GmMessage + ' ' + errorMessage,
                            ApplicationResource.OK);
                    }
                }

                if (decisive as string is string decisivenumber1 && string.Equals(decisivenumber1, "2", StringComparison.OrdinalIgnoreCase))
                {
                    validationscope = new List<string>() { "SchoolName", "Zone", "SchoolType" };
                    var (isvalid, errorMessage) = ScopeValidation(StudentAcademicRecordUiModel, validationscope);
                    if (isvalid)
                    {
                        if (String.IsNullOrEmpty(StudentAcademicRecordUiModel.Zone.ToString()))
                        {
                            await CustomAlert.DisplayAlert(
                                            AlertTypeEnum.Error,
                                                ApplicationResource.AlertInfo,
                                                ApplicationResource.Validation_Zone,
                                            ApplicationResource.OK);
                            return;
                        }
                        await Navigation.PushModalAsync(new StudentAcdemicRecord3(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                                ApplicationResource.GmMessage+ ' '+ errorMessage,
                                ApplicationResource.OK);
                    }
                }
                if (decisive as string is string decisivenumber2 && string.Equals(decisivenumber2, "3", StringComparison.OrdinalIgnoreCase))
                {
                    validationscope = new List<string>() { "WhomToSubmit"};
                    var (isvalid, errorMessage) = ScopeValidation(StudentAcademicRecordUiModel, validationscope);
                    if (isvalid)
                    {
                        // PageIsBusy stops a second submit while one is running.
                        // GetCreateJsonModel copies the attachments before the empty check, and
                        // the check reads the view model's own collection.
                        if (PageIsBusy) return;
                        StudentAcademicRecordJsonModel jsonModel = GetCreateJsonModel();
                        if(Attachments?.Count == 0)
                        {
                            await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                                ApplicationResource.Validation_Attached,
                                ApplicationResource.OK);
                            return;
                        }
                            

                        // GetCreateJsonModel always returns a new object or throws, so this return
                        // is not reached by the shown code.
                        if (jsonModel == null) return;

                        // On success, the alert shows the application id from the result and the
                        // feedback page is pushed. When isSuccessful is false this block does
                        // nothing more.
                        var (isSuccessful, createresult) = await HandleWebRequest(_studentAcademicRecordWebRequest.PostStudentAcademicRecord(jsonModel),
                            true, ApplicationResource.Loading);
                        if (isSuccessful)
                        {
                            await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,ApplicationResource.AlertError,ApplicationResource.SuccessMessage+ ApplicationResource.requestnumberis+ createresult.applicationId,ApplicationResource.OK);

                                    CallApi.Show();
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The created application id is passed through; the other
                                // arguments are fixed values.
                                await Navigation.PushModalAsync(new HappinessMeterView(7507.ToString(),createresult.applicationId,true,false,null,4));
                            });

                                    CallApi.Hide();
                            return;
                        }
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(
                            AlertTypeEnum.Error,
                                ApplicationResource.AlertInfo,
                                ApplicationResource.GmMessage + ' ' + errorMessage,
                                ApplicationResource.OK);
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                CallApi.Hide();

            }


        }

        /// <summary>
        /// Rebuilds the model's Attachments as a fresh copy of the collection on every call, so
        /// repeated submits don't stack files, then maps fields one to one. Gender comes from
        /// selectedGender, not from the model. Zone must be non-null for its ToString call; step
        /// two's validation required a non-blank Zone.
        /// </summary>
        private StudentAcademicRecordJsonModel GetCreateJsonModel()
        {
            StudentAcademicRecordUiModel.Attachments = new List<AttachmentJsonModel>();
            StudentAcademicRecordUiModel.Attachments.AddRange(Attachments);

            return new StudentAcademicRecordJsonModel
            {
                studentName = StudentAcademicRecordUiModel.StudentName,
                fatherName = StudentAcademicRecordUiModel.FatherName,
                studentNumber = StudentAcademicRecordUiModel.StudentNumber,
                contactNo = StudentAcademicRecordUiModel.ContactNo,
                nationality = StudentAcademicRecordUiModel.Nationality,
                dateOfBirth = StudentAcademicRecordUiModel.DateofBirth,
                schoolYearBegin = StudentAcademicRecordUiModel.SchoolYearBegin,
                schoolYearEnd = StudentAcademicRecordUiModel.SchoolYearEnd,
                
                gender =selectedGender.id,
                placeOfBirth = StudentAcademicRecordUiModel.PlaceofBirth,
                schoolName = StudentAcademicRecordUiModel.SchoolName,
                educationalZoneId = StudentAcademicRecordUiModel.Zone.ToString(),
                whomToSubmit = StudentAcademicRecordUiModel.WhomToSubmit,
                comments = StudentAcademicRecordUiModel.Comments,
                attachments = StudentAcademicRecordUiModel.Attachments,
                schoolType = StudentAcademicRecordUiModel.SchoolType
            };
        }
        /// <summary>
        /// Starts from an empty model. On success it rebuilds the model from result.twimcSequence,
        /// selects zone and gender by id from their lists, and sets the school flags from a
        /// case-insensitive match with the public school text. It then replaces Attachments with
        /// the record's files. A null SchoolType or a null attachments list throws, and the error
        /// ends in the server error dialog.
        /// </summary>
        private async Task GetViewData()
        {
            try
            {
                StudentAcademicRecordUiModel = new UiModels.StudentAcademicRecordUiModel();
                var (isSuccessful, result) = await HandleWebRequest(_studentAcademicRecordWebRequest.GetStudentAcademicRecord(Requestid));

                if (isSuccessful)
                {
                    StudentAcademicRecordUiModel = UiModels.StudentAcademicRecordUiModel
                        .GetUiFromJsonModel(result.twimcSequence);
                    // for zone
                    try
                    {
                        // Zone is matched by its text form against lookup ids. The inner catch
                        // keeps a null Zone from stopping the rest of the load. With no match,
                        // SelectedZone keeps its value, because its setter ignores null.
                        SelectedZone = ZoneList.FirstOrDefault(x => x.id == StudentAcademicRecordUiModel.Zone.ToString());
                    }
                    catch (Exception)
                    {

                    }
                    //end
                    // for gender
                    SelectedGender = GenderList.FirstOrDefault(x => x.id == StudentAcademicRecordUiModel.Gender);

                    // end
                    if (StudentAcademicRecordUiModel.SchoolType.ToLower() == ApplicationResource.publicschool.ToLower())
                    {
                        publicshoolchecked = true;
                        privateschoolchecked = false;
                    }
                    else
                    {
                        publicshoolchecked = false;
                        privateschoolchecked = true;
                    }
                    Attachments = new ObservableCollection<AttachmentJsonModel>(result?.twimcSequence?.attachments);
                }


            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror,true);
            }
        }
        /// <summary>
        /// The list is emptied before the request, so a failed request leaves it empty and
        /// OnViewAppearing tries again on the next appearance.
        /// </summary>
        private async Task GetzoneListData()
        {
            try
            {
                ZoneList = new List<LookupsUiModel>();
                var (isSuccessful, result) = await HandleWebRequest(_lookupsWebRequests.GetProfileZone());

                if (isSuccessful)
                {
                    ZoneList = UiModels.LookupsUiModel
                        .GetListUiFromJsonModel(result.list);

                }


            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror,true);
            }
        }
        /// <summary>
        /// Runs on every appearance, so each load is guarded. Zones load only while the list is
        /// empty, genders only while none exist, the record only while StudentName is null, and the
        /// profile only while userProfile is null. Zones and genders come first because GetViewData
        /// selects the record's values from them. The busy indicator covers the whole sequence.
        /// </summary>
        public async override void OnViewAppearing()
        {
            base.OnViewAppearing();

            ChangeBusyStatus(true, ApplicationResource.Loading);

            if (!(zoneList?.Count > 0))
            {
                await GetzoneListData();
            }

            if (GenderList?.Count == 0 || GenderList == null)
            {

                // Built locally rather than fetched. The first row, with id "0", shows the word
                // Gender as a placeholder that step one rejects. Each row carries the same
                // localized text in both name fields.
                List<LookupsJsonModel> Genderlist =

            new List<LookupsJsonModel>
                {
                    new LookupsJsonModel
                    {
                        arabicName = ApplicationResource.Gender,
                        englishName = ApplicationResource.Gender, id = "0"
                    },
                new LookupsJsonModel
                    {
                        arabicName = ApplicationResource.Male,
                        englishName = ApplicationResource.Male, id = "male"
                    },
                    new LookupsJsonModel
                    {
                        arabicName = ApplicationResource.Female,
                        englishName = ApplicationResource.Female, id = "female"
                    }
                };

                     GenderList = UiModels.LookupsUiModel
                    .GetListUiFromJsonModel(Genderlist);

            }

            // With a request id, the record loads and IsViewMode is left as it was. Without one,
            // IsViewMode becomes true, which triggers the profile prefill below and the exit
            // confirmation.
            if (Requestid != null)
            {
                if (StudentAcademicRecordUiModel.StudentName == null)
                    await GetViewData();
            }
            else
                IsViewMode = true;

            if (IsViewMode && UserProfileData.userProfile == null)
            {
                await GetUserProfileData();
            }

                ChangeBusyStatus(false);
        }

        /// <summary>
        /// On success it replaces the whole form model with a new one holding only four profile
        /// fields, so anything already typed is lost. OnViewAppearing calls it only while
        /// userProfile is null. A null userProfile in the result throws and ends in the server
        /// error dialog.
        /// </summary>
        public async Task GetUserProfileData()
        {
            try
            {
                var (isSuccessful, result) = await HandleWebRequest(_lookupsWebRequests.GetServiceUserProfile());

                if (isSuccessful)
                {
                    UserProfileData = UserSerrviceProfileDetailsUiModel
                        .GetUiFromJsonModel(result);
                    StudentAcademicRecordUiModel = new UiModels.StudentAcademicRecordUiModel();
                    StudentAcademicRecordUiModel.StudentName = UserProfileData.userProfile.studentName;
                    StudentAcademicRecordUiModel.FatherName = UserProfileData.userProfile.fatherName;
                    StudentAcademicRecordUiModel.ContactNo = UserProfileData.userProfile.contactNo;
                    StudentAcademicRecordUiModel.Nationality = UserProfileData.userProfile.nationality;
                }


            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror,true);
            }

        }
        

        /// <summary>
        /// A cancelled pick returns with no change. For a valid format, UploadMedia.Filebase64
        /// produces the content. An empty string from it leads to the too-large-file alert, and an
        /// invalid format leads to its own alert; both clear busy first.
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
                    var bytes = await UploadMedia.Filebase64(fileData);


                    if (!string.IsNullOrEmpty(bytes))
                    {
                        Attachments.Add(new AttachmentJsonModel
                        {
                            fileContent = bytes,
                            fileName = fileData.FileName
                        });
                    }
                    else
                    {
                        ChangeBusyStatus(false);
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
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
                ShowDialog(ApplicationResource.servererror,true);
            }
        }
        /// <summary>
        /// The count check uses &lt;= 12, so upload is offered while 12 or fewer files are
        /// attached, and the list can reach 13.
        /// </summary>
        private async void UploadAttachment_Method(object obj)
        {
            try
            {
                if (Attachments.Count <= 12)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading); // show busy indicator
                                                                         // if user press cancel without choosing image from gallery
                    string[] options = { ApplicationResource.ScanDocument, ApplicationResource.Gallery, ApplicationResource.Files };
                    // The second argument, OK, is the sheet's cancel button, and the third,
                    // Cancel, is its destruction button. Choosing OK matches no branch and only
                    // clears busy at the end.
                    var action = await Application.Current.MainPage.DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel, options);
                    if (action == null || action == ApplicationResource.Cancel)
                    { ChangeBusyStatus(false); return; } // remove busy indicator


                    if (action == ApplicationResource.ScanDocument)
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();
                        var options1 = new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Full,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true


                        };

                        MediaFile photo = await CrossMedia.Current.TakePhotoAsync(options1);
                        if (photo == null)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }
                        Stream stream = photo.GetStream();
                        // 1048576 bytes is 1 MiB, so camera photos have half the 2 MiB limit of
                        // gallery photos.
                        if (stream.Length > 1048576)
                        {
                            ChangeBusyStatus(false);
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                            return;
                        }

                        // The stream is read with one ReadAsync into a buffer of its length, then
                        // base64 encoded. The Add is marshalled to the UI thread because
                        // Attachments is an ObservableCollection whose change events reach bound
                        // views.
                        byte[] bytes = new byte[stream.Length];
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);
                        string base64 = Convert.ToBase64String(bytes);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Attachments.Add(new AttachmentJsonModel { fileContent = base64, fileName = Path.GetFileName(photo.Path) });
                        });
                        ChangeBusyStatus(false);

                    }

                    if (action == ApplicationResource.Gallery)
                    {

                        try
                        {

                            ChangeBusyStatus(true, ApplicationResource.Loading);
                            await CrossMedia.Current.Initialize();
                            var mediaOptions = new PickMediaOptions()
                            {
                                PhotoSize = PhotoSize.Full
                            };
                            var photo = await CrossMedia.Current.PickPhotoAsync(mediaOptions);
                            if (photo == null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }
                            Stream stream = photo.GetStream();
                            if (stream.Length > 2097152)
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }
                            byte[] bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);
                            string base64 = Convert.ToBase64String(bytes);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Attachments.Add(new AttachmentJsonModel { fileContent = base64, fileName = Path.GetFileName(photo.Path) });

                            });
                            ChangeBusyStatus(false);
                        }
                        catch (Exception)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }

                    }

                    // if user choose Files
                    if (action == ApplicationResource.Files)
                    {
                        // PickFile is async void and not awaited. The ChangeBusyStatus(false)
                        // below runs as soon as PickFile reaches its first await, and PickFile
                        // adds the file later on its own.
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
                ShowDialog(ApplicationResource.servererror,true);
            }
        }
    }
}
