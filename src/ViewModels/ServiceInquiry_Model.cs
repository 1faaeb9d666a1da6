/*
 * A service entry for display: id, name, description and image address.
 */
namespace JaldeZo.ViewModels
{
    public class ServiceInquiry_Model
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
    }
}
