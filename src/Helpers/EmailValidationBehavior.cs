/*
 * Recolors an Entry's text as the user types. Each change is checked with
 * ValidationUtils.isValidEmail, and the text color is set from the themeInvertTextColor or
 * redColor application resource.
 */
namespace JaldeZo.Helpers
{
	using Xamarin.Forms;

	public class EmailValidationBehavior : Behavior<Entry>
	{
		bool isValid { get; set; }
		protected override void OnAttachedTo(Entry bindable)
		{
			base.OnAttachedTo(bindable);
			bindable.TextChanged += OnEntryTextChanged;
		}

		protected override void OnDetachingFrom(Entry bindable)
		{
			base.OnDetachingFrom(bindable);
			// Unhooking here stops the entry from calling into a behavior that has been detached.
			bindable.TextChanged -= OnEntryTextChanged;
		}

		void OnEntryTextChanged(object sender, TextChangedEventArgs e)
		{
			Entry entry = sender as Entry;
			string text = e.NewTextValue;

			 isValid = ValidationUtils.isValidEmail(text);
			entry.TextColor = isValid ? Color.FromHex(Prism.PrismApplicationBase.Current.Resources["themeInvertTextColor"].ToString()) : Color.FromHex(Prism.PrismApplicationBase.Current.Resources["redColor"].ToString());
		}
	}

}
