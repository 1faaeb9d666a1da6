using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace JaldeZo.Converters
{
    // The 1-based position of an item (a language test, a referee) in the items of the bindable layout given as parameter.
    public class ItemToIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be the layout itself, with an IList as ItemsSource. Otherwise, or
            // when the item is absent, the result is empty. IndexOf uses Equals, so among equal
            // items the first position is shown; the third item shows "3".
            var items = parameter is BindableObject layout ? BindableLayout.GetItemsSource(layout) as IList : null;
            int index = items?.IndexOf(value) ?? -1;
            return index < 0 ? string.Empty : (index + 1).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
