/*
 * Drives a three-page special-need registration form that shares one view model instance across
 * all pages. Each page's continue button passes "1", "2" or "3" to ContinueCommand. Steps 1 and 2
 * validate their fields and push the next page, and step 3 validates, sends a create (POST) or
 * update (PUT) request and opens the happiness meter. When the view appears, the lookup lists are
 * loaded first, and then either an existing request is loaded once by Requestid or a new form is
 * prefilled from the user profile. The picker selection setters copy the chosen lookup id into
 * SpecialNeedRegisterationUi, and that model is what the validation and the request builders read.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
  
    /// <summary>
    /// Holds the form state for all three registration pages, because pages 2 and 3 are built with
    /// this same instance.
    /// </summary>
    public class SpecialNeedRegisterationViewModel : newBaseViewModel
    {
        /// <summary>
        /// Starts as an empty instance so OnViewAppearing can read UserProfileData.userProfile
        /// without a null check before the profile is loaded.
        /// </summary>
        private UserSerrviceProfileDetailsUiModel _userProfileData = new UserSerrviceProfileDetailsUiModel();
        /// <summary>
        /// Height of the attachment list, kept at 100 per attachment by LoadViewData and
        /// DeleteFromList.
        /// </summary>
        private double _ListHeight;
        private ObservableCollection<AttachmentJsonModel> _attachments;
        /// <summary>
        /// Stays true until the first appearance with a Requestid, so LoadViewData runs only once
        /// and later appearances (such as returning from a pushed page) keep the values entered
        /// since.
        /// </summary>
        private bool _isfristtime = true;
        private bool _isViewMode;
        private bool _iseditmode;
        /// <summary>
        /// The single form model that every page binds to; the step validation and
        /// GetCreateJsonModel/GetUpdateJsonModel read from it.
        /// </summary>
        private SpecialNeedRegisterationUiModel _specialNeedRegisterationUi = new SpecialNeedRegisterationUiModel();

        private LookupsUiModel selectedGender;
        /// <summary>
        /// Left null until OnViewAppearing builds the two local entries, so the gender check there
        /// tests both null and empty.
        /// </summary>
        private List<LookupsUiModel> genderList;

        private LookupsUiModel selectEmirate;
        /// <summary>
        /// Starts empty rather than null, so GetlookupsData's Count == 0 test triggers the first
        /// load.
        /// </summary>
        private List<LookupsUiModel> emirateList = new List<LookupsUiModel>();

        private LookupsUiModel selecteductionalzone;
        private List<LookupsUiModel> eductionalZoneList = new List<LookupsUiModel>();

        private LookupsUiModel selectCategory;
        private List<LookupsUiModel> disabilityCategoryList = new List<LookupsUiModel>();

        private LookupsUiModel selectstudentRedirectedFrom;
        private List<LookupsUiModel> studentRedirectedFromList = new List<LookupsUiModel>();

        private string _fullbase64;
        private string _ImageFileName;
        private string _requestid;

        private readonly ISpecialNeedRegisterationWebRequest _ispecialNeedRegisterationWeb;
        private readonly ILookupsWebRequests _lookupsWebRequests;

        #region -------------- Constructor ----------------

        /// <summary>
        /// Web request services fall back to their singletons when not injected. A non-null
        /// requestid makes the view load that request on first appearance, and iseditable makes
        /// step 3 send an update (PUT) instead of a create (POST).
        /// </summary>
        public SpecialNeedRegisterationViewModel(string title, ISpecialNeedRegisterationWebRequest specialNeedRegisterationWebRequest = null, ILookupsWebRequests lookupsWebRequests = null, string requestid = null , bool iseditable = false)
        {
            _ispecialNeedRegisterationWeb = specialNeedRegisterationWebRequest ?? SpecialNeedRegisterationWebRequest.Instance;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;

            // Created here so DeleteFromList and the request builders' AddRange always have a
            // collection to work on, even for a new registration.
            Attachments = new ObservableCollection<AttachmentJsonModel>();
            Title = title;
            SetupCommands();

            if (requestid != null)
            {
                Requestid = requestid;
            }
            if (iseditable)
            {
                Iseditmode = iseditable;
            }
           
        }

        #endregion

        #region -------------- Properties ----------------
        public UserSerrviceProfileDetailsUiModel UserProfileData
        {

            get { return _userProfileData; }
            set
            {
                _userProfileData = value;
                NotifyPropertyChanged("UserProfileData");
            }
        }


        public double ListHeight
        {
            get { return _ListHeight; }
            set
            {
                _ListHeight = value;
                NotifyPropertyChanged("ListHeight");
            }
        }
        public ObservableCollection<AttachmentJsonModel> Attachments
        {
            get { return _attachments; }
            set
            {
                _attachments = value;
                NotifyPropertyChanged("Attachments");
            }
        }
        public bool Isfristtime
        {
            get { return _isfristtime; }
            set
            {
                _isfristtime = value;
                NotifyPropertyChanged("Isfristtime");
            }
        }
        public bool IsViewMode
        {
            get { return _isViewMode; }
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }
        public bool Iseditmode
        {
            get { return _iseditmode; }
            set
            {
                _iseditmode = value;
                NotifyPropertyChanged("Iseditmode");
            }
        }
        public SpecialNeedRegisterationUiModel SpecialNeedRegisterationUi
        {
            get { return _specialNeedRegisterationUi; }
            set
            {
                _specialNeedRegisterationUi = value;
                NotifyPropertyChanged("SpecialNeedRegisterationUi");
            }
        }
        /// <summary>
        /// A null value is ignored, so clearing the picker or a failed FirstOrDefault match in
        /// LoadViewData keeps the previous selection and model value; the gender id is stored as
        /// the raw string ("male" or "female").
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get { return selectedGender; }
            set
            {
                if (value == null)
                {
                    return;
                }

                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
                if (selectedGender?.id != null)
                {
                    SpecialNeedRegisterationUi.Gender = selectedGender?.id;
                }

            }
        }
        public List<LookupsUiModel> GenderList
        {
            get { return genderList; }
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");

            }
        }

        /// <summary>
        /// Ignores null; the chosen id must be numeric text because int.Parse converts it into
        /// EmirateId, which step 2 rejects when it is 0.
        /// </summary>
        public LookupsUiModel SelectEmirate
        {
            get { return selectEmirate; }
            set
            {

                if (value == null)
                {
                    return;
                }

                selectEmirate = value;
                NotifyPropertyChanged("SelectEmirate");
                if (selectEmirate?.id != null)
                {
                    SpecialNeedRegisterationUi.EmirateId = int.Parse(selectEmirate?.id);
                }

            }
        }
        public List<LookupsUiModel> EmirateList
        {
            get { return emirateList; }
            set
            {
                emirateList = value;
                NotifyPropertyChanged("EmirateList");

            }
        }



        /// <summary>
        /// Ignores null; the parsed id becomes Zone, which step 2 requires to be non-zero.
        /// </summary>
        public LookupsUiModel SelectEductionalZone
        {
            get { return selecteductionalzone; }
            set
            {

                if (value == null)
                {
                    return;
                }
                selecteductionalzone = value;
                NotifyPropertyChanged("SelectEductionalZone");
                if (selecteductionalzone?.id != null)
                {
                    SpecialNeedRegisterationUi.Zone = int.Parse(selecteductionalzone?.id);
                }

            }
        }
        public List<LookupsUiModel> EductionalZoneList
        {
            get { return eductionalZoneList; }
            set
            {
                eductionalZoneList = value;
                NotifyPropertyChanged("EductionalZoneList");

            }
        }


        /// <summary>
        /// Ignores null; the parsed id becomes DisabilityCategoryId, which step 3 requires to be
        /// non-zero.
        /// </summary>
        public LookupsUiModel SelectCategory
        {
            get { return selectCategory; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectCategory = value;
                NotifyPropertyChanged("SelectCategory");
                if (selectCategory?.id != null)
                {
                    SpecialNeedRegisterationUi.DisabilityCategoryId = int.Parse(selectCategory?.id);
                }
            }
        }
        public List<LookupsUiModel> DisabilityCategoryList
        {
            get { return disabilityCategoryList; }
            set
            {
                disabilityCategoryList = value;
                NotifyPropertyChanged("DisabilityCategoryList");

            }
        }

        /// <summary>
        /// Ignores null; the parsed id becomes StudentRedirectedFromId, the first field step 3
        /// checks against 0.
        /// </summary>
        public LookupsUiModel SelectstudentRedirectedFrom
        {
            get { return selectstudentRedirectedFrom; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectstudentRedirectedFrom = value;
                NotifyPropertyChanged("SelectstudentRedirectedFrom");
                if (selectstudentRedirectedFrom?.id != null)
                {
                    SpecialNeedRegisterationUi.StudentRedirectedFromId = int.Parse(selectstudentRedirectedFrom?.id);
                }
            }

        }
        public List<LookupsUiModel> StudentRedirectedFromList
        {
            get { return studentRedirectedFromList; }
            set
            {
                studentRedirectedFromList = value;
                NotifyPropertyChanged("StudentRedirectedFromList");

            }
        }

        /// <summary>
        /// ContinueCommand takes the step number as a string parameter; DeleteCommand takes an
        /// attachment file name; ChooseEmirateCommand takes an emirate id as text.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        public ICommand ChooseEmirateCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand CloseService { get; set; }

        public string Fullbase64
        {
            get { return _fullbase64; }
            set
            {
                _fullbase64 = value;
                NotifyPropertyChanged("Fullbase64");
            }
        }
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set
            {
                _ImageFileName = value;
                NotifyPropertyChanged("ImageFileName");
            }
        }
        /// <summary>
        /// Id of an existing request; when set, OnViewAppearing loads it and GetUpdateJsonModel
        /// sends it as RequestId.
        /// </summary>
        public string Requestid
        {
            get { return _requestid; }
            set
            {
                _requestid = value;
                NotifyPropertyChanged("Requestid");
            }
        }
        #endregion

        #region -------------- Command Execute Methods ----------------
        /// <summary>
        /// Called from the constructor, so the commands exist before any page binds to them.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command<object>(SpecialNeedRegisteration);
            ChooseEmirateCommand = new Command<object>(ChooseEmirateCommandExcute);
            DeleteCommand = new Command<object>(DeleteFromList);
            CloseService = new Command(CloseServiceMethod);
        }
        /// <summary>
        /// Runs on the main thread because it shows an alert and navigates. When IsViewMode is
        /// false it returns to the dashboard at once; otherwise it first asks for confirmation, and
        /// only the Yes answer navigates. The absolute URI resets the Prism navigation stack to
        /// DashboardPage.
        /// </summary>
        void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (!IsViewMode)
                {
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
                else
                {
                    if (await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                }
                            });
            
        }
        /// <summary>
        /// Removes the first attachment whose fileName equals the command parameter; parameters
        /// that are not strings are ignored.
        /// </summary>
        private void DeleteFromList(object obj)
        {

            if (obj is string id)
            {
                try
                {


                    var itemToRemove = Attachments.FirstOrDefault(x => x.fileName == id);
                    Attachments.Remove(itemToRemove);
                    // An empty ImageFileName is what step 3 treats as "no attachment", so it is
                    // cleared once the last item is gone.
                    if (Attachments.Count == 0)
                    {
                        ImageFileName = "";
                    }
                    // Shrinks the list by one 100-unit row, matching LoadViewData's sizing; for
                    // example, 3 attachments give 300, and deleting one leaves 200.
                    double d = ListHeight;
                    ListHeight = d - 100;


                }
                catch (Exception)
                {
                }

            }
        }
        /// <summary>
        /// Writes the emirate id straight into the form model without changing SelectEmirate; the
        /// text must parse as an int.
        /// </summary>
        private void ChooseEmirateCommandExcute(object objectValue)
        {

            if (objectValue is string EmirateId)
            {
                SpecialNeedRegisterationUi.EmirateId = int.Parse(EmirateId);
            }
        }

        /// <summary>
        /// Checks by reflection that each public property of the model whose name is in
        /// validationscope has a value whose ToString is not null or whitespace. Names in the scope
        /// that match no property are ignored, and an empty scope counts as valid. A numeric
        /// property holding 0 still passes, since "0" is not blank, which is why the steps check
        /// ids and zones against 0 separately.
        /// </summary>
        public Tuple<bool, string> ScopeValidation(SpecialNeedRegisterationUiModel _specialneed,
          List<string> validationscope)
        {
            bool isdatavalid =
                _specialneed.GetType().GetProperties().Where(x => validationscope.Contains(x.Name))
                    .Select(c => !string.IsNullOrWhiteSpace(c?.GetValue(_specialneed)?.ToString()))
                    .ToList()
                    .All(p => p == true);

            // Repeats the same blank test to collect the names of the failing properties, in the
            // order reflection returns them.
            var notvaliddatapropert =
                _specialneed.GetType().GetProperties().Where(x => string.IsNullOrWhiteSpace(x?.GetValue(_specialneed)?.ToString()) && validationscope.Contains(x.Name)).Select(c => c.Name).ToList();


            // Item2 is the ApplicationResource text stored under the first failing property name
            // in the current culture, or an empty string when nothing fails. If no resource has
            // that name, GetString gives null and the alert shows only GmMessage. Example: a blank
            // StudentName and Email give false plus the text for whichever of them comes first.
            var notvaliddata = notvaliddatapropert !=
                               null && notvaliddatapropert.Any() ? ApplicationResource.ResourceManager?.GetString(
                notvaliddatapropert != null ? notvaliddatapropert.FirstOrDefault() : null,
                ApplicationResource.Culture) : string.Empty;

            return Tuple.Create(isdatavalid, notvaliddata);
        }

        #endregion


        #region -------------- Webrequest Methods ----------------
        /// <summary>
        /// Handles the continue button of every page. The parameter selects the step, and each step
        /// runs only its own block. Each failing check shows one alert and stops, so the user sees
        /// one problem at a time. Exceptions hide the CallApi loader and are written to the
        /// console.
        /// </summary>
        private async void SpecialNeedRegisteration(object decisive)
        {
            try
            {
              
                var scopevalidation = new List<string>();
                if (decisive is string value && string.Equals(value, "1", StringComparison.OrdinalIgnoreCase))
                {

                    // Step 1 required fields; this list is only used for membership tests, so
                    // order and repeats make no difference.
                    scopevalidation = new List<string>() {"StudentName", "ApplicantName", "Email", "FatherPhoneNumber", "Email", "Nationality", "DateofBirth", "PlaceofBirth", "Gender"};
                    var validationresult = ScopeValidation(SpecialNeedRegisterationUi, scopevalidation);
                    bool isdatavalid = validationresult.Item1;
                    string notvaliddata = validationresult.Item2;

                    // Once all required fields are present, the format checks run in this order:
                    // mobile number, email, then birth date.
                    if (isdatavalid)
                    {

                        if (!ValidationUtils.isValidMobile(SpecialNeedRegisterationUi.FatherPhoneNumber))
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK, null);
                            return;
                        }
                        if (!ValidationUtils.isServiceValidEmail(SpecialNeedRegisterationUi.Email))
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_correctEmail, ApplicationResource.OK, null);
                            return;
                        }

                        // DateofBirth is held as text, so it is compared with today's date at
                        // 00:00:00 written as "MM/dd/yyyy HH:mm:ss"; a birth date equal to today
                        // is rejected.
                        if (SpecialNeedRegisterationUi.DateofBirth == (System.DateTime.Now.Date).ToString("MM/dd/yyyy HH:mm:ss").ToString())
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Valid_DateOfbirth, ApplicationResource.OK, null);
                            return;
                        }
                        // Passes this instance to page 2 so the values entered so far carry over.
                        await Navigation.PushModalAsync(new SpecialNeedRegisterationPage2(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + notvaliddata, ApplicationResource.OK, null);
                    }

                }
                if (decisive is string value2 && string.Equals(value2, "2", StringComparison.OrdinalIgnoreCase))
                {

                    // Only HomeAddress is tested by reflection here; Zone and EmirateId are ints
                    // that are never blank, so they are checked against 0 below.
                    scopevalidation = new List<string>() { "HomeAddress" };
                    var validationresult = ScopeValidation(SpecialNeedRegisterationUi, scopevalidation);
                    bool isdatavalid = validationresult.Item1;
                    string notvaliddata = validationresult.Item2;
                    if (isdatavalid)
                    {
                        if (SpecialNeedRegisterationUi.Zone == 0)
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Zone, ApplicationResource.OK, null);
                            return;
                        }
                        
                        if (SpecialNeedRegisterationUi.EmirateId == 0)
                        {
                            await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Emirate, ApplicationResource.OK, null);
                            return;
                        }
                        // Page 3 receives the same instance, so the step 1 and step 2 values are
                        // still present at submission.
                        await Navigation.PushModalAsync(new SpecialNeedRegisterationPage3(this));

                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + notvaliddata, ApplicationResource.OK, null);
                    }
                }

                if (decisive is string value3 && string.Equals(value3, "3", StringComparison.OrdinalIgnoreCase))
                {


                    // Step 3 validates by hand, in this order: redirected-from id, disability
                    // category, disability details, then attachment presence.
                    if (SpecialNeedRegisterationUi.StudentRedirectedFromId == 0)
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_studentRedirectedFromId, ApplicationResource.OK, null);
                        return;
                    }
                    if (SpecialNeedRegisterationUi.DisabilityCategoryId == 0)
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_disabilityCategoryId, ApplicationResource.OK, null);
                        return;
                    }

                   
                    if (string.IsNullOrEmpty(SpecialNeedRegisterationUi.DisabilityDetails))
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_disabilityDetails, ApplicationResource.OK, null);
                        return;
                    }


                    // ImageFileName serves as the flag for "at least one attachment"; LoadViewData
                    // sets it from the first loaded attachment and DeleteFromList clears it when
                    // the list empties.
                    if (string.IsNullOrEmpty(ImageFileName))
                    {
                        await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Validation_Attached, ApplicationResource.OK, null);
                        return;
                    }
                    // Returns without any alert while the page is marked busy, so a repeated tap
                    // at that time sends no request.
                    if (PageIsBusy)
                    {
                        return;
                    }

                    Task<ApiResult> specialNeedCall;
                    // Edit mode sends the update model (with RequestId) through
                    // PutSpecialNeedRegisteration; otherwise the create model goes through
                    // PostSpecialNeedRegisteration.
                    if (Iseditmode)
                    {
                        var updaterequestjsonmodel = GetUpdateJsonModel();
                        if (updaterequestjsonmodel == null)
                        {
                            return;
                        }
                        specialNeedCall = _ispecialNeedRegisterationWeb.PutSpecialNeedRegisteration(updaterequestjsonmodel);

                    }
                    else
                    {

                        var createrequestjsonmodel = GetCreateJsonModel();
                        if (createrequestjsonmodel == null)
                        {
                            return;
                        }
                        specialNeedCall = _ispecialNeedRegisterationWeb.PostSpecialNeedRegisteration(createrequestjsonmodel);
                    }

                    // HandleWebRequest is called with the loading text and returns a success flag
                    // plus the response; only on success is the returned applicationId passed to
                    // the happiness meter page.
                    var asd = await HandleWebRequest(specialNeedCall, true, ApplicationResource.Loading);
                    if (asd.Item1)
                    {
                        await Navigation.PushModalAsync(new HappinessMeterView("6583", asd.Item2.applicationId, false, false, null, 4));

                    }
                }
            }
            catch (Exception e)
            {
                CallApi.Hide();
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Resets the list before the call, so a failed or throwing request leaves it empty and
        /// GetlookupsData tries again on the next appearance; exceptions here are dropped without
        /// an alert.
        /// </summary>
        private async Task LoadEdutionalLista()
        {
            try
            {

                EductionalZoneList = new List<LookupsUiModel>();
                var LookupsEdutionalzonecall = _lookupsWebRequests.GetEducationalZone();
                var modelEdutionalzone = await HandleWebRequest(LookupsEdutionalzonecall);
                if (modelEdutionalzone.Item1)
                {
                    EductionalZoneList = LookupsUiModel.GetListUiFromJsonModel(modelEdutionalzone.Item2.list);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same reset-then-load pattern as the zone list, but an exception is shown to the user
        /// together with its message.
        /// </summary>
        private async Task LoadEmirateList()
        {
            try
            {

                EmirateList = new List<LookupsUiModel>();
                var LookupsEmiratescall = _lookupsWebRequests.Getemirates();
                var modelemirates = await HandleWebRequest(LookupsEmiratescall);
                if (modelemirates.Item1)
                {
                    EmirateList = LookupsUiModel.GetListUiFromJsonModel(modelemirates.Item2.list);
                }

            }
            catch (Exception e)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error,
                    ApplicationResource.AlertInfo, "in load EmiratesList" + e.Message + " ",
                    ApplicationResource.OK, null);
            }
        }

        /// <summary>
        /// Loads the disability category lookup with the same reset-then-load pattern and error
        /// alert.
        /// </summary>
        private async Task LoadDisabilityCategory()
        {
            try
            {

                DisabilityCategoryList = new List<LookupsUiModel>();
                var LookupsEmiratescall = _lookupsWebRequests.GetDisabilityCategory();
                var modelemirates = await HandleWebRequest(LookupsEmiratescall);
                if (modelemirates.Item1)
                {
                    DisabilityCategoryList = LookupsUiModel.GetListUiFromJsonModel(modelemirates.Item2.list);
                }

            }
            catch (Exception e)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error,
                    ApplicationResource.AlertInfo, "in load DisabilityCategoryList " + e.Message + " ",
                    ApplicationResource.OK, null);
            }
        }

        /// <summary>
        /// Loads the redirected-from lookup with the same reset-then-load pattern and error alert.
        /// </summary>
        private async Task LoadStudentredirectedfromList()
        {
            try
            {

                StudentRedirectedFromList = new List<LookupsUiModel>();
                var LookupsStudentredirectedfromcall = _lookupsWebRequests.GetStudentredirectedfrom();
                var modelstudentredirectedfrom = await HandleWebRequest(LookupsStudentredirectedfromcall);
                if (modelstudentredirectedfrom.Item1)
                {
                    StudentRedirectedFromList = LookupsUiModel.GetListUiFromJsonModel(modelstudentredirectedfrom.Item2.list);
                }

            }
            catch (Exception e)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error,
                    ApplicationResource.AlertInfo, "in load studentRedirectedFromList " + e.Message + " ",
                    ApplicationResource.OK, null);
            }
        }

        /// <summary>
        /// Loads an existing request and maps it into the form. It must run after the lookup lists
        /// are filled, because each picker selection is found by matching the stored id against
        /// those lists. An id with no match yields null, which the selection setters ignore, so
        /// that picker shows nothing. Any exception is dropped.
        /// </summary>
        private async Task LoadViewData()
        {
            try
            {
                var response = _ispecialNeedRegisterationWeb.GetSpecialNeedRegisteration(Requestid);
                var asd = await HandleWebRequest(response);
                if (asd.Item1)
                {
                    SpecialNeedRegisterationUi = SpecialNeedRegisterationUiModel.GetUiFromJsonModel(asd.Item2.specialNeedAdmissionDetails);
                    // Address and father phone are copied straight from the response onto the
                    // mapped model.
                    SpecialNeedRegisterationUi.HomeAddress = asd.Item2?.specialNeedAdmissionDetails?.address;
                    SpecialNeedRegisterationUi.FatherPhoneNumber = asd.Item2?.specialNeedAdmissionDetails?.fatherPhoneNumber;
                    SelectedGender = genderList.FirstOrDefault(x => x.id == SpecialNeedRegisterationUi.Gender);
                    // Numeric ids are compared as text; for example, Zone 3 selects the lookup
                    // item whose id is "3", and the setter then writes the same 3 back into Zone.
                    SelectEductionalZone = EductionalZoneList.FirstOrDefault(x => x.id == SpecialNeedRegisterationUi.Zone.ToString());
                    SelectEmirate = EmirateList.FirstOrDefault(x => x.id == SpecialNeedRegisterationUi.EmirateId.ToString());
                    SelectstudentRedirectedFrom = StudentRedirectedFromList.FirstOrDefault(x => x.id == SpecialNeedRegisterationUi.StudentRedirectedFromId.ToString());
                    SelectCategory = DisabilityCategoryList.FirstOrDefault(x => x.id == SpecialNeedRegisterationUi.DisabilityCategoryId.ToString());

                    // The form takes the response's attachments, and ListHeight becomes 100 per
                    // item, so 2 attachments give 200.
                    Attachments = new ObservableCollection<AttachmentJsonModel>(asd.Item2?.specialNeedAdmissionDetails?.attachments);

                    ListHeight = Attachments.Count * 100;
                    if (Attachments.Count > 0)
                    {
                        // Using the first file name as ImageFileName lets step 3 pass without
                        // attaching a file again.
                        ImageFileName = Attachments[0].fileName;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the current Attachments into the model, then builds the create request; int ids
        /// are sent as strings, and gender comes from the selected gender item rather than the
        /// model.
        /// </summary>
        private SpecialNeedRegisterationJsonModel GetCreateJsonModel()
        {
            SpecialNeedRegisterationUi.Attachments = new List<AttachmentJsonModel>();
            SpecialNeedRegisterationUi.Attachments.AddRange(Attachments);

            SpecialNeedRegisterationJsonModel specialNeedRegisterationJsonModel = new SpecialNeedRegisterationJsonModel
            {
                studentName = SpecialNeedRegisterationUi.StudentName,
                applicantName = SpecialNeedRegisterationUi.ApplicantName,
                fatherPhoneNumber = SpecialNeedRegisterationUi.FatherPhoneNumber,
                workFlowID = SpecialNeedRegisterationUi.WorkFlowId,
                nationality = SpecialNeedRegisterationUi.Nationality,
                dateOfBirth = SpecialNeedRegisterationUi.DateofBirth.ToString(),
                email = SpecialNeedRegisterationUi.Email,
                emirateId = SpecialNeedRegisterationUi.EmirateId.ToString(),
                gender = selectedGender.id,
                placeOfBirth = SpecialNeedRegisterationUi.PlaceofBirth,
                address = SpecialNeedRegisterationUi.HomeAddress,
                educationalZoneId = SpecialNeedRegisterationUi.Zone.ToString(),
                redirectingEntityName = SpecialNeedRegisterationUi.RedirectingEntityName,
                studentRedirectedFromId = SpecialNeedRegisterationUi.StudentRedirectedFromId.ToString(),
                attachments = SpecialNeedRegisterationUi.Attachments,
                disabilityDetails = SpecialNeedRegisterationUi.DisabilityDetails,
                disabilityCategoryId = SpecialNeedRegisterationUi.DisabilityCategoryId.ToString(),
                userID = SpecialNeedRegisterationUi.UserId
            };
            return specialNeedRegisterationJsonModel;
        }

        /// <summary>
        /// Builds the same fields as GetCreateJsonModel, plus RequestId from Requestid so the
        /// server knows which request to update.
        /// </summary>
        private SpecialNeedRegisterationJsonModel GetUpdateJsonModel()
        {

            SpecialNeedRegisterationUi.Attachments = new List<AttachmentJsonModel>();
            SpecialNeedRegisterationUi.Attachments.AddRange(Attachments);

            SpecialNeedRegisterationJsonModel specialNeedRegisterationJsonModel = new SpecialNeedRegisterationJsonModel
            {
                RequestId = Requestid,
                studentName = SpecialNeedRegisterationUi.StudentName,
                applicantName = SpecialNeedRegisterationUi.ApplicantName,
                fatherPhoneNumber = SpecialNeedRegisterationUi.FatherPhoneNumber,
                workFlowID = SpecialNeedRegisterationUi.WorkFlowId,
                nationality = SpecialNeedRegisterationUi.Nationality,
                dateOfBirth = SpecialNeedRegisterationUi.DateofBirth.ToString(),
                email = SpecialNeedRegisterationUi.Email,
                emirateId = SpecialNeedRegisterationUi.EmirateId.ToString(),
                gender = selectedGender.id,
                placeOfBirth = SpecialNeedRegisterationUi.PlaceofBirth,
                address = SpecialNeedRegisterationUi.HomeAddress,
                educationalZoneId = SpecialNeedRegisterationUi.Zone.ToString(),
                redirectingEntityName = SpecialNeedRegisterationUi.RedirectingEntityName,
                studentRedirectedFromId = SpecialNeedRegisterationUi.StudentRedirectedFromId.ToString(),
                attachments = SpecialNeedRegisterationUi.Attachments,
                disabilityDetails = SpecialNeedRegisterationUi.DisabilityDetails,
                disabilityCategoryId = SpecialNeedRegisterationUi.DisabilityCategoryId.ToString(),
                userID = SpecialNeedRegisterationUi.UserId
            };
            return specialNeedRegisterationJsonModel;
        }

        /// <summary>
        /// Loads each lookup list in turn, and only when it is null or empty, so lists already
        /// loaded on an earlier appearance are not fetched again.
        /// </summary>
        private async Task GetlookupsData()
        {
            if (emirateList?.Count == 0 || emirateList == null)
            {
                await LoadEmirateList();
            }
            if (eductionalZoneList?.Count == 0 || eductionalZoneList == null)
            {
                await LoadEdutionalLista();
            }

            if (studentRedirectedFromList?.Count == 0 || studentRedirectedFromList == null)
            {
                await LoadStudentredirectedfromList();
            }

            // Reads through the property, which returns the same field the other checks read
            // directly.
            if (DisabilityCategoryList?.Count == 0 || DisabilityCategoryList == null)
            {
                await LoadDisabilityCategory();
            }

        }

        /// <summary>
        /// On every appearance: it shows the busy indicator, builds the two gender entries locally
        /// when missing, and loads any lookup list that is still empty. It then either loads the
        /// existing request on the first visit or prepares a new form, and finally clears the busy
        /// indicator.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            ChangeBusyStatus(true, ApplicationResource.Loading);

            // The gender ids "male" and "female" are the values stored in the model's Gender and
            // sent as gender.
            LookupsJsonModel gendermale = new LookupsJsonModel
            {
                arabicName = "ذكر",
                englishName = "Male",
                id = "male"
            };
            LookupsJsonModel genderfemale = new LookupsJsonModel
            {
                arabicName = "انثي",
                englishName = "Female",
                id = "female"
            };
            if (genderList?.Count == 0 || genderList == null)
            {
                var genderlist = new List<LookupsJsonModel>() {gendermale, genderfemale};
                GenderList = LookupsUiModel.GetListUiFromJsonModel(genderlist);
                
            }

            await GetlookupsData();
            // A Requestid means an existing request; Isfristtime keeps the server copy from
            // overwriting edits made on later appearances.
            if (Requestid != null)
            {
                if (Isfristtime)
                {

                    await LoadViewData();
                }

                Isfristtime = false;
            }
            else
            {
                // For a new registration IsViewMode is set to true, which makes CloseService ask
                // for confirmation; the profile is fetched only while it is still missing.
                IsViewMode = true;
                if (UserProfileData.userProfile == null)
                {
                    await GetUserProfileData();
                }

            }
            ChangeBusyStatus(false, null);

        }

       
        /// <summary>
        /// On success it replaces the form model with a new instance prefilled from the profile:
        /// ApplicantName from fatherName and FatherPhoneNumber from contactNo. On failure it only
        /// sets Email from Settings on the existing model.
        /// </summary>
        public async Task GetUserProfileData()
        {
            var adduserntityprofilecall = _lookupsWebRequests.GetServiceUserProfile();
            var asd = await HandleWebRequest(adduserntityprofilecall);
            if (asd.Item1)
            {
                UserProfileData = UserSerrviceProfileDetailsUiModel.GetUiFromJsonModel(asd.Item2);
                SpecialNeedRegisterationUi = new SpecialNeedRegisterationUiModel();
                SpecialNeedRegisterationUi.Email = UserProfileData.userProfile.email;
                SpecialNeedRegisterationUi.StudentName = UserProfileData.userProfile.studentName;
                SpecialNeedRegisterationUi.FatherPhoneNumber = UserProfileData.userProfile.contactNo;
                SpecialNeedRegisterationUi.ApplicantName = UserProfileData.userProfile.fatherName;
                SpecialNeedRegisterationUi.Nationality = UserProfileData.userProfile.nationality;
            }
            else
            {
                SpecialNeedRegisterationUi.Email = Settings.email;
            }
        }

        #endregion
    }
}
