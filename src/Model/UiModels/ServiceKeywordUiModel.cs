/*
 * Plain name and ID pair with no mapping logic or change notification.
 */
namespace JaldeZo.Model.UiModels
{
    public class ServiceKeywordUiModel
    {
        public string Name { get; set; }
        public string ID { get; set; }
    }
}
