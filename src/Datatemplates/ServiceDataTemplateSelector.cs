/*
 * Chooses a list-item template. An item whose Id is the marker "Dummy" gets AddServiceTemplate,
 * and every other item gets ServiceTemplate; items are cast to NewServiceUIModel, so other item
 * types throw.
 */
using JaldeZo.Model.UiModels;
using Xamarin.Forms;

namespace JaldeZo.Datatemplates
{
    public class ServiceDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ServiceTemplate { get; set; }
        public DataTemplate AddServiceTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (((NewServiceUIModel)item).Id == "Dummy")
            {
                return AddServiceTemplate;
            }
            return ServiceTemplate;
        }
    }
}
