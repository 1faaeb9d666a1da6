/*
 * Builds the selectable service-level menu items, and a keyed observable collection for grouped
 * lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeZo.Model;
using JaldeZo.Resources;

namespace JaldeZo.Model.UiModels
{
    public class ServicessLevelUIModel : BaseModel
    {
        public int id { get; set; }

        public string Name { get; set; }

        string imageURL;
        public string ImageURL
        {
            get => imageURL;
            set => SetProperty(ref imageURL, value);
        }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        // The level menu: "any" (id 1) first, then the service groups in the order they come (ids 2, 3, ...).
        public static List<ServicessLevelUIModel> GetListUiFromJsonModel(IEnumerable<string> levels)
        {
            // The fixed "any" entry with id 1 always comes first, even when levels is empty.
            var list = new List<ServicessLevelUIModel> { new ServicessLevelUIModel { id = 1, Name = ApplicationResource.any, ImageURL = "All_Inactive" } };
            // Empties are filtered before Select numbers them, so ["A", "", "B"] gives A with id 2
            // and image "Level2_Inactive" and B with id 3 and "Level3_Inactive"; a null levels
            // argument throws.
            list.AddRange(levels.Where(x => !string.IsNullOrEmpty(x)).Select((x, i) => new ServicessLevelUIModel { id = i + 2, Name = x, ImageURL = "Level" + (i + 2) + "_Inactive" }));
            return list;
        }

        /// <summary>
        /// Returns Name, so a picker or list that shows the item as text shows its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class Grouping<TKey, TItem> : ObservableCollection<TItem>
    {
        public TKey Key { get; private set; }

        public Grouping(TKey key, IEnumerable<TItem> items) : base(items)
        {
            Key = key;
        }
    }
}
