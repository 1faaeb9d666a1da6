/*
 * Five string ids for an exam schedule update: schedule, subject, date, center and shift.
 */
namespace JaldeZo.Model.JsonModels
{
	public class UpdateScheduleExamJsonModel
	{
		public string scheduleId { get; set; }
		public string subjectId { get; set; }
		public string dateId { get; set; }
		public string centerId { get; set; }
		public string shiftId { get; set; }
	}
}
