/*
 * Small profile shape: three name fields as text, and emirate, gender, residential type and
 * nationality as integer codes.
 */
namespace JaldeZo.API.Model
{
    public class UserProfileModel
    {
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public int emirate { get; set; }
        public int gender { get; set; }
        public int residentialType { get; set; }
        public int nationality { get; set; }
    }
}
