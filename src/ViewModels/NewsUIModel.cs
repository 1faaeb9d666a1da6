/*
 * A news item for display: id, title, details, a date split into day, month and year strings, and
 * image and relative URLs.
 */
namespace JaldeZo.ViewModels
{
    public class NewsUIModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public string day { get; set; }
        public string month { get; set; }
        public string year { get; set; }
        public string imageUrl { get; set; }
        public string serverRelativeUrl { get; set; }
    }
}
