/*
 * Reply carrying the ticket as fileContent text, with a time stamp and a status string.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class PrintExamTicketJsonModel
    {
        public string fileContent { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }
}
