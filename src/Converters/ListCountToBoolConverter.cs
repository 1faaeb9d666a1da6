/*
 * Turns a collection into whether it holds any items, for one-way bindings.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace JaldeZo.Converters
{
    // True when the list has items.
    public class ListCountToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or anything that is not an ICollection such as a lazy IEnumerable, gives
            // false.
            return value is ICollection list && list.Count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
