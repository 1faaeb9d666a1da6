/*
 * Holds one rating value for one service, linked by ServiceId and identified by its own Id.
 */
namespace JaldeZo.API.Model.API_models
{
    public class ServiceCardRating
    {
        public int Id { get; set; }
        public int ServiceId { get; set; }
        public double Rating { get; set; }
    }
}
