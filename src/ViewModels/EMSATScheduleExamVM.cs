/*
 * Runs a modal form for scheduling, editing or viewing an exam booking, with chained pickers for
 * subject, test date, zone, test center and shift whose lists come from lookup web requests. The
 * constructor fixes the mode from the request id and the edit/view flags. OnViewAppearing then
 * loads subjects, which in turn load zones, and for edit or view it fetches the stored booking.
 * Each picker setter recomputes which later pickers are visible and starts the next lookup, and in
 * edit mode each load reselects the saved value, so the chain fills itself in. Submit checks all
 * five choices and posts a new, retake or updated schedule depending on mode and service id.
 */
using Flurl.Http;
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
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Every backed property below raises NotifyPropertyChanged on each set, even when the value is
    /// unchanged. Title, Navigation, HandleWebRequest and ShowDialog are used here without being
    /// declared in this class.
    /// </summary>
    public class EMSATScheduleExamVM : newBaseViewModel
    {
        #region -------Propertise & Objects--------
        #region -------Commands Property----------
        /// <summary>
        /// Bound to GoToPreviousPage; the command parameter is the step value that decides whether
        /// the user must confirm before the page is popped.
        /// </summary>
        public ICommand BackButton { get; set; }
        /// <summary>
        /// Bound to CloseServiceMethod, which leaves for the dashboard rather than popping one
        /// page.
        /// </summary>
        public ICommand CloseService { get; set; }
        /// <summary>
        /// Bound to SubmitServiceMethod, which checks the five picker choices before anything is
        /// sent.
        /// </summary>
        public ICommand SubmitCommand { get; set; }
        /// <summary>
        /// Bound to SearchbyApplicationid, which checks ApplicationNumber and runs the
        /// business-rule check.
        /// </summary>
        public ICommand SearchCommand { get; set; }
        #endregion
        #region -------UiModel Property----------
        /// <summary>
        /// Display model for the form. In view mode it carries the localized names and the score,
        /// and the center and shift setters write their parsed ids into it.
        /// </summary>
        EMSATScheduleExamUiModel _EMSATScheduleExamUi = new EMSATScheduleExamUiModel();
        public EMSATScheduleExamUiModel EMSATScheduleExamUi
        {
            get
            {
                return _EMSATScheduleExamUi;
            }
            set
            {
                _EMSATScheduleExamUi = value;
                NotifyPropertyChanged(nameof(EMSATScheduleExamUi));
            }
        }
        #endregion
        #region -------Private Helpers-------
        /// <summary>
        /// Service id passed to the constructor; the value 7547 turns IsRetakeEMSAT on and sends a
        /// new submission to PostRetakeExam instead of PostScheduleExam.
        /// </summary>
        private int _serviceid;
        /// <summary>
        /// Subject id for which test dates were last requested; the subject setter compares against
        /// it so that reselecting the same subject does not fetch the dates again.
        /// </summary>
        private string _testDateSubjectId;
        private string _ApplicationNumber;
        /// <summary>
        /// Number searched by SearchCommand; the constructor prefills it from the request id when a
        /// request id opens the schedule form.
        /// </summary>
        public string ApplicationNumber
        {
            get { return _ApplicationNumber; }
            set
            {
                _ApplicationNumber = value;
                NotifyPropertyChanged(nameof(ApplicationNumber));
            }
        }
        private bool _DataAvailable;
        /// <summary>
        /// Set only in view mode: true when the fetched booking has score details and ScoreList was
        /// filled, false otherwise.
        /// </summary>
        public bool DataAvailable
        {
            get { return _DataAvailable; }
            set
            {
                _DataAvailable = value;
                NotifyPropertyChanged(nameof(DataAvailable));
            }
        }
        private ScheduleExamDetail _ViewData;
        /// <summary>
        /// Booking returned by GetScheduleExamView; in edit mode each lookup matches its new list
        /// against these ids to reselect the saved choice.
        /// </summary>
        public ScheduleExamDetail ViewData
        {
            get { return _ViewData; }
            set
            {
                _ViewData = value;
                NotifyPropertyChanged(nameof(ViewData));
            }
        }
        /// <summary>
        /// Lookup and schedule services; the constructor falls back to each class's Instance when
        /// no implementation is passed in.
        /// </summary>
        private ILookupsWebRequests _lookupsWebRequests;
        private IScheduleExamWebRequest _iScheduleExamWebRequest;
        private bool _isVisibleTestCenter;
        /// <summary>
        /// True only when subject, zone and test date all have non-empty ids; recomputed by those
        /// three setters.
        /// </summary>
        public bool IsVisibleTestCenter
        {
            get { return _isVisibleTestCenter; }
            set
            {
                _isVisibleTestCenter = value;
                NotifyPropertyChanged(nameof(IsVisibleTestCenter));
            }
        }
        private bool _isVisibleTestShift;
        /// <summary>
        /// True only when subject, test date and test center all have non-empty ids; recomputed by
        /// the subject, date and center setters, not by the zone setter.
        /// </summary>
        public bool IsVisibleTestShift
        {
            get { return _isVisibleTestShift; }
            set
            {
                _isVisibleTestShift = value;
                NotifyPropertyChanged(nameof(IsVisibleTestShift));
            }
        }

        private bool _IsRetakeEMSAT;
        /// <summary>
        /// True only when the service id is 7547.
        /// </summary>
        public bool IsRetakeEMSAT
        {
            get { return _IsRetakeEMSAT; }
            set
            {
                _IsRetakeEMSAT = value;
                NotifyPropertyChanged(nameof(IsRetakeEMSAT));
            }
        }
        private string _requestid;
        /// <summary>
        /// Request id of an existing booking, or null for a new schedule; it is the key for
        /// GetScheduleExamView and becomes scheduleId in the update payload.
        /// </summary>
        public string _Requestid 
        {
            get { return _requestid; } 
            set {
                _requestid = value;
                NotifyPropertyChanged(nameof(_Requestid));
            }
        }
        private bool _IsScheduleExamForm;
        /// <summary>
        /// Set only by OnViewAppearing: true on the schedule branch, false on the edit and view
        /// branches.
        /// </summary>
        public bool IsScheduleExamForm
        {
            get { return _IsScheduleExamForm; }
            set
            {
                _IsScheduleExamForm = value;
                NotifyPropertyChanged(nameof(IsScheduleExamForm));
            }
        }

        private bool _IsEditForm;
        public bool IsEditForm
        {
            get { return _IsEditForm; }
            set
            {
                _IsEditForm = value;
                NotifyPropertyChanged(nameof(IsEditForm));
            }
        }

        private bool _IsViewForm;
        public bool IsViewForm
        {
            get { return _IsViewForm; }
            set
            {
                _IsViewForm = value;
                NotifyPropertyChanged(nameof(IsViewForm));
            }
        }

        private bool _scheduleForm;
        /// <summary>
        /// Mode flag set by the constructor; OnViewAppearing tests it before IsEditForm and
        /// IsViewForm, so it takes precedence when true.
        /// </summary>
        public bool scheduleForm
        {
            get { return _scheduleForm; }
            set
            {
                _scheduleForm = value;
                NotifyPropertyChanged(nameof(scheduleForm));
            }
        }

        private bool _editForm;
        public bool editForm
        {
            get { return _editForm; }
            set
            {
                _editForm = value;
                NotifyPropertyChanged(nameof(editForm));
            }
        }

        private bool _viewForm;
        public bool viewForm
        {
            get { return _viewForm; }
            set
            {
                _viewForm = value;
                NotifyPropertyChanged(nameof(viewForm));
            }
        }

        private bool _ShowSaveButton;
        /// <summary>
        /// Set by OnViewAppearing: true for the schedule and edit forms, false for the view form.
        /// </summary>
        public bool ShowSaveButton
        {
            get { return _ShowSaveButton; }
            set
            {
                _ShowSaveButton = value;
                NotifyPropertyChanged(nameof(ShowSaveButton));
            }
        }

        #region-------Observable Collections & Properties---------
        ObservableCollection<LookupsUiModel> _EMSATSubjectList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Replaced as a whole by LoadEMSATSubjectList; OnViewAppearing requests it only while it
        /// is empty, so returning to the page does not fetch it again.
        /// </summary>
        public ObservableCollection<LookupsUiModel> EMSATSubjectList
        {
            get
            {
                return _EMSATSubjectList;
            }
            set 
            {
                _EMSATSubjectList = value;
                NotifyPropertyChanged(nameof(EMSATSubjectList));
            }
        }

        LookupsUiModel _SelectedEMSATSubject = new LookupsUiModel();
        /// <summary>
        /// Head of the picker chain. Setting it reloads dates when needed and recomputes both
        /// visibility flags, and it loads centers once subject, zone and date are all chosen.
        /// </summary>
        public LookupsUiModel SelectedEMSATSubject
        {
            get { return _SelectedEMSATSubject; }

            set
            {
                _SelectedEMSATSubject = value;
                NotifyPropertyChanged(nameof(SelectedEMSATSubject));
                if (SelectedEMSATSubject?.id != null)
                {
                    // Dates are fetched when none are loaded or the subject differs from the last
                    // one used. For example, choosing "3" fetches and records "3"; choosing "3"
                    // again while dates are present sends nothing, and choosing "5" fetches again.
                    if (TestDateList?.Count == 0 || _testDateSubjectId != SelectedEMSATSubject.id)
                    {
                        _testDateSubjectId = SelectedEMSATSubject.id;
                        LoadTestDateList();
                    }
                }
                // The date and zone setters run the same three-way check; LoadTestCenter repeats
                // it, so a partial selection never sends a center request.
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedZone?.id) || string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    IsVisibleTestCenter = false;
                }
                else
                {
                    IsVisibleTestCenter = true;
                    LoadTestCenter();
                }
                // Shift visibility depends on the chosen center, not on the zone.
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedTestDate?.id) || string.IsNullOrEmpty(SelectedTestCenter?.id))
                {
                    IsVisibleTestShift = false;
                }
                else
                {
                    IsVisibleTestShift = true;
                }
            }
        }

        ObservableCollection<LookupsUiModel> _TestDateList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Replaced by LoadTestDateList for the current subject; a failed request leaves the
        /// previous list in place.
        /// </summary>
        public ObservableCollection<LookupsUiModel> TestDateList
        {
            get
            {
                return _TestDateList;
            }
            set
            {
                _TestDateList = value;
                NotifyPropertyChanged(nameof(TestDateList));
            }
        }

        LookupsUiModel _SelectedTestDate = new LookupsUiModel();
        /// <summary>
        /// A date chosen while subject and zone are already set shows the center picker and loads
        /// centers for that combination.
        /// </summary>
        public LookupsUiModel SelectedTestDate
        {
            get { return _SelectedTestDate; }

            set
            {
                _SelectedTestDate = value;
                NotifyPropertyChanged(nameof(SelectedTestDate));
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedZone?.id) || string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    IsVisibleTestCenter = false;
                }
                else
                {
                    IsVisibleTestCenter = true;
                    LoadTestCenter();
                }
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedTestDate?.id) || string.IsNullOrEmpty(SelectedTestCenter?.id))
                {
                    IsVisibleTestShift = false;
                }
                else
                {
                    IsVisibleTestShift = true;
                }
            }
        }

        ObservableCollection<LookupsUiModel> _ZoneList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Filled by LoadZone, which runs only after the subject list has loaded.
        /// </summary>
        public ObservableCollection<LookupsUiModel> ZoneList
        {
            get
            {
                return _ZoneList;
            }
            set
            {
                _ZoneList = value;
                NotifyPropertyChanged(nameof(ZoneList));
            }
        }

        LookupsUiModel _SelectedZone = new LookupsUiModel();
        /// <summary>
        /// Changing the zone shows or hides the center picker and may load centers; shift
        /// visibility is left as it was.
        /// </summary>
        public LookupsUiModel SelectedZone
        {
            get { return _SelectedZone; }

            set
            {
                _SelectedZone = value;
                NotifyPropertyChanged(nameof(SelectedZone));
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedZone?.id) || string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    IsVisibleTestCenter = false;
                }
                else
                {
                    IsVisibleTestCenter = true;
                    LoadTestCenter();
                }
            }
        }

        ObservableCollection<LookupsUiModel> _TestCenterList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Filled by LoadTestCenter from the subject, zone and date ids together.
        /// </summary>
        public ObservableCollection<LookupsUiModel> TestCenterList
        {
            get
            {
                return _TestCenterList;
            }
            set
            {
                _TestCenterList = value;
                NotifyPropertyChanged(nameof(TestCenterList));
            }
        }
        LookupsUiModel _SelectedTestCenter = new LookupsUiModel();
        public LookupsUiModel SelectedTestCenter
        {
            get
            {
                return _SelectedTestCenter;
            }
            set
            {
                _SelectedTestCenter = value;
                NotifyPropertyChanged(nameof(SelectedTestCenter));
                // A non-null id is parsed with int.Parse, so "12" stores 12 in TestCenterId; a
                // non-numeric id throws FormatException out of the setter. The shift list is then
                // requested for the new center.
                if (_SelectedTestCenter?.id != null)
                {
                    EMSATScheduleExamUi.TestCenterId = int.Parse(_SelectedTestCenter.id);
                    LoadTestShift();
                }
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedTestDate?.id) || string.IsNullOrEmpty(SelectedTestCenter?.id))
                {
                    IsVisibleTestShift = false;
                }
                else
                {
                    IsVisibleTestShift = true;
                }
            }
        }

        ObservableCollection<LookupsUiModel> _TestShiftList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Filled by LoadTestShift from the subject, date and center ids.
        /// </summary>
        public ObservableCollection<LookupsUiModel> TestShiftList
        {
            get
            {
                return _TestShiftList;
            }
            set
            {
                _TestShiftList = value;
                NotifyPropertyChanged(nameof(TestShiftList));
            }
        }
        LookupsUiModel _SelectedTestShift = new LookupsUiModel();
        public LookupsUiModel SelectedTestShift
        {
            get { return _SelectedTestShift; }

            set
            {
                _SelectedTestShift = value;
                NotifyPropertyChanged(nameof(SelectedTestShift));
                // Only a non-null id is parsed into TestShiftId; the submit payload reads
                // SelectedTestShift.id directly.
                if (_SelectedTestShift?.id != null)
                {
                    EMSATScheduleExamUi.TestShiftId = int.Parse(_SelectedTestShift.id);
                }
            }
        }

        /// <summary>
        /// async void, so callers continue before it finishes; an exception ends in the
        /// server-error dialog instead of reaching the caller.
        /// </summary>
        private async void LoadEMSATSubjectList()
        {
            try
            {
                Task<LookupsApplicationJsonModel> task = _lookupsWebRequests.GetScheduleExamSubjects();
                (bool response, LookupsApplicationJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {
                    
                    // Assigning a new collection, rather than adding to the old one, fires the
                    // change notification that rebinds the picker.
                    EMSATSubjectList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(data.items));
                    // In edit mode the saved subject is matched both here and in
                    // GetScheduleExamViewbyid, because the subject list and ViewData can arrive in
                    // either order; whichever runs second finds both in place and makes the match.
                    if (IsEditForm)
                    {
                        SelectedEMSATSubject = EMSATSubjectList.FirstOrDefault(x => x.id == ViewData?.subjectId.ToString());
                    }
                    // Zones are requested only after subjects succeed and only while no zones are
                    // loaded.
                    if (ZoneList?.Count == 0)
                    {
                        LoadZone();
                    }
                }
                else
                {
                    // A failed subject request closes this modal page.
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        private async void LoadTestDateList()
        {
            try
            {
                // Dates are requested for the subject selected at call time.
                Task<LookupsApplicationJsonModel> task = _lookupsWebRequests.GetScheduleExamDates(SelectedEMSATSubject?.id);
                (bool response, LookupsApplicationJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {
                    TestDateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(data.items));
                    if (IsEditForm)
                    {
                        // The saved date is queued on the main thread after the new list has been
                        // assigned; its setter then tries to load centers.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            SelectedTestDate = TestDateList.FirstOrDefault(x => x.id == ViewData?.dateId.ToString());
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        private async void LoadZone()
        {
            try
            {
                // Zones do not depend on any other choice, so this request takes no arguments.
                Task<LookupsApplicationJsonModel> task = _lookupsWebRequests.GetScheduleExamZones();
                (bool response, LookupsApplicationJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {
                    ZoneList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(data.items));
                    if (IsEditForm)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // zoneId is compared as it is, while the other saved ids go through
                            // ToString before they are matched against the string lookup ids.
                            SelectedZone = ZoneList.FirstOrDefault(x => x.id == ViewData?.zoneId);
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        private async void LoadTestCenter()
        {
            try
            {
                // Guard for the case where a setter calls this before all three ids are chosen: it
                // returns without sending a request.
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedZone?.id) || string.IsNullOrEmpty(SelectedTestDate?.id))
                {
                    return;
                }

                Task<LookupsApplicationJsonModel> task = _lookupsWebRequests.GetScheduleExamCenters(SelectedEMSATSubject?.id, SelectedZone?.id, SelectedTestDate?.id);
                (bool response, LookupsApplicationJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {
                    TestCenterList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(data.items));
                    if (IsEditForm)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Selecting the saved center runs its setter, which parses the id and
                            // loads shifts, the last link of the edit-mode chain.
                            SelectedTestCenter = TestCenterList.FirstOrDefault(x => x.id == ViewData?.centerId.ToString());
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        private async void LoadTestShift()
        {
            try
            {
                // Needs subject, date and center; the zone is not part of the shift request.
                if (string.IsNullOrEmpty(SelectedEMSATSubject?.id) || string.IsNullOrEmpty(SelectedTestDate?.id) || string.IsNullOrEmpty(SelectedTestCenter?.id))
                {
                    return;
                }

                Task<LookupsApplicationJsonModel> task = _lookupsWebRequests.GetScheduleExamShifts(SelectedEMSATSubject?.id, SelectedTestDate?.id, SelectedTestCenter?.id);
                (bool response, LookupsApplicationJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {
                    TestShiftList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(data.items));
                    if (IsEditForm)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Final edit-mode selection; its setter stores the parsed shift id in
                            // the display model.
                            SelectedTestShift = TestShiftList.FirstOrDefault(x => x.id == ViewData?.shiftId.ToString());
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        #endregion
        private double _ListHeight;
        public double ListHeight
        {
            get { return _ListHeight; }
            set
            {
                _ListHeight = value;
                NotifyPropertyChanged(nameof(ListHeight));
            }
        }
        ObservableCollection<ScoreUIModel> _ScoreList = new ObservableCollection<ScoreUIModel>();
        /// <summary>
        /// Score rows for view mode, built from ViewData.scoreDetails.
        /// </summary>
        public ObservableCollection<ScoreUIModel> ScoreList
        {
            get
            {
                return _ScoreList;
            }
            set
            {
                _ScoreList = value;
                NotifyPropertyChanged(nameof(ScoreList));
            }
        }
        #endregion
        #endregion
        #region -------Constructor-----------
        /// <summary>
        /// The mode follows from the flags in this order. No request id without edit mode gives a
        /// blank schedule form, even if IsViewMode is true. A request id with neither flag gives a
        /// schedule form with ApplicationNumber prefilled. After that IseditMode wins over
        /// IsViewMode: ("R1", true, true) gives edit and ("R1", false, true) gives view.
        /// </summary>
        public EMSATScheduleExamVM(string title,int serviceid, string Requestid = null, bool IseditMode = false,bool IsViewMode = false,ILookupsWebRequests lookupsWebRequests = null, IScheduleExamWebRequest iScheduleExamWebRequest = null)
        {
            // Null arguments fall back to the singleton request classes; callers can pass their
            // own implementations instead.
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            _iScheduleExamWebRequest = iScheduleExamWebRequest ?? ScheduleExamWebRequest.Instance;
            _serviceid = serviceid;
            _Requestid = Requestid;
            Title = title;
            SetupCommands();
            if (_serviceid == 7547)
            {
                IsRetakeEMSAT = true;
            }
            else
            {
                IsRetakeEMSAT = false;
            }
            if (Requestid == null && IseditMode == false)
            {
                scheduleForm = true;
                IsViewForm = false;
                IsEditForm = false;
            }
            else if(Requestid != null && IseditMode == false && IsViewMode == false)
            {
                scheduleForm = true;
                IsViewForm = false;
                IsEditForm = false;
                ApplicationNumber = Requestid;
            }
            else if (IseditMode == true)
            {
                IsEditForm = true;
                IsViewForm = false;
                scheduleForm = false;
            }
            else if (IsViewMode == true)
            {
                IsViewForm = true;
                IsEditForm = false;
                scheduleForm = false;
            }
        }
        /// <summary>
        /// BackButton and SubmitCommand pass their command parameter through, CloseService ignores
        /// it, and SearchCommand is typed on object.
        /// </summary>
        private void SetupCommands()
        {
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            SubmitCommand = new Command(SubmitServiceMethod);
            SearchCommand = new Command<object>(SearchbyApplicationid);
        }
        /// <summary>
        /// A blank number shows an alert naming the schedule id field and stops before any request
        /// is made.
        /// </summary>
        private async void SearchbyApplicationid(object obj)
        {
            if (string.IsNullOrEmpty(ApplicationNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.scheduleId, ApplicationResource.OK, null);
                return;
            }

            await CheckRetakeExamBusinessRulesbyid();
        }
        /// <summary>
        /// On success a new EMSATScheduleExam page is pushed modally with service id 7547, no
        /// request id and neither edit nor view, and this view model is passed to it. Exceptions
        /// are swallowed without a dialog.
        /// </summary>
        private async Task CheckRetakeExamBusinessRulesbyid()
        {
            try
            {
                Task<CheckRetakeExamBusinessRulesJsonModel> task = _iScheduleExamWebRequest.CheckRetakeExamBusinessRules(ApplicationNumber);
                (bool response, CheckRetakeExamBusinessRulesJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {
                    await Navigation.PushModalAsync(new EMSATScheduleExam(Title, 7547,null, false, false,this));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Does nothing without a request id. In edit mode it picks the saved subject, which starts
        /// the picker chain, and resets the display model to hold only the subject name. In view
        /// mode it fills the display model with localized names, score and score rows.
        /// </summary>
        private async Task GetScheduleExamViewbyid()
        {
            try
            {
                if (_Requestid == null)
                {
                    return;
                }

                Task<ScheduleExamViewJsonModel> task = _iScheduleExamWebRequest.GetScheduleExamView(_Requestid);
                (bool response, ScheduleExamViewJsonModel data) = await HandleWebRequest(task, true, ApplicationResource.Loading);
                if (response)
                {

                    ViewData = data.scheduleExamDetail;
                    if (IsEditForm)
                    {

                        // If the subject list has not arrived yet, this yields null and
                        // LoadEMSATSubjectList makes the match once the list is loaded.
                        SelectedEMSATSubject = EMSATSubjectList.FirstOrDefault(x => x.id == ViewData?.subjectId.ToString());

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EMSATScheduleExamUi = new EMSATScheduleExamUiModel();
                            // The Arabic name is used when the saved language is "ar", the English
                            // name for any other value.
                            EMSATScheduleExamUi.Subject = Settings.SavedLanguage == "ar" ? ViewData?.subjectArabicName : ViewData?.subjectEnglishName;
                        });
                        
                    }
                    else if (IsViewForm)
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EMSATScheduleExamUi = new EMSATScheduleExamUiModel();
                            EMSATScheduleExamUi.Subject = Settings.SavedLanguage == "ar" ? ViewData?.subjectArabicName : ViewData?.subjectEnglishName;
                            EMSATScheduleExamUi.TestCenter = Settings.SavedLanguage == "ar" ? ViewData?.centerArabicName : ViewData?.centerEnglishName;
                            EMSATScheduleExamUi.TestDate = Settings.SavedLanguage == "ar" ? ViewData?.dateArabicName : ViewData?.dateEnglishName;
                            EMSATScheduleExamUi.TestShift = Settings.SavedLanguage == "ar" ? ViewData?.shiftArabicName : ViewData?.shiftEnglishName;
                            EMSATScheduleExamUi.Score = ViewData?.score;
                            if (ViewData?.scoreDetails != null)
                            {
                                // Score rows are built only when details are present;
                                // DataAvailable follows the same test.
                                ScoreList = new ObservableCollection<ScoreUIModel>(ScoreUIModel.GetListUiFromJsonModel(ViewData.scoreDetails));
                                DataAvailable = true;
                            }
                            else
                            {
                                DataAvailable = false;
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// The view form skips the subject load because it shows names taken from the stored
        /// booking. The subject load is not awaited, so the resets and the edit fetch below can run
        /// before subjects arrive.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                if (!IsViewForm)
                {
                    if (EMSATSubjectList?.Count == 0)
                    {
                        LoadEMSATSubjectList();
                    }
                }
                if (scheduleForm)
                {
                    IsScheduleExamForm = true;
                    IsEditForm = false;
                    IsViewForm = false;
                    ShowSaveButton = true;
                    // Every appearance of the schedule form replaces each choice with a new
                    // LookupsUiModel, which clears earlier picks and reruns each setter's
                    // visibility checks.
                    SelectedEMSATSubject = new LookupsUiModel();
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
                    // Awaited so that ViewData is set before this handler finishes; the picker
                    // chain then runs from the subject setter.
                    await GetScheduleExamViewbyid();
                    
                }
                else if (IsViewForm)
                {
                    IsViewForm = true;
                    IsScheduleExamForm = false;
                    IsEditForm = false;
                    ShowSaveButton = false;
                    // The view form needs only the stored booking; no lookup lists are loaded.
                    await GetScheduleExamViewbyid();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        #region ------Private Methods-----------

        /// <summary>
        /// Checks the choices in the order subject, date, zone, center, shift and shows an alert
        /// naming the first one whose id is null. Only when all five are set does it call
        /// SubmitMethod.
        /// </summary>
        private async void SubmitServiceMethod(object obj)
        {
            if (SelectedEMSATSubject?.id == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.EMSATSubject, ApplicationResource.OK, null);
                return;
            }
            if (SelectedTestDate?.id == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TestDate, ApplicationResource.OK, null);
                return;
            }
            if (SelectedZone?.id == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Zone, ApplicationResource.OK, null);
                return;
            }
            if (SelectedTestCenter?.id == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TestCenter, ApplicationResource.OK, null);
                return;
            }
            if (SelectedTestShift?.id == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.TestShift, ApplicationResource.OK, null);
                return;
            }
            SubmitMethod();
        }
        /// <summary>
        /// Chooses the request by mode, sends it through HandleWebRequest with a loading message,
        /// and on success navigates according to the same mode.
        /// </summary>
        private async void SubmitMethod()
        {
            var scheduleExamJson = CreateJsonModel();
            if (scheduleExamJson == null)
            {
                return;
            }
             
            Task<ApiResult> task;
            // The edit form sends the update payload with scheduleId; otherwise service id 7547
            // posts a retake and any other id posts a new schedule.
            if (IsEditForm)
            {
                var updateScheduleExamJson = UpdateJsonModel();
                if (updateScheduleExamJson == null)
                {
                    return;
                }

                task = _iScheduleExamWebRequest.UpdateScheduleExam(updateScheduleExamJson);
            }
            else if (_serviceid == 7547)
            {
                task = _iScheduleExamWebRequest.PostRetakeExam(scheduleExamJson);
            }
            else
            {
                task = _iScheduleExamWebRequest.PostScheduleExam(scheduleExamJson);
            }

            (bool response,ApiResult data) = await HandleWebRequest(task,true, ApplicationResource.Loading);
            if (response)
            {
                // After an update the alert is shown and the absolute /DashboardPage URI then
                // replaces the navigation stack; a new or retake submission instead pushes
                // HappinessMeterView modally.
                if (IsEditForm)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.EditSchedule, ApplicationResource.OK, null);
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
                else
                {
                    await Navigation.PushModalAsync(new HappinessMeterView(7516.ToString(), "", false, false, null, 4));
                }
            }

        }
        /// <summary>
        /// Copies the four selected ids; the zone is not sent, it only narrows the center lookup.
        /// </summary>
        private ScheduleExamJsonModel CreateJsonModel()
        {
            return new ScheduleExamJsonModel
            {
                subjectId = SelectedEMSATSubject.id,
                centerId = SelectedTestCenter.id,
                dateId = SelectedTestDate.id,
                shiftId = SelectedTestShift.id
            };
        }
        /// <summary>
        /// Same ids as CreateJsonModel, plus scheduleId taken from the request id.
        /// </summary>
        private UpdateScheduleExamJsonModel UpdateJsonModel()
        {
            return new UpdateScheduleExamJsonModel
            {
                scheduleId = _Requestid,
                subjectId = SelectedEMSATSubject.id,
                centerId = SelectedTestCenter.id,
                dateId = SelectedTestDate.id,
                shiftId = SelectedTestShift.id
            };
        }
        private async void GoToPreviousPage(object step)
        {
            try
            {
                // Only the "FirstStep" parameter can ask for confirmation; any other value pops at
                // once. A null step throws inside the try and ends in the server-error dialog.
                if (step.Equals("FirstStep"))
                {
                    // The view form pops without asking; the schedule and edit forms pop only if
                    // the user answers Yes to the exit message.
                    if (IsViewForm)
                    {
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            await Navigation.PopModalAsync();
                        }
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();

                }

            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        private void CloseServiceMethod()
        {
            try
            {
                // The try only guards the hand-off to the main thread; exceptions raised later
                // inside the async lambda are not caught here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The view form goes to the dashboard at once; the other forms ask first, and
                    // the absolute URI replaces the whole modal stack.
                    if (IsViewForm)
                    {
                        await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                    }
                    else
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));

                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        #endregion
        #endregion
    }
}
