/*
 * Holds one Emsat exam schedule record as flat display data: schedule, subject, test date, test
 * center and shift, each as an id beside its display name, plus cancellation, retake, status and
 * creation fields.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using Xamarin.Forms;

namespace JaldeZo.Model.UiModels
{
    public class EmsatExamDetailsUIModel : BaseModel
    {
        public int ScheduleId { get; set; }

        public int SubjectId { get; set; }

        public string SubjectName { get; set; }

        public int TestDateId { get; set; }

        public string TestDateName { get; set; }

        public int TestCenterId { get; set; }

        public string TestCenterName { get; set; }

        public int ShiftId { get; set; }

        public string ShiftName { get; set; }

        public bool IsCanceled { get; set; }

        /// <summary>
        /// Nullable, so a record can carry no zone.
        /// </summary>
        public int? ZoneId { get; set; }

        public int StatusId { get; set; }

        public string StatusArabic { get; set; }

        public string CreationDate { get; set; }

        public bool IsRetake { get; set; }
    }
}
