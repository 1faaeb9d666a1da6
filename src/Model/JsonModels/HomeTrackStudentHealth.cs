/*
 * Holds disability status, category and free-text description, all as plain strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class HomeTrackStudentHealth
    {
        public string disability { get; set; }
        public string disabilityCategory { get; set; }
        public string disabilityDescription { get; set; }
    }
}
