/*
 * Reply describing one scheduled exam. ScheduleExamDetail gives the subject, date, center, shift
 * and status each as an id with English and Arabic names. It also carries the score, zone and a
 * list of ScoreDetail entries.
 */
using System;
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class ScheduleExamViewJsonModel
    {
        public ScheduleExamDetail scheduleExamDetail { get; set; }
        public DateTime timeStamp { get; set; }
        public String status { get; set; }
    }

    public class ScheduleExamDetail
    {
        public String ScheduleId { get; set; }
        public String subjectId { get; set; }
        public String subjectEnglishName { get; set; }
        public String subjectArabicName { get; set; }
        public String dateId { get; set; }
        public String dateEnglishName { get; set; }
        public String dateArabicName { get; set; }
        public String centerId { get; set; }
        public String centerEnglishName { get; set; }
        public String centerArabicName { get; set; }
        public String shiftId { get; set; }
        public String shiftEnglishName { get; set; }
        public String shiftArabicName { get; set; }
        public String statusId { get; set; }
        public String statusEnglishName { get; set; }
        public String statusArabicName { get; set; }
        /// <summary>
        /// score is held as text, so any arithmetic on it needs a conversion first.
        /// </summary>
        public String score { get; set; }
        /// <summary>
        /// ScheduleId and scheduleId differ only in case; C# keeps them as two separate properties,
        /// each with its own value.
        /// </summary>
        public String scheduleId { get; set; }
        public String zoneId { get; set; }
        public List<ScoreDetail> scoreDetails { get; set; }

    }
}
