// Stand-in for Xamarin.CommunityToolkit: TouchEffect (a Command makes the view tappable; long press is stored),
// IconTintColorEffect, the converters and behaviors the app uses, LocalizationResourceManager/TranslateExtension, Expander.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class TouchEffect
    {
        /// <summary>
        /// Setting Command here adds a TapGestureRecognizer through MakeTappable, and clearing it
        /// leaves the recognizer in place. The toolkit's TouchEffect handles touches natively and
        /// also drives pressed and hover states.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null,
            propertyChanged: (b, o, n) => MakeTappable(b as View));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);
        /// <summary>
        /// Stored only: nothing here runs this command after LongPressDuration elapses, while the
        /// toolkit's TouchEffect runs it on a long press.
        /// </summary>
        public static readonly BindableProperty LongPressCommandProperty = BindableProperty.CreateAttached("LongPressCommand", typeof(ICommand), typeof(TouchEffect), null);
        public static readonly BindableProperty LongPressCommandParameterProperty = BindableProperty.CreateAttached("LongPressCommandParameter", typeof(object), typeof(TouchEffect), null);
        public static readonly BindableProperty LongPressDurationProperty = BindableProperty.CreateAttached("LongPressDuration", typeof(int), typeof(TouchEffect), 500);

        public static ICommand GetCommand(BindableObject b) => (ICommand)b.GetValue(CommandProperty);
        public static void SetCommand(BindableObject b, ICommand value) => b.SetValue(CommandProperty, value);
        public static object GetCommandParameter(BindableObject b) => b.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(BindableObject b, object value) => b.SetValue(CommandParameterProperty, value);
        public static ICommand GetLongPressCommand(BindableObject b) => (ICommand)b.GetValue(LongPressCommandProperty);
        public static void SetLongPressCommand(BindableObject b, ICommand value) => b.SetValue(LongPressCommandProperty, value);
        public static object GetLongPressCommandParameter(BindableObject b) => b.GetValue(LongPressCommandParameterProperty);
        public static void SetLongPressCommandParameter(BindableObject b, object value) => b.SetValue(LongPressCommandParameterProperty, value);
        public static int GetLongPressDuration(BindableObject b) => (int)b.GetValue(LongPressDurationProperty);
        public static void SetLongPressDuration(BindableObject b, int value) => b.SetValue(LongPressDurationProperty, value);

        // The touch effect's tap: a TapGestureRecognizer that runs the view's TouchEffect.Command.
        sealed class TouchTap : TapGestureRecognizer
        {
        }

        static void MakeTappable(View view)
        {
            if (view == null || view.GestureRecognizers.OfType<TouchTap>().Any())
            {
                return;
            }
            var tap = new TouchTap();
            tap.Tapped += (s, e) =>
            {
                var command = GetCommand(view);
                var parameter = GetCommandParameter(view);
                if (command != null && command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            };
            view.GestureRecognizers.Add(tap);
        }
    }

    public static class IconTintColorEffect
    {
        /// <summary>
        /// Stored only: no effect is attached, so icons keep their colour, while the toolkit tints
        /// the image with this colour.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), default(Color));

        public static Color GetTintColor(BindableObject b) => (Color)b.GetValue(TintColorProperty);
        public static void SetTintColor(BindableObject b, Color value) => b.SetValue(TintColorProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    public class ListIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is IEnumerable list && list.GetEnumerator().MoveNext());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }

    public enum MultiBindingCondition
    {
        None,
        All,
        Any,
        Exact,
        GreaterThan,
        LessThan
    }

    public class VariableMultiValueConverter : IMultiValueConverter
    {
        public MultiBindingCondition ConditionType { get; set; }
        public int Count { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var bools = (values ?? new object[0]).Select(v => v is bool b && b).ToList();
            var trues = bools.Count(b => b);
            switch (ConditionType)
            {
                case MultiBindingCondition.All: return trues == bools.Count;
                case MultiBindingCondition.Any: return trues > 0;
                case MultiBindingCondition.Exact: return trues == Count;
                case MultiBindingCondition.GreaterThan: return trues > Count;
                case MultiBindingCondition.LessThan: return trues < Count;
                default: return trues == 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    // Marks the entry valid or not (IsValid) as its text changes, and applies ValidStyle/InvalidStyle.
    public abstract class ValidationBehavior : Behavior<InputView>
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), true, BindingMode.OneWayToSource);

        InputView view;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public Style ValidStyle { get; set; }
        public Style InvalidStyle { get; set; }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            IsValid = Validate(e.NewTextValue);
            var style = IsValid ? ValidStyle : InvalidStyle;
            if (style != null)
            {
                view.Style = style;
            }
        }

        protected abstract bool Validate(string text);
    }

    public class NumericValidationBehavior : ValidationBehavior
    {
        public double MinimumValue { get; set; } = double.NegativeInfinity;
        public double MaximumValue { get; set; } = double.PositiveInfinity;

        protected override bool Validate(string text) =>
            double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value) && value >= MinimumValue && value <= MaximumValue;
    }

    // Formats the entry's text to the mask: each UnMaskedCharacter takes a typed character, the others are put in as they are.
    public class MaskedBehavior : Behavior<InputView>
    {
        public string Mask { get; set; }
        public char UnMaskedCharacter { get; set; } = 'X';

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(Mask) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            var literals = Mask.Where(c => c != UnMaskedCharacter).Distinct().ToArray();
            var typed = new string(e.NewTextValue.Where(c => !literals.Contains(c)).ToArray());
            var result = new System.Text.StringBuilder();
            var next = 0;
            foreach (var m in Mask)
            {
                if (next >= typed.Length)
                {
                    break;
                }
                result.Append(m == UnMaskedCharacter ? typed[next++] : m);
            }
            var text = result.ToString();
            if (text != e.NewTextValue)
            {
                ((InputView)sender).Text = text;
            }
        }
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        ResourceManager resourceManager;
        CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        public static LocalizationResourceManager Current { get; } = new LocalizationResourceManager();

        public event PropertyChangedEventHandler PropertyChanged;

        public void Init(ResourceManager resource, CultureInfo initialCulture = null)
        {
            resourceManager = resource;
            CurrentCulture = initialCulture ?? CultureInfo.CurrentUICulture;
        }

        public CultureInfo CurrentCulture
        {
            get => currentCulture;
            set
            {
                currentCulture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
        }

        // The text of the key in the current culture; the key itself until Init gives a resource manager.
        public string GetValue(string text) => resourceManager?.GetString(text, currentCulture) ?? text;

        public string this[string text] => GetValue(text);
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        /// <summary>
        /// Returns the text once, so a later CurrentCulture change does not update the property.
        /// The toolkit's extension returns a binding to LocalizationResourceManager.Current that
        /// refreshes when the culture changes.
        /// </summary>
        public string ProvideValue(IServiceProvider serviceProvider) => LocalizationResourceManager.Current[Text];

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    // A header always shown and a content shown while IsExpanded; tapping the header toggles it.
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).Arrange());
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Arrange());
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        void Arrange()
        {
            Children.Clear();
            if (Header != null)
            {
                if (!Header.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
                    Header.GestureRecognizers.Add(tap);
                }
                Children.Add(Header);
            }
            // The content is added or removed at once with no animation, unlike the toolkit's
            // Expander, which animates expanding and collapsing.
            if (Content != null && IsExpanded)
            {
                Children.Add(Content);
            }
        }
    }
}
