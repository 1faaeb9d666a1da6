/*
 * Plain data holders for a password reset request and for the status, message and token that an
 * email-related call returns.
 */
namespace JaldeZo.Model
{
    public class ResetPassword
    {
        public string Email { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
        public string Token { get; set; }
    }

    public class EmailResponse
    {
        public int status { get; set; }
        public string message { get; set; }
        public string Token { get; set; }
    }
}
