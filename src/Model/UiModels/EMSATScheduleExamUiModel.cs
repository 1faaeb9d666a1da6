/*
 * Bindable display record for a scheduled exam: the text values raise OnPropertyChanged on every
 * set, changed or not, while the two ids are plain numbers.
 */
namespace JaldeZo.Model.UiModels
{
    // A scheduled EMSAT exam as the schedule/edit pages show it.
    public class EMSATScheduleExamUiModel : BaseModel
    {
        string _subject, _testCenter, _testDate, _testShift, _score;
        public string Subject { get => _subject; set { _subject = value; OnPropertyChanged(nameof(Subject)); } }
        public string TestCenter { get => _testCenter; set { _testCenter = value; OnPropertyChanged(nameof(TestCenter)); } }
        public string TestDate { get => _testDate; set { _testDate = value; OnPropertyChanged(nameof(TestDate)); } }
        public string TestShift { get => _testShift; set { _testShift = value; OnPropertyChanged(nameof(TestShift)); } }
        public string Score { get => _score; set { _score = value; OnPropertyChanged(nameof(Score)); } }
        /// <summary>
        /// TestCenterId and TestShiftId raise no change notice, so a view bound to them won't
        /// refresh when they change; both start at 0.
        /// </summary>
        public int TestCenterId { get; set; }
        public int TestShiftId { get; set; }
    }
}
