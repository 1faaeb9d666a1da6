/*
 * Pairs a file name with its content, both as strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCAttachment
    {
        public string fileName { get; set; }

        public string fileContent { get; set; }
    }
}
