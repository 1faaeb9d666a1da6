/*
 * Wraps one transfer-hour record with a status string and a DateTime time stamp.
 */
using System;


namespace JaldeZo.Model.JsonModels
{
	public class TransferHourDetailsJsonModel
	{
		public TransferHoursJsonModel TransferHour { get; set; }
		public string status { get; set; }
		public DateTime timeStamp { get; set; }
	}
}
