/*
 * The health section as three strings: disability, category and description.
 */
namespace JaldeZo.Model.JsonModels
{
    public class StudentHealthinfoJsonModel
    {
        public string disability { get; set; }
        public string disabilityCategory { get; set; }
        public string disabilityDescription { get; set; }
    }
}
