using System.Linq;
using System.Windows.Input;
using JaldeZo.Model.UiModels;
using Xamarin.Forms;

namespace JaldeZo.Controls.Popup
{
    /// <summary>A picker of lookup items (shown by their Name) that marks the chosen one IsSelected and runs OnCompleteCommand with the user's choice.</summary>
    public class PickerPopupControl : Picker
    {
        public static readonly BindableProperty OnCompleteCommandProperty = BindableProperty.Create(nameof(OnCompleteCommand), typeof(ICommand), typeof(PickerPopupControl), null);
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(PickerPopupControl), true);
        private object _itemBeforeIndex;

        public PickerPopupControl()
        {
            ItemDisplayBinding = new Binding("Name");
            SelectedIndexChanged += (s, e) =>
            {
                foreach (var item in ItemsSource?.OfType<LookupsUiModel>() ?? Enumerable.Empty<LookupsUiModel>())
                {
                    item.IsSelected = item == SelectedItem;
                }
                // The user's choice moves the index first and the item follows; a choice the view model sets moves the item first.
                if (SelectedItem != null && SelectedItem != _itemBeforeIndex && OnCompleteCommand?.CanExecute(SelectedItem) == true)
                {
                    OnCompleteCommand.Execute(SelectedItem);
                }
            };
        }

        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
            if (propertyName == nameof(SelectedIndex))
            {
                _itemBeforeIndex = SelectedItem;
            }
        }

        public ICommand OnCompleteCommand { get => (ICommand)GetValue(OnCompleteCommandProperty); set => SetValue(OnCompleteCommandProperty, value); }
        public bool IsRequired { get => (bool)GetValue(IsRequiredProperty); set => SetValue(IsRequiredProperty, value); }
    }
}
