/*
 * Drives one form that schedules a new exam booking, edits a stored one or shows it read-only. The
 * constructor picks the mode from the request id and the edit and view flags. OnViewAppearing then
 * either clears every selection or fetches the stored booking into ViewData. The lookups cascade:
 * subjects load first and then zones, dates depend on the subject, centres need subject, zone and
 * date, and shifts need subject, date and centre. Each selection setter recomputes the visibility
 * flags and may start the next load; in edit mode each loader preselects the stored value, which
 * sets off the next step. Submitting checks all five selections, then posts a new, retake or
 * updated booking and returns to the dashboard.
 */
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Mode is held in flags: scheduleForm, IsEditForm and IsViewForm are set by the constructor,
    /// and OnViewAppearing reads them to set IsScheduleExamForm and ShowSaveButton.
    /// </summary>
    public class EditEMSATScheduleExamVM : newBaseViewModel
    {
        /// <summary>
        /// Source of every dropdown list (subjects, zones, dates, centres, shifts); falls back to
        /// LookupsWebRequests.Instance when the constructor receives null.
        /// </summary>
        private ILookupsWebRequests _lookupsWebRequests;
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        /// <summary>
        /// Reads a stored booking, checks the retake rules and posts new, retake or updated
        /// bookings; falls back to ScheduleExamWebRequest.Instance when null is passed.
        /// </summary>
        private IScheduleExamWebRequest _iScheduleExamWebRequest;
        /// <summary>
        /// Compared with 7547 in the constructor and in SubmitMethod: that value sets IsRetakeEMSAT
        /// and sends a new booking to PostRetakeExam instead of PostScheduleExam.
        /// </summary>
        private int _serviceid;

        private string _ApplicationNumber;
        private bool _DataAvailable;
        /// <summary>
        /// Stored booking filled by GetScheduleExamViewbyid; in edit mode each list loader reads
        /// its ids to preselect subject, zone, date, centre and shift.
        /// </summary>
        private ScheduleExamDetail _ViewData;
        private bool _isVisibleTestCenter;
        private bool _isVisibleTestShift;
        private bool _IsRetakeEMSAT;

        /// <summary>
        /// Receives the parsed TestCenterId and TestShiftId from the selection setters and the
        /// display names in edit and view mode; GetScheduleExamViewbyid swaps in a fresh instance.
        /// </summary>
        private EMSATScheduleExamUiModel _EMSATScheduleExamUi = new EMSATScheduleExamUiModel();

        public EMSATScheduleExamUiModel EMSATScheduleExamUi
        {
            get => _EMSATScheduleExamUi;
            set
            {
                _EMSATScheduleExamUi = value;
                NotifyPropertyChanged(nameof(EMSATScheduleExamUi));
            }
        }

        /// <summary>
        /// Request id from the constructor, exposed as _Requestid; it is used to fetch the stored
        /// booking and sent as scheduleId on update.
        /// </summary>
        private string _requestid;

        private bool _IsScheduleExamForm;
        private bool _IsEditForm;
        private bool _IsViewForm;
        private bool _scheduleForm, _editForm, _viewForm;

        private bool _ShowSaveButton;

        #region SelectedField

        /// <summary>
        /// Prefilled from Requestid when the constructor gets a request id with neither mode flag;
        /// SearchbyApplicationid refuses to search while it is null or empty.
        /// </summary>
        public string ApplicationNumber
        {
            get => _ApplicationNumber;
            set
            {
                _ApplicationNumber = value;
                NotifyPropertyChanged(nameof(ApplicationNumber));
            }
        }

        /// <summary>
        /// True only after a view-mode load finds scoreDetails and fills ScoreList.
        /// </summary>
        public bool DataAvailable
        {
            get => _DataAvailable;
            set
            {
                _DataAvailable = value;
                NotifyPropertyChanged(nameof(DataAvailable));
            }
        }

        public ScheduleExamDetail ViewData
        {
            get => _ViewData;
            set
            {
                _ViewData = value;
                NotifyPropertyChanged(nameof(ViewData));
            }
        }

        public bool IsVisibleTestCenter
        {
            get => _isVisibleTestCenter;
            set
            {
                _isVisibleTestCenter = value;
                NotifyPropertyChanged(nameof(IsVisibleTestCenter));
            }
        }

        public bool IsVisibleTestShift
        {
            get => _isVisibleTestShift;
            set
            {
                _isVisibleTestShift = value;
                NotifyPropertyChanged(nameof(IsVisibleTestShift));
            }
        }

        public bool IsRetakeEMSAT
        {
            get => _IsRetakeEMSAT;
            set
            {
                _IsRetakeEMSAT = value;
                NotifyPropertyChanged(nameof(IsRetakeEMSAT));
            }
        }

        /// <summary>
        /// Public, despite the underscore name. Null means there is no stored booking, and
        /// GetScheduleExamViewbyid then returns without a request.
        /// </summary>
        public string _Requestid
        {
            get => _requestid;
            set
            {
                _requestid = value;
                NotifyPropertyChanged(nameof(_Requestid));
            }
        }

        /// <summary>
        /// Set only in OnViewAppearing; the constructor sets scheduleForm, and OnViewAppearing
        /// reads it to choose its branch.
        /// </summary>
        public bool IsScheduleExamForm
        {
            get => _IsScheduleExamForm;
            set
            {
                _IsScheduleExamForm = value;
                NotifyPropertyChanged(nameof(IsScheduleExamForm));
            }
        }

        public bool IsEditForm
        {
            get => _IsEditForm;
            set
            {
                _IsEditForm = value;
                NotifyPropertyChanged(nameof(IsEditForm));
            }
        }

        public bool IsViewForm { get => _IsViewForm; set { _IsViewForm = value; NotifyPropertyChanged(nameof(IsViewForm)); } }

        public bool scheduleForm
        {
            get => _scheduleForm;
            set
            {
                _scheduleForm = value;
                NotifyPropertyChanged(nameof(scheduleForm));
            }
        }

        public bool editForm
        {
            get => _editForm;
            set
            {
                _editForm = value;
                NotifyPropertyChanged(nameof(editForm));
            }
        }

        public bool viewForm
        {
            get => _viewForm;
            set
            {
                _viewForm = value;
                NotifyPropertyChanged(nameof(viewForm));
            }
        }

        /// <summary>
        /// True in schedule and edit mode, false in view mode.
        /// </summary>
        public bool ShowSaveButton { get => _ShowSaveButton; set { _ShowSaveButton = value; NotifyPropertyChanged(nameof(ShowSaveButton)); } }

        #endregion SelectedField


        #region SelectedList

        /// <summary>
        /// An empty list is what OnViewAppearing checks before loading subjects, so a filled list
        /// is not fetched again when the view reappears.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _EMSATSubjectList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> EMSATSubjectList
        {
            get => _EMSATSubjectList;
            set
            {
                _EMSATSubjectList = value;
                NotifyPropertyChanged(nameof(EMSATSubjectList));
            }
        }

        private string _SelectedEMSATSubjectId;

        public string SelectedEMSATSubjectId
        {
            get => _SelectedEMSATSubjectId;
            set
            {
                _SelectedEMSATSubjectId = value;

                NotifyPropertyChanged(nameof(SelectedEMSATSubjectId));
                // The centre list is shown and reloaded only when subject, zone id and date id are
                // all non-empty. For example, with subject "3", a date id and an empty zone id,
                // IsVisibleTestCenter becomes false and no centre request is sent. Changing the
                // subject does not reload TestDateList here; dates are requested only from
                // LoadZone.
                if (!string.IsNullOrEmpty(SelectedEMSATSubjectId) && !string.IsNullOrEmpty(SelectedZone?.id) && !string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    IsVisibleTestCenter = true;
                    LoadTestCenter();
                }
                else
                    IsVisibleTestCenter = false;

                // The shift rule uses subject, date and centre but not zone, matching the
                // arguments of LoadTestShift.
                if (!string.IsNullOrEmpty(SelectedEMSATSubjectId) && !string.IsNullOrEmpty(SelectedTestDate?.id) && !string.IsNullOrEmpty(SelectedTestCenter?.id))
                    IsVisibleTestShift = true;
                else
                    IsVisibleTestShift = false;
            }
        }

        private ObservableCollection<LookupsUiModel> _TestDateList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> TestDateList
        {
            get => _TestDateList;
            set
            {
                _TestDateList = value;
                NotifyPropertyChanged(nameof(TestDateList));
            }
        }

        /// <summary>
        /// Starts as a new LookupsUiModel, not null; the checks in this class test its id rather
        /// than the object.
        /// </summary>
        private LookupsUiModel _SelectedTestDate = new LookupsUiModel();

        public LookupsUiModel SelectedTestDate
        {
            get => _SelectedTestDate;
            set
            {
                _SelectedTestDate = value;
                NotifyPropertyChanged(nameof(SelectedTestDate));
                // Same rule as the subject setter. A null from FirstOrDefault in a loader also
                // lands here and hides the centre list.
                if (!string.IsNullOrEmpty(SelectedEMSATSubjectId) && !string.IsNullOrEmpty(SelectedZone?.id) && !string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    IsVisibleTestCenter = true;
                    LoadTestCenter();
                }
                else
                    IsVisibleTestCenter = false;
                if (!string.IsNullOrEmpty(SelectedEMSATSubjectId) && !string.IsNullOrEmpty(SelectedTestDate?.id) && !string.IsNullOrEmpty(SelectedTestCenter?.id))
                    IsVisibleTestShift = true;
                else
                    IsVisibleTestShift = false;
            }
        }

        //ZoneList
        private ObservableCollection<LookupsUiModel> _ZoneList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> ZoneList
        {
            get => _ZoneList;
            set
            {
                _ZoneList = value;
                NotifyPropertyChanged(nameof(ZoneList));
            }
        }

        private LookupsUiModel _SelectedZone = new LookupsUiModel();

        public LookupsUiModel SelectedZone
        {
            get => _SelectedZone;
            set
            {
                _SelectedZone = value;
                NotifyPropertyChanged(nameof(SelectedZone));
                // Zone changes only the centre rule; shift visibility is not recomputed here
                // because the shift rule does not involve the zone.
                if (!string.IsNullOrEmpty(SelectedEMSATSubjectId) && !string.IsNullOrEmpty(SelectedZone?.id) && !string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    IsVisibleTestCenter = true;
                    LoadTestCenter();
                }
                else
                    IsVisibleTestCenter = false;
            }
        }

        private ObservableCollection<LookupsUiModel> _TestCenterList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> TestCenterList
        {
            get => _TestCenterList;
            set
            {
                _TestCenterList = value;
                NotifyPropertyChanged(nameof(TestCenterList));
            }
        }

        private LookupsUiModel _SelectedTestCenter = new LookupsUiModel();

        public LookupsUiModel SelectedTestCenter
        {
            get => _SelectedTestCenter;
            set
            {
                _SelectedTestCenter = value;
                NotifyPropertyChanged(nameof(SelectedTestCenter));
                // A non-null id is parsed with int.Parse, so it must be a decimal integer string.
                // It is stored as TestCenterId and the shift list is reloaded; LoadTestShift still
                // returns early unless subject and date are also set.
                if (_SelectedTestCenter?.id != null)
                {
                    EMSATScheduleExamUi.TestCenterId = int.Parse(_SelectedTestCenter.id);
                    LoadTestShift();
                }

                if (!string.IsNullOrEmpty(SelectedEMSATSubjectId) && !string.IsNullOrEmpty(SelectedTestDate?.id) && !string.IsNullOrEmpty(SelectedTestCenter?.id))
                    IsVisibleTestShift = true;
                else
                    IsVisibleTestShift = false;
            }
        }

        private ObservableCollection<LookupsUiModel> _TestShiftList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> TestShiftList
        {
            get => _TestShiftList;
            set
            {
                _TestShiftList = value;
                NotifyPropertyChanged(nameof(TestShiftList));
            }
        }

        private LookupsUiModel _SelectedTestShift = new LookupsUiModel();

        public LookupsUiModel SelectedTestShift
        {
            get => _SelectedTestShift;
            set
            {
                _SelectedTestShift = value;
                NotifyPropertyChanged(nameof(SelectedTestShift));
                // Shift is the last level of the cascade: the setter stores the parsed id and
                // starts no further load.
                if (_SelectedTestShift?.id != null)
                {
                    EMSATScheduleExamUi.TestShiftId = int.Parse(_SelectedTestShift.id);
                }
            }
        }

        #endregion SelectedList

        #region Methods

        /// <summary>
        /// Fire-and-forget (async void), so callers continue before the list arrives. On success it
        /// replaces the subject list, preselects the stored subject in edit mode and then starts
        /// the zone load. An unsuccessful result leaves the list as it was; an exception shows the
        /// server error dialog.
        /// </summary>
        private async void LoadEMSATSubjectList()
        {
            try
            {
                Task<LookupsApplicationJsonModel> apiResult = _lookupsWebRequests.GetScheduleExamSubjects();
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                {
                    EMSATSubjectList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.items));
                    // Assigning here runs the subject setter, which starts LoadTestCenter only if
                    // zone and date are already set.
                    if (IsEditForm)
                        SelectedEMSATSubjectId = ViewData?.subjectId;
                    // This gives the chain subjects → zones → dates: zones are requested only
                    // after subjects succeed, and only while ZoneList is still empty.
                    if (ZoneList?.Count == 0)
                        LoadZone();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private async void LoadTestDateList()
        {
            try
            {
                // Dates are requested for the current SelectedEMSATSubjectId, so a subject must be
                // set at call time; LoadZone checks this before calling.
                Task<LookupsApplicationJsonModel> apiResult = _lookupsWebRequests.GetScheduleExamDates(SelectedEMSATSubjectId);
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                {
                    TestDateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.items));
                    // The selection is queued onto the main thread. The date id is compared
                    // through ToString against the string ids in the list. No match gives null,
                    // which the setter treats as no date.
                    if (IsEditForm)
                        Device.BeginInvokeOnMainThread(() => SelectedTestDate = TestDateList.FirstOrDefault(x => x.id == ViewData?.dateId.ToString()));
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        //LoadZone

        private async void LoadZone()
        {
            // Replaces ZoneList on success. In edit mode it preselects the stored zone, comparing
            // zoneId directly without ToString, then moves on to the dates.
            try
            {
                Task<LookupsApplicationJsonModel> apiResult = _lookupsWebRequests.GetScheduleExamZones();
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                {
                    ZoneList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.items));
                    if (IsEditForm)
                        Device.BeginInvokeOnMainThread(() => SelectedZone = ZoneList.FirstOrDefault(x => x.id == ViewData?.zoneId));
                    // Dates load only with a subject chosen and an empty TestDateList. For
                    // example, in edit mode the subject was set from ViewData in
                    // LoadEMSATSubjectList, so a first pass requests dates, and a later pass with
                    // dates already present skips the request.
                    if (!string.IsNullOrEmpty(SelectedEMSATSubjectId))
                        if (TestDateList?.Count == 0)
                            LoadTestDateList();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private async void LoadTestCenter()
        {
            try
            {
                // Repeats the condition the setters check before calling, so a call with any of
                // the three ids missing sends no request.
                if (string.IsNullOrEmpty(SelectedEMSATSubjectId) || string.IsNullOrEmpty(SelectedZone?.id) || string.IsNullOrEmpty(SelectedTestDate?.id))
                    return;
                Task<LookupsApplicationJsonModel> apiResult = _lookupsWebRequests.GetScheduleExamCenters(SelectedEMSATSubjectId, SelectedZone?.id, SelectedTestDate?.id);
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                {
                    TestCenterList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.items));
                    // Preselecting the stored centre runs the SelectedTestCenter setter, which
                    // parses TestCenterId and starts LoadTestShift, continuing the edit chain.
                    if (IsEditForm)
                        Device.BeginInvokeOnMainThread(() => SelectedTestCenter = TestCenterList.FirstOrDefault(x => x.id == ViewData?.centerId.ToString()));
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private async void LoadTestShift()
        {
            try
            {
                // Shifts depend on subject, date and centre only; the zone is not sent.
                if (string.IsNullOrEmpty(SelectedEMSATSubjectId) || string.IsNullOrEmpty(SelectedTestDate?.id) || string.IsNullOrEmpty(SelectedTestCenter?.id))
                    return;
                Task<LookupsApplicationJsonModel> apiResult = _lookupsWebRequests.GetScheduleExamShifts(SelectedEMSATSubjectId, SelectedTestDate?.id, SelectedTestCenter?.id);
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                {
                    TestShiftList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.items));
                    // The final step of the edit chain: setting SelectedTestShift stores
                    // TestShiftId, and after that every dropdown shows the stored booking.
                    if (IsEditForm)
                        Device.BeginInvokeOnMainThread(() => SelectedTestShift = TestShiftList.FirstOrDefault(x => x.id == ViewData?.shiftId.ToString()));
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        #endregion Methods

        private double _ListHeight;

        public double ListHeight
        {
            get => _ListHeight;
            set
            {
                _ListHeight = value;
                NotifyPropertyChanged(nameof(ListHeight));
            }
        }

        /// <summary>
        /// Mode selection traced: Requestid null and IseditMode false gives schedule mode, whatever
        /// IsViewMode is. A Requestid with both flags false gives schedule mode with
        /// ApplicationNumber prefilled. IseditMode true gives edit mode. A Requestid with only
        /// IsViewMode true gives view mode.
        /// </summary>
        public EditEMSATScheduleExamVM(string title, int serviceid, string Requestid = null, bool IseditMode = false, bool IsViewMode = false, ILookupsWebRequests lookupsWebRequests = null, IScheduleExamWebRequest iScheduleExamWebRequest = null)
        {
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            _iScheduleExamWebRequest = iScheduleExamWebRequest ?? ScheduleExamWebRequest.Instance;
            _serviceid = serviceid;
            // Assigned through the property, so a change notification is raised for _Requestid.
            _Requestid = Requestid;
            Title = title;
            SetupCommands();

            // The same value is passed by CheckRetakeExamBusinessRulesbyid when it opens the
            // follow-up page.
            if (_serviceid == 7547)
                IsRetakeEMSAT = true;
            else
                IsRetakeEMSAT = false;
            if (Requestid == null && IseditMode == false)
            {
                scheduleForm = true;
                IsViewForm = false;
                IsEditForm = false;
            }
            else if (Requestid != null && IseditMode == false && IsViewMode == false)
            {
                scheduleForm = true;
                IsViewForm = false;
                IsEditForm = false;
                ApplicationNumber = Requestid;
            }
            else if (IseditMode)
            {
                IsEditForm = true;
                IsViewForm = false;
                scheduleForm = false;
            }
            else if (IsViewMode)
            {
                IsViewForm = true;
                IsEditForm = false;
                scheduleForm = false;
            }
        }

        /// <summary>
        /// BackButton passes the command parameter to GoToPreviousPage as its step; SearchCommand
        /// is a Command&lt;object&gt; and receives the parameter the same way.
        /// </summary>
        private void SetupCommands()
        {
            BackButton = new Command(GoToPreviousPage);

            CloseService = new Command(CloseServiceMethod);

            SubmitCommand = new Command(SubmitServiceMethod);
            SearchCommand = new Command<object>(SearchbyApplicationid);
        }

        private async void SearchbyApplicationid(object obj)
        {
            // An empty ApplicationNumber shows a required-field alert naming scheduleId and skips
            // the rules check.
            if (string.IsNullOrEmpty(ApplicationNumber))
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.scheduleId, ApplicationResource.OK);
            else
                await CheckRetakeExamBusinessRulesbyid();
        }

        /// <summary>
        /// On success it pushes a new modal EditEMSATScheduleExam with service id 7547, no request
        /// id, both mode flags false and this view model. An unsuccessful result or an exception
        /// leaves the current page unchanged, with nothing shown from this method.
        /// </summary>
        private async Task CheckRetakeExamBusinessRulesbyid()
        {
            try
            {
                Task<CheckRetakeExamBusinessRulesJsonModel> apiResult = _iScheduleExamWebRequest.CheckRetakeExamBusinessRules(ApplicationNumber);
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                    await Navigation.PushModalAsync(new EditEMSATScheduleExam(Title, 7547, null,false,false,this));
            }
            catch (Exception)
            {
                
            }

        }
        /// <summary>
        /// Fetches the stored booking into ViewData. In edit mode it sets only the subject and its
        /// display name, and the list loaders fill in the rest. In view mode it fills every display
        /// field and the score table. A SavedLanguage of "ar" selects the Arabic names; any other
        /// value selects the English ones.
        /// </summary>
        private async Task GetScheduleExamViewbyid()
        {
            try
            {
                if (_Requestid == null)
                    return;
                Task<ScheduleExamViewJsonModel> apiResult = _iScheduleExamWebRequest.GetScheduleExamView(_Requestid);
                var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
                if (success)
                {
                    ViewData = result.scheduleExamDetail;
                    if (IsEditForm)
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // At this point zone and date are usually still empty, so the setter
                            // hides the centre list without loading it; the loaders complete the
                            // chain later.
                            SelectedEMSATSubjectId = ViewData?.subjectId;
                            // New selections made after this point write their parsed ids into
                            // this fresh instance.
                            EMSATScheduleExamUi = new EMSATScheduleExamUiModel();
                            EMSATScheduleExamUi.Subject = Settings.SavedLanguage == "ar" ? ViewData?.subjectArabicName : ViewData?.subjectEnglishName;
                        });

                    else if (IsViewForm)
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EMSATScheduleExamUi = new EMSATScheduleExamUiModel();
                            EMSATScheduleExamUi.Subject = Settings.SavedLanguage == "ar" ? ViewData?.subjectArabicName : ViewData?.subjectEnglishName;
                            EMSATScheduleExamUi.TestCenter = Settings.SavedLanguage == "ar" ? ViewData?.centerArabicName : ViewData?.centerEnglishName;
                            EMSATScheduleExamUi.TestDate = Settings.SavedLanguage == "ar" ? ViewData?.dateArabicName : ViewData?.dateEnglishName;
                            EMSATScheduleExamUi.TestShift = Settings.SavedLanguage == "ar" ? ViewData?.shiftArabicName : ViewData?.shiftEnglishName;
                            EMSATScheduleExamUi.Score = ViewData?.score;
                            // Without scoreDetails, DataAvailable is false and ScoreList keeps
                            // whatever it held before.
                            if (ViewData?.scoreDetails != null)
                            {
                                ScoreList = new ObservableCollection<ScoreUIModel>(ScoreUIModel.GetListUiFromJsonModel(ViewData.scoreDetails));
                                DataAvailable = true;
                            }
                            else
                                DataAvailable = false;
                        });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs every time the view appears. The schedule branch clears all selections each time,
        /// so a returning user starts from empty choices. Edit and view both fetch the booking
        /// again. Any exception shows the server error dialog.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();

                // An edit reads the booking first: the lists select its subject, zone, date, centre and shift.
                if (EMSATSubjectList?.Count == 0 && !IsEditForm)
                    LoadEMSATSubjectList();
               

                if (scheduleForm)
                {
                    IsScheduleExamForm = true;
                    IsEditForm = false;
                    IsViewForm = false;
                    ShowSaveButton = true;
                    // The subject is cleared first, so the later zone and date assignments see an
                    // empty subject and hide the centre list instead of requesting it. A new
                    // LookupsUiModel for centre and shift reaches int.Parse only if its id is
                    // non-null.
                    SelectedEMSATSubjectId = string.Empty;

                    SelectedTestCenter = new LookupsUiModel();
                    SelectedTestShift = new LookupsUiModel();

                    SelectedZone = new LookupsUiModel();
                    SelectedTestDate = new LookupsUiModel();
                }
                else if (IsEditForm)
                {
                    IsEditForm = true;
                    IsViewForm = false;
                    IsScheduleExamForm = false;
                    ShowSaveButton = true;
                    // Awaited before the subject load below, so ViewData has been assigned when
                    // the loaders look up the stored ids.
                    await GetScheduleExamViewbyid();
                    // The list check means a reappearing edit view reuses subjects already loaded
                    // and does not fetch them again.
                    if (EMSATSubjectList?.Count == 0)
                        LoadEMSATSubjectList();
                }
                else if (IsViewForm)
                {
                    IsViewForm = true;
                    IsScheduleExamForm = false;

                    IsEditForm = false;
                    ShowSaveButton = false;
                    // View mode loads no lookup lists; everything shown comes from the names and
                    // scores copied into EMSATScheduleExamUi and ScoreList.
                    await GetScheduleExamViewbyid();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Checks run in the order subject, date, zone, centre, shift, and the first missing one
        /// raises an alert naming that field. The subject is tested only for null, so the empty
        /// string set by the schedule reset passes this check; the others test their id for null.
        /// </summary>
        private async void SubmitServiceMethod(object obj)
        {
            if (SelectedEMSATSubjectId == null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.EMSATSubject, ApplicationResource.OK);
            else if (SelectedTestDate?.id == null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TestDate, ApplicationResource.OK);
            else if (SelectedZone?.id == null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Zone, ApplicationResource.OK);
            else if (SelectedTestCenter?.id == null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TestCenter, ApplicationResource.OK);
            else if (SelectedTestShift?.id == null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TestShift, ApplicationResource.OK);
            else
                SubmitMethod();
        }

        /// <summary>
        /// The create model is built in every mode. Edit mode builds the update model and calls
        /// UpdateScheduleExam, service 7547 calls PostRetakeExam, and anything else calls
        /// PostScheduleExam. On success an alert shows EditSchedule or SuccessMessage, and the app
        /// then navigates to /DashboardPage with an absolute Uri.
        /// </summary>
        private async void SubmitMethod()
        {
            Task<ApiResult> apiResult;
            var jsonmodel = CreateJsonModel();
            if (jsonmodel == null) return;
            if (IsEditForm)
            {
                var jsonmodelUpdate = UpdateJsonModel();
                if (jsonmodelUpdate == null) return;
                apiResult = _iScheduleExamWebRequest.UpdateScheduleExam(jsonmodelUpdate);
            }
            else if (_serviceid == 7547)
                apiResult = _iScheduleExamWebRequest.PostRetakeExam(jsonmodel);
            else
                apiResult = _iScheduleExamWebRequest.PostScheduleExam(jsonmodel);

            var (success, result) = await HandleWebRequest(apiResult, true, ApplicationResource.Loading);
            if (success)
            {
                if (IsEditForm)
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.EditSchedule, ApplicationResource.OK);
                else
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SuccessMessage, ApplicationResource.OK);
                await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
            }
        }

        /// <summary>
        /// The ids are copied as strings straight from the current selections, not from the parsed
        /// TestCenterId and TestShiftId in EMSATScheduleExamUi.
        /// </summary>
        private ScheduleExamJsonModel CreateJsonModel()
        {
            var uimodel = new ScheduleExamJsonModel()
            {
                subjectId = SelectedEMSATSubjectId,
                centerId = SelectedTestCenter.id,
                dateId = SelectedTestDate.id,
                shiftId = SelectedTestShift.id,
            };
            return uimodel;
        }

        /// <summary>
        /// Same fields as CreateJsonModel plus scheduleId from _Requestid, which identifies the
        /// stored booking to update.
        /// </summary>
        private UpdateScheduleExamJsonModel UpdateJsonModel()
        {
            var uimodel = new UpdateScheduleExamJsonModel()
            {
                scheduleId = _Requestid,
                subjectId = SelectedEMSATSubjectId,
                centerId = SelectedTestCenter.id,
                dateId = SelectedTestDate.id,
                shiftId = SelectedTestShift.id,
            };
            return uimodel;
        }

        private async void GoToPreviousPage(object step)
        {
            try
            {
                // On "FirstStep", view mode closes at once, and the other modes close only if the
                // user answers Yes to the exit prompt. Any other step closes without asking. A
                // null step throws inside the try, and the catch shows the server error dialog.
                if (step.Equals("FirstStep"))
                {
                    if (IsViewForm)
                        await Navigation.PopModalAsync();
                    else if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        await Navigation.PopModalAsync();
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }

        private void CloseServiceMethod()
        {
            try
            {
                // View mode goes straight to the dashboard; schedule and edit modes first ask the
                // Yes/No exit question and leave only on Yes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (IsViewForm)
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    else if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                });
            }
            catch (Exception)
            {
                ShowDialog(ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Filled only in view mode, from the stored booking's scoreDetails.
        /// </summary>
        private ObservableCollection<ScoreUIModel> _ScoreList = new ObservableCollection<ScoreUIModel>();
        public ObservableCollection<ScoreUIModel> ScoreList
        {
            get => _ScoreList;
            set
            {
                _ScoreList = value;
                NotifyPropertyChanged(nameof(ScoreList));
            }
        }
    }
}
