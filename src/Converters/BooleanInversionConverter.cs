/*
 * Negates a bool both ways, treating null or any non-bool value as false and so returning true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaldeZo.Converters
{
    public class BooleanInversionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}
