/*
 * Holds one office's contact details with a map position, the fields of a contact-us email, and an
 * empty locations type.
 */
using JaldeZo.Model.Dtos;

namespace JaldeZo.Model
{
    public class ContactUsModel
    {
        public int CityId { get; set; }
        public string CityName { get; set; }
        public string Address { get; set; }
        public string Direction { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string WorkHours { get; set; }
        public string MapView { get; set; }
        /// <summary>
        /// Null until assigned; nothing here creates a Coordinates.
        /// </summary>
        public Coordinates Coordinate { get; set; }
    }

    public class ContactUsEmailModel
    {
        public string firstName { get; set; }
        public string familyName { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string subject { get; set; }
        public string message { get; set; }
        public string language { get; set; }
        /// <summary>
        /// An int, so it is 0 when left unset.
        /// </summary>
        public int ministerTypeId { get; set; }
    }

    public class LocationsModel
    {
    }
}
