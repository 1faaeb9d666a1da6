/*
 * Picks a background colour for a service status in a XAML binding. The bound value must be a
 * boxed ServiceStatusEnum, or the cast throws; null is returned unchanged, so the target keeps its
 * default.
 */
using JaldeZo.Enums;
using System;
using System.Globalization;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace JaldeZo.Converters
{
    public class ApplicationStatusToBGColorConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;

            var color = (ServiceStatusEnum)value;
           
            // Several statuses share a colour: InProgress, Returned, PendingPayment, Paid and
            // InitialVerification return one hex value, and Rejected and Canceled return another.
            switch (color)
            {
                case ServiceStatusEnum.Draft:return Color.FromHex("#d6d8d9");
                case ServiceStatusEnum.Submitted:return  Color.FromHex("#cce5ff");
                case ServiceStatusEnum.InProgress:return  Color.FromHex("#fff3cd");
                case ServiceStatusEnum.Rejected:return Color.FromHex("#f8d7da");
                case ServiceStatusEnum.Returned:return Color.FromHex("#fff3cd");
                case ServiceStatusEnum.PendingPayment:return Color.FromHex("#fff3cd");
                case ServiceStatusEnum.Canceled:return  Color.FromHex("#f8d7da");
                case ServiceStatusEnum.Approved:return Color.FromHex("#d4edda");
                case ServiceStatusEnum.Paid:return Color.FromHex("#fff3cd");
                case ServiceStatusEnum.InitialVerification:return Color.FromHex("#fff3cd");

                // Any status without a case here, including later enum members, gets DarkGray.
                default:
                    return Color.DarkGray;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Color.Black;
        }
    }
}
