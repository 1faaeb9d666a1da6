/*
 * One document's user name, type and file, all held as strings.
 */
namespace JaldeZo.Model.JsonModels
{
	public class StudentDocumentJsonModel
	{

		public string userDocumentName { set; get; }
		public string documentType { set; get; }
		public string File { set; get; }
	}
}
