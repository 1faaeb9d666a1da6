/*
 * Negates a bool in both binding directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaldeZo.Converters
{
    public class BoolInvertionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-bool value counts as false, so it converts to true.
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
