using JaldeZo.Helpers;

namespace JaldeZo.Controls
{
    /// <summary>Shows an Entry's text in red while it is not a strong password.</summary>
    public class PasswordValidationBehavior : TextValidationBehavior
    {
        /// <summary>
        /// The password rule lives in CommonUtils.IsValidPassword; change it there.
        /// </summary>
        protected override bool IsValid(string text)
        {
            return CommonUtils.IsValidPassword(text);
        }
    }
}
