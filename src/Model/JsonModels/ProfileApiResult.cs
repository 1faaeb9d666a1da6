/*
 * Reply of the profile call. profileApiResult wraps a profileModel with the reply's timestamp and
 * status. profileModel carries the name parts, contact numbers and email, with gender, nationality
 * and emirate held as integer ids.
 */
using System;

namespace JaldeZo.Model.JsonModels
{
    public class profileApiResult
    {
        public profileModel profile { get; set; }
        public DateTime timeStamp { get; set; }
        public string status { get; set; }
    }

    public class profileModel
    {
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public int gender { get; set; }
        public int nationality { get; set; }
        public int emirate { get; set; }
        public string emiratesId { get; set; }
        public string MobileAreaCode { get; set; }
        public string mobileNumber { get; set; }
        public string phoneNumber { get; set; }
        public string Email { get; set; }
    }
}
