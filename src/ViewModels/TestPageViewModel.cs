/*
 * Backs a test page with a slide-out menu toggle, an attachment list that can be pruned by file
 * name, and a 30-second countdown shown in StopWatchSeconds. The constructor wires the commands,
 * subscribes the countdown handler to the timer and records the app's size. StartCommand stamps
 * the UTC start time and starts the timer. Each Elapsed tick then recomputes the remaining seconds
 * from that stamp on the main thread and stops the timer once the count reaches zero.
 */
namespace JaldeZo.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Input;
    using JaldeZo.Model.JsonModels;
    using JaldeZo.Model.UiModels;
    using Newtonsoft.Json.Linq;
    using Prism.Navigation;
    using RestSharp;
    using SkiaSharp.Views.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System.Collections.ObjectModel;
    using JaldeZo.Helpers;
    using System.Timers;
    using JaldeZo.Model;

    class TestPageViewModel : newBaseViewModel
    {
        public ICommand DeleteCommand { set; get; }

        public ICommand StartCommand { set; get; }

        public ICommand TappedCommand { set; get; }

        public ICommand SlideOpenCommand { set; get; }

        public double DefaultHeight { set; get; }

        public double DefaultWidth { set; get; }

        bool _isSlide;
        public bool IsSlide
        {
            get { return _isSlide; }
            set { _isSlide = value; NotifyPropertyChanged(nameof(IsSlide)); }
        }

        SpecialNeedRegisterationUiModel _specialNeedRegisterationUi = new SpecialNeedRegisterationUiModel();
        public SpecialNeedRegisterationUiModel SpecialNeedRegisterationUi
        {
            get { return _specialNeedRegisterationUi; }
            set
            {
                _specialNeedRegisterationUi = value;
                NotifyPropertyChanged("SpecialNeedRegisterationUi");
            }
        }

        private ObservableCollection<AttachmentJsonModel> _attachments;
        public ObservableCollection<AttachmentJsonModel> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; NotifyPropertyChanged("Attachments"); }
        }

        private ObservableCollection<PhonePrefixModel> _PhonePrefix;
        public ObservableCollection<PhonePrefixModel> PhonePrefix
        {
            get { return _PhonePrefix; }
            set { _PhonePrefix = value; NotifyPropertyChanged("PhonePrefix"); }
        }

        string _fullbase64;
        public string Fullbase64
        {
            get { return _fullbase64; }
            set { _fullbase64 = value; NotifyPropertyChanged(nameof(Fullbase64)); }
        }

        string _ImageFileName;
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set { _ImageFileName = value; NotifyPropertyChanged(nameof(ImageFileName)); }
        }

        string _requestid;
        public string Requestid
        {
            get { return _requestid; }
            set { _requestid = value; NotifyPropertyChanged(nameof(Requestid)); }
        }

        Stopwatch stopWatch = new Stopwatch();
        Timer timer = new Timer();
        /// <summary>
        /// Countdown length; the remaining time is this value minus the seconds elapsed since
        /// _startTime.
        /// </summary>
        double _shotClock = 30;//30 seconds

        /// <summary>
        /// Set by StartTimer. Each tick measures elapsed time from this stamp rather than counting
        /// ticks, so late or missed ticks do not make the display drift.
        /// </summary>
        DateTime _startTime;

        string _stopWatchHours;
        public string StopWatchHours
        {
            get { return _stopWatchHours; }
            set
            {
                _stopWatchHours = value; NotifyPropertyChanged("StopWatchHours");
            }
        }

        string _stopWatchMinutes;
        public string StopWatchMinutes
        {
            get { return _stopWatchMinutes; }
            set
            {
                _stopWatchMinutes = value; NotifyPropertyChanged("StopWatchMinutes");
            }
        }

        string _stopWatchSeconds;
        public string StopWatchSeconds
        {
            get { return _stopWatchSeconds; }
            set
            {
                _stopWatchSeconds = value; NotifyPropertyChanged("StopWatchSeconds");
            }
        }

        public TestPageViewModel()
        {
            TappedCommand = new Command(CloseMenu);
            SlideOpenCommand = new Command(SlideOpen);
            SetupCommands();
            // Subscribed once here. The timer keeps the System.Timers.Timer default interval of
            // 100 ms, so the display is recomputed several times per second.
            timer.Elapsed += OnTimedEvent;

            // Read once at construction, so later changes to the app's size are not reflected
            // here.
            DefaultHeight = App.Height;
            DefaultWidth = App.Width;
            IsSlide = false;
        }


        void CloseMenu()
        {
            IsSlide = false;
        }

        void SlideOpen()
        {
            // Each tap flips IsSlide, while TappedCommand only ever closes the menu.
            if (IsSlide)
            {
                IsSlide = false;
            }
            else
            {
                IsSlide = true;
            }
        }

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so the bound property is updated on the UI
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var timerdiff = DateTime.UtcNow - _startTime;
                var mesage = _shotClock - timerdiff.TotalSeconds;
                // Remainders above 1 are floored for display; for example, 12.4 s after start the
                // remainder is 17.6, shown as "17".
                if (mesage > 1)
                {
                    // Update UI (timer Display)
                    StopWatchSeconds = Math.Floor(mesage).ToString();
                }
                else if (!(mesage <= 1 && mesage > 0))
                {
                    // Timer has passed display 0 - well it should but
                    // rounding error or imprecise timer events can make us miss the
                    // 0 seconds we want to show, so just put it here.
                    StopWatchSeconds = "0";
                    // Reached only when the remainder is zero or negative. A remainder between 0
                    // and 1 changes nothing and leaves the last shown value, usually "1", until a
                    // later tick.
                    timer.Stop();
                }
            }
            );
        }

        private void SetupCommands()
        {
            DeleteCommand = new Command<object>(DeleteFromList);
            // StartCommand ignores its parameter.
            StartCommand = new Command<object>(StartTimer);
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
        }

        void DeleteFromList(object obj)
        {
            if (obj != null)
            {
                // Only a string parameter is used; it is matched against each attachment's
                // fileName, and the first match is removed.
                var id = obj as string;
                if (id != null)
                {
                    var attachmentJsonModel = Attachments.FirstOrDefault(x => x.fileName == id);
                    // When nothing matches, FirstOrDefault gives null and Remove finds nothing to
                    // remove, so the list is unchanged.
                    Attachments.Remove(attachmentJsonModel);
                }
            }
        }

        void StartTimer(object obj)
        {
            // Starting again resets the countdown to the full 30 seconds, because later ticks
            // measure from this new stamp.
            _startTime = System.DateTime.UtcNow;
            timer.Start();
        }

    }
}
