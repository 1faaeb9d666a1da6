/*
 * Selection for scheduling an exam: the subject, date, center and shift ids, all as strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class ScheduleExamJsonModel
    {
        public string subjectId { get; set; }
        public string dateId { get; set; }
        public string centerId { get; set; }
        public string shiftId { get; set; }
    }
}
