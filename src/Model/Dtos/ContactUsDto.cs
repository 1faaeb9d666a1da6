/*
 * Carries contact details with separate English and Arabic copies of each text field, plus a
 * latitude and longitude pair type.
 */
namespace JaldeZo.Model.Dtos
{
    public class ContactUsDto
    {
        public int CityId { get; set; }
        public string CityNameEn { get; set; }
        public string CityNameAr { get; set; }
        public string AddressEn { get; set; }
        public string AddressAr { get; set; }
        public string DirectionEn { get; set; }
        public string DirectionAr { get; set; }
        public string EmailEn { get; set; }
        public string EmailAr { get; set; }
        public string PhoneEn { get; set; }
        public string PhoneAr { get; set; }
        public string WorkHoursEn { get; set; }
        public string WorkHoursAr { get; set; }
        public string MapViewEn { get; set; }
        public string MapViewAr { get; set; }
        /// <summary>
        /// The only field without an Arabic twin, and it is a string rather than a Coordinates.
        /// </summary>
        public string CoordinateEn { get; set; }
    }

    public class Coordinates
    {
        /// <summary>
        /// Leaves Lat and Lng at 0, and lets a serializer create the object before filling it.
        /// </summary>
        public Coordinates()
        {
        }

        public Coordinates(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }
    }
}
