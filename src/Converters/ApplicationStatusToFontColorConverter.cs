/*
 * Maps a ServiceStatusEnum to a status text colour: separate colours for draft, submitted,
 * rejected or cancelled, and approved, plus one shared colour for the in-between states. Any other
 * value gets black.
 */
using JaldeZo.Enums;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaldeZo.Converters
{
    public class ApplicationStatusToFontColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null status returns null, so the binding gets no colour. A non-null value must
            // unbox to the enum.
            if (value == null)
                return value;

            switch ((ServiceStatusEnum)value)
            {
                case ServiceStatusEnum.Draft: return Color.FromHex("#1b1e21");
                case ServiceStatusEnum.Submitted: return Color.FromHex("#004085");
                case ServiceStatusEnum.Rejected:
                case ServiceStatusEnum.Canceled: return Color.FromHex("#721c24");
                case ServiceStatusEnum.Approved: return Color.FromHex("#155724");
                case ServiceStatusEnum.InProgress:
                case ServiceStatusEnum.Returned:
                case ServiceStatusEnum.PendingPayment:
                case ServiceStatusEnum.Paid:
                case ServiceStatusEnum.InitialVerification: return Color.FromHex("#856404");
                default: return Color.Black;
            }
        }

        /// <summary>
        /// ConvertBack always returns black; colours are never turned back into a status.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Color.Black;
        }
    }
}
