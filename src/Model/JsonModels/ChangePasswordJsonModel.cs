/*
 * Carries an email, the current password and the new password entered twice for confirmation.
 */
namespace JaldeZo.Model.JsonModels
{
    public class ChangePasswordJsonModel
    {
        public string email { get; set; }
        public string currentPassword { get; set; }
        public string newPassword { get; set; }
        public string confirmNewPassword { get; set; }
    }
}
