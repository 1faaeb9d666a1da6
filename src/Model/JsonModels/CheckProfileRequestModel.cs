/*
 * Identity and contact values for a profile check: username, full name, email, mobile and emirates
 * ID, all strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCCheckProfileRequestModel
    {
        public string username { get; set; }
        public string fullName { get; set; }
        public string emailAddress { get; set; }
        public string mobileNumber { get; set; }
        public string emiratesID { get; set; }
    }
}
