/*
 * Name and numeric id pair for one grade level choice.
 */
namespace JaldeZo.Model.UiModels
{
    public class GradeLevel
    {
        public string name { get; set; }
        public int id { get; set; }
    }
}
