// Stand-in for Plugin.InputKit: CheckBox, RadioButton(+GroupView) and SelectionView as Xamarin.Forms views that draw their box
// as text ("[x]"/"[ ]", "(o)"/"( )") and take taps through a TapGestureRecognizer, with the global settings App assigns.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Input;
using Plugin.InputKit.Shared.Models;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Models
{
    public class GlobalSetting
    {
        public Color Color { get; set; } = Color.Accent;
        public Color BorderColor { get; set; } = Color.Black;
        public Color TextColor { get; set; } = Color.Black;
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        /// <summary>
        /// Size is never read in this stub, while InputKit sizes the check box and the radio button
        /// with it.
        /// </summary>
        public double Size { get; set; } = 25;
    }
}

namespace Plugin.InputKit.Shared.Controls
{
    public enum SelectionType
    {
        Button,
        RadioButton,
        CheckBox,
        SingleCheckBox,
        MultipleButton
    }

    // The box and the text of a check box or radio button; tapping it calls OnTapped.
    public abstract class CheckView : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckView)b).OnCheckedChanged());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckView), null,
            propertyChanged: (b, o, n) => ((CheckView)b).TextLabel.Text = (string)n);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CheckView), Color.Black,
            propertyChanged: (b, o, n) => ((CheckView)b).TextLabel.TextColor = (Color)n);
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(CheckView), 14.0,
            propertyChanged: (b, o, n) => ((CheckView)b).TextLabel.FontSize = (double)n);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CheckView), null,
            propertyChanged: (b, o, n) => ((CheckView)b).TextLabel.FontFamily = (string)n);
        /// <summary>
        /// Color and BorderColor are stored but never used to draw the box here, while InputKit
        /// paints the box with them.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckView), Color.Accent);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CheckView), Color.Black);

        protected readonly Label BoxLabel = new Label();
        protected readonly Label TextLabel = new Label();

        protected CheckView(GlobalSetting setting)
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(BoxLabel);
            Children.Add(TextLabel);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnTapped();
            GestureRecognizers.Add(tap);
            if (setting != null)
            {
                Color = setting.Color;
                BorderColor = setting.BorderColor;
                TextColor = setting.TextColor;
                TextFontSize = setting.FontSize;
                FontFamily = setting.FontFamily;
            }
            DrawBox();
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double TextFontSize
        {
            get => (double)GetValue(TextFontSizeProperty);
            set => SetValue(TextFontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        protected abstract void OnTapped();

        protected abstract void DrawBox();

        void OnCheckedChanged() => DrawBox();
    }

    public class CheckBox : CheckView
    {
        public CheckBox() : base(null) { }

        public event EventHandler CheckChanged;

        // Only the user's tap reports CheckChanged; setting IsChecked (a binding, the page) does not.
        protected override void OnTapped()
        {
            IsChecked = !IsChecked;
            CheckChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void DrawBox() => BoxLabel.Text = IsChecked ? "[x]" : "[ ]";
    }

    public class RadioButton : CheckView
    {
        public static GlobalSetting GlobalSetting { get; } = new GlobalSetting();

        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(RadioButton), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RadioButton), null);

        public RadioButton() : base(GlobalSetting) { }

        public event EventHandler Clicked;

        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        // A tap checks this button, unchecks the others of its group, then reports the click.
        protected override void OnTapped()
        {
            IsChecked = true;
            if (Parent is RadioButtonGroupView group)
            {
                foreach (var child in group.Children)
                {
                    if (child is RadioButton other && other != this)
                    {
                        other.IsChecked = false;
                    }
                }
            }
            Clicked?.Invoke(this, EventArgs.Empty);
            if (ClickCommand != null && ClickCommand.CanExecute(CommandParameter))
            {
                ClickCommand.Execute(CommandParameter);
            }
        }

        protected override void DrawBox() => BoxLabel.Text = IsChecked ? "(o)" : "( )";
    }

    public class RadioButtonGroupView : StackLayout
    {
    }

    // A grid of buttons, one an item of ItemsSource; a tap selects the item (SelectedItem/SelectedIndex, two-way).
    public class SelectionView : Grid
    {
        public static GlobalSetting GlobalSetting { get; } = new GlobalSetting();

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(SelectionView), null,
            propertyChanged: (b, o, n) => ((SelectionView)b).OnItemsSourceChanged((IList)o, (IList)n));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectionView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectionView)b).OnSelectedItemChanged());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SelectionView), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectionView)b).OnSelectedIndexChanged());
        public static readonly BindableProperty SelectionTypeProperty = BindableProperty.Create(nameof(SelectionType), typeof(SelectionType), typeof(SelectionView), SelectionType.Button,
            propertyChanged: (b, o, n) => ((SelectionView)b).Build());
        public static readonly BindableProperty ColumnNumberProperty = BindableProperty.Create(nameof(ColumnNumber), typeof(int), typeof(SelectionView), 2,
            propertyChanged: (b, o, n) => ((SelectionView)b).Build());
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SelectionView), Color.Accent);

        BindingBase itemDisplayBinding;

        public SelectionView()
        {
            Color = GlobalSetting.Color;
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public SelectionType SelectionType
        {
            get => (SelectionType)GetValue(SelectionTypeProperty);
            set => SetValue(SelectionTypeProperty, value);
        }

        public int ColumnNumber
        {
            get => (int)GetValue(ColumnNumberProperty);
            set => SetValue(ColumnNumberProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public BindingBase ItemDisplayBinding
        {
            get => itemDisplayBinding;
            set
            {
                itemDisplayBinding = value;
                Build();
            }
        }

        bool IsMultiple => SelectionType == SelectionType.MultipleButton || SelectionType == SelectionType.CheckBox;

        void OnItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotifier)
            {
                oldNotifier.CollectionChanged -= OnCollectionChanged;
            }
            if (newItems is INotifyCollectionChanged newNotifier)
            {
                newNotifier.CollectionChanged += OnCollectionChanged;
            }
            Build();
            OnSelectedIndexChanged();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Build();

        void OnSelectedItemChanged()
        {
            var index = SelectedItem == null || ItemsSource == null ? -1 : ItemsSource.IndexOf(SelectedItem);
            if (SelectedIndex != index)
            {
                SelectedIndex = index;
            }
            Build();
        }

        void OnSelectedIndexChanged()
        {
            var items = ItemsSource;
            if (items != null && SelectedIndex >= 0 && SelectedIndex < items.Count && !Equals(items[SelectedIndex], SelectedItem))
            {
                SelectedItem = items[SelectedIndex];
            }
        }

        string DisplayText(object item)
        {
            object value = item;
            if (itemDisplayBinding is Binding binding && item != null)
            {
                if (!string.IsNullOrEmpty(binding.Path) && binding.Path != ".")
                {
                    foreach (var part in binding.Path.Split('.'))
                    {
                        value = value?.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance)?.GetValue(value);
                    }
                }
                if (binding.Converter != null)
                {
                    value = binding.Converter.Convert(value, typeof(string), binding.ConverterParameter, System.Globalization.CultureInfo.CurrentUICulture);
                }
                if (!string.IsNullOrEmpty(binding.StringFormat))
                {
                    value = string.Format(binding.StringFormat, value);
                }
            }
            return value?.ToString() ?? "";
        }

        void Build()
        {
            Children.Clear();
            var items = ItemsSource;
            if (items == null)
            {
                return;
            }
            var columns = Math.Max(1, ColumnNumber);
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var selected = Equals(item, SelectedItem);
                // Every SelectionType draws a plain Button with a text mark here, while InputKit
                // shows radio buttons or check boxes for those types.
                var button = new Button { Text = (selected ? "[x] " : "[ ] ") + DisplayText(item), FontSize = GlobalSetting.FontSize, FontFamily = GlobalSetting.FontFamily };
                button.TextColor = selected ? Color : GlobalSetting.TextColor;
                // For the CheckBox and MultipleButton types, a second tap on the selected item
                // clears it, but only one item is selected at a time here; InputKit keeps several
                // selected items for those types.
                button.Clicked += (s, e) => SelectedItem = IsMultiple && Equals(SelectedItem, item) ? null : item;
                Children.Add(button, i % columns, i / columns);
            }
        }
    }
}
