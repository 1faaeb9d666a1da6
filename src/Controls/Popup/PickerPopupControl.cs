using System.Linq;
using System.Windows.Input;
using JaldeZo.Model.UiModels;
using Xamarin.Forms;

namespace JaldeZo.Controls.Popup
{
    /// <summary>A picker of lookup items (shown by their Name) that marks the chosen one IsSelected and runs OnCompleteCommand with the
    /// user's choice; an item the view model selects itself (SelectedItem set before the index follows) is only shown, as the view
    /// models call their changed-handlers themselves after such a choice (loading a draft).</summary>
    public class PickerPopupControl : Picker
    {
        public static readonly BindableProperty OnCompleteCommandProperty = BindableProperty.Create(nameof(OnCompleteCommand), typeof(ICommand), typeof(PickerPopupControl), null);
        /// <summary>
        /// Defaults to true. Only stored here; this class does not read it.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(PickerPopupControl), true);

        /// <summary>
        /// Set when SelectedItem came from outside before SelectedIndex caught up; the next index
        /// change then skips OnCompleteCommand.
        /// </summary>
        bool fromViewModel;

        public PickerPopupControl()
        {
            // Items are shown by their Name property, so the items source must expose Name.
            ItemDisplayBinding = new Binding("Name");
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedItem))
                {
                    // A user pick moves the index first, so the item's index already matches and
                    // this stays false; a view model setting SelectedItem finds a mismatch.
                    fromViewModel = ItemsSource != null && ItemsSource.IndexOf(SelectedItem) != SelectedIndex;
                }
            };
            SelectedIndexChanged += (s, e) =>
            {
                // Every lookup item is refreshed, so only the selected one stays marked; items of
                // other types are skipped.
                foreach (var item in ItemsSource?.OfType<LookupsUiModel>() ?? Enumerable.Empty<LookupsUiModel>())
                {
                    item.IsSelected = item == SelectedItem;
                }
                if (!fromViewModel && SelectedItem != null && OnCompleteCommand?.CanExecute(SelectedItem) == true)
                {
                    OnCompleteCommand.Execute(SelectedItem);
                }
                // Reset after every index change, so one outside selection suppresses the command
                // only once.
                fromViewModel = false;
            };
        }

        public ICommand OnCompleteCommand { get => (ICommand)GetValue(OnCompleteCommandProperty); set => SetValue(OnCompleteCommandProperty, value); }
        public bool IsRequired { get => (bool)GetValue(IsRequiredProperty); set => SetValue(IsRequiredProperty, value); }
    }
}
