/*
 * Bindable selectable item with a fixed integer id; Name and IsSelected go through SetProperty so
 * a bound list can show selection changes.
 */
namespace JaldeZo.Model.UiModels
{
    public class SelectionUIModel : BaseModel
    {
        public int Id { get; set; }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                SetProperty(ref name, value);
            }
        }

        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                SetProperty(ref isSelected, value);

            }
        }
    }
}
