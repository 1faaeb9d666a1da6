/*
 * Removes every non-digit character from an attached Entry as the user types, by handling
 * TextChanged from attach until detach.
 */
using System.Linq;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>Keeps only the digits of an Entry's text.</summary>
    public class NumericValidationBehavior : Behavior<Entry>
    {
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

        static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Writing the filtered text back raises TextChanged again, and that second pass finds
            // only digits and changes nothing. Null or empty text is left as it is.
            if (!string.IsNullOrEmpty(e.NewTextValue) && !e.NewTextValue.All(char.IsDigit))
            {
                ((Entry)sender).Text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
            }
        }
    }
}
