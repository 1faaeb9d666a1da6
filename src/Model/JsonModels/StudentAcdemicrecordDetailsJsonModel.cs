/*
 * Wraps one academic record under twimcSequence with a timeStamp and a status string.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentAcdemicrecordDetailsJsonModel
    {
        public StudentAcademicRecordJsonModel twimcSequence { set; get; }
        public DateTime timeStamp { set; get; }
        public string status { set; get; }
    }
}
