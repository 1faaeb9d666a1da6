/*
 * A title and value pair for one displayed profile field.
 */
namespace JaldeZo.Model.UiModels
{
    public class ProfileFieldModel
    {
        public string StrTitle { get; set; }
        public string StrValue { get; set; }
    }
}
