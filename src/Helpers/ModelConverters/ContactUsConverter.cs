/*
 * Turns contact DTOs into display models. For each field it picks the Arabic or the English text
 * by the saved language, then strips a label prefix so only the value remains. Coordinates always
 * come from the English coordinate text through ParseCoordinates, which returns null instead of
 * throwing when parsing fails.
 */
using JaldeZo.Model;
using JaldeZo.Model.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeZo.Helpers.ModelConverters
{
    public static class ContactUsConverter
    {
        public static List<ContactUsModel> ToModel(this List<ContactUsDto> dtos)
        {
            var uiCulture = Settings.SavedLanguage;

            if (dtos is null)
                return new List<ContactUsModel>();

            // Only "ar" selects Arabic fields; any other saved language, null included, uses
            // English. Direction and WorkHours strip the English "Working Hours: " prefix from
            // both languages, and "/n" is removed as a literal slash and letter.
            return dtos.Select(dto => new ContactUsModel {
                Address = uiCulture == "ar" ? dto.AddressAr.Replace("معلومات الاتصال: ",string.Empty) : dto.AddressEn.Replace("Contact Info: Address: ", string.Empty),
                CityId = dto.CityId,
                CityName = uiCulture == "ar" ? dto.CityNameAr : dto.CityNameEn,
                Coordinate = ParseCoordinates(dto.CoordinateEn),
                Direction = uiCulture == "ar" ? dto.DirectionAr.Replace("Working Hours: ", string.Empty) : dto.DirectionEn.Replace("Working Hours: ", string.Empty),
                Email = uiCulture == "ar" ? dto.EmailAr.Replace("البريد الالكتروني: ", string.Empty) : dto.EmailEn.Replace("Email: ",string.Empty),
                MapView = uiCulture == "ar" ? dto.MapViewAr : dto.MapViewEn,
                Phone = uiCulture == "ar" ? dto.PhoneAr.Replace("الهاتف: ", string.Empty) : dto.PhoneEn.Replace("Phone: ",string.Empty),
                WorkHours = uiCulture == "ar" ? dto.WorkHoursAr.Replace("Working Hours: ",string.Empty).Replace("/n", string.Empty) : dto.WorkHoursEn.Replace("Working Hours: ",string.Empty).Replace("/n",string.Empty) })
                .ToList();
        }

        private static Coordinates ParseCoordinates(string cords)
        {
            try
            {
                // Lowercasing and removing spaces lets the markers match whatever the case or
                // spacing, e.g. "Latitude: 25.1 Longitude: 55.2" becomes
                // "latitude:25.1longitude:55.2". That splits into "", "25.1" and "55.2", so index
                // 1 is latitude and index 2 is longitude.
                cords = cords.ToLower().Replace(" ", string.Empty);
                var splittedString = cords.Split(new string[] { "latitude:","longitude:" }, StringSplitOptions.None);
                return new Coordinates(double.Parse(splittedString[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(splittedString[2], System.Globalization.CultureInfo.InvariantCulture));
            }
            catch (Exception exception)
            {
                // Null text, fewer than three parts or a number that won't parse land here; the
                // error is reported and the model gets a null Coordinate.
                CommonUtils.ReportException(exception);
                return null;
            }
        }

    }
}
