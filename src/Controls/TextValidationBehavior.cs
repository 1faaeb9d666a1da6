/*
 * Base for behaviors that turn an Entry's text red when the subclass's IsValid rejects it. The
 * check runs on every text change.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>Shows an Entry's text in red while it is not valid.</summary>
    public abstract class TextValidationBehavior : Behavior<Entry>
    {
        protected abstract bool IsValid(string text);

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// Null or empty text counts as valid, so a blank field keeps the default colour and
        /// IsValid is never called with it.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ((Entry)sender).TextColor = string.IsNullOrEmpty(e.NewTextValue) || IsValid(e.NewTextValue) ? Color.Default : Color.Red;
        }
    }
}
