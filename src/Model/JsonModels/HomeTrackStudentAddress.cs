/*
 * Carries a student's residence and mobile contact details as flat strings. Each phone is split
 * into a code and a number, and the emirate is plain text rather than a nested object.
 */
namespace JaldeZo.Model.JsonModels
{
    public class HomeTrackStudentAddress
    {
        public string residenceEmirate { get; set; }
        public string residenceArea { get; set; }
        public string residencePhoneCode { get; set; }
        public string residencePhone { get; set; }
        public string mobileCode { get; set; }
        public string mobileNo { get; set; }
    }
}
