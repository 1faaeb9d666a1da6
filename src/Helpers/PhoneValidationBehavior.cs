using JaldeZo.Controls;

namespace JaldeZo.Helpers
{
    /// <summary>Shows an Entry's text in red while it is not a phone number (ten digits from 0).</summary>
    public class PhoneValidationBehavior : TextValidationBehavior
    {
        protected override bool IsValid(string text)
        {
            return ValidationUtils.isValidationMobile(text);
        }
    }
}
