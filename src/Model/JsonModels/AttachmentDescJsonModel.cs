/*
 * One described file, held as a description, a name and the content, all strings.
 */
namespace JaldeZo.Model.JsonModels
{
    public class AttachmentDescJsonModel
    {        
        public string fileDescription { get; set; }
        public string fileName { get; set; }
        public string fileContent { get; set; }
    }
}
