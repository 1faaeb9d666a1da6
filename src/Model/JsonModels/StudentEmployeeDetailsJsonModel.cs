/*
 * Wraps a DetailsJsonModel under details with a timeStamp and a status string.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class StudentEmployeeDetailsJsonModel
    {

        public DetailsJsonModel details { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
