/*
 * Holds employment details as strings, including isEmployee, which is text rather than a bool.
 */
namespace JaldeZo.Model.JsonModels
{
    public class HomeTrackStudentEmployee
    {
        public string isEmployee { get; set; }
        public string employer { get; set; }
        public string employerPhone { get; set; }
        public string employerEmail { get; set; }
    }
}
