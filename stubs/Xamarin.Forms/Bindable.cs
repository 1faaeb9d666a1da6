// Stand-in for Xamarin.Forms: bindable objects and properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
    public delegate object CoerceValueDelegate(BindableObject bindable, object value);
    public delegate object CreateDefaultValueDelegate(BindableObject bindable);

    public sealed class BindableProperty
    {
        public static readonly object UnsetValue = new object();

        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsAttached { get; private set; }
        internal BindingPropertyChangedDelegate Changed;
        internal BindingPropertyChangingDelegate Changing;
        internal ValidateValueDelegate Validate;
        internal CoerceValueDelegate Coerce;
        internal CreateDefaultValueDelegate DefaultCreator;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            // A default value that cannot be converted to the return type is kept as it is in this
            // stub, whereas Xamarin.Forms throws an ArgumentException for a default value that
            // does not match the return type; the stub also accepts a null name or type, for which
            // Xamarin.Forms throws an ArgumentNullException.
            if (ValueConversion.TryConvert(defaultValue, returnType, out object converted))
            {
                defaultValue = converted;
            }
            return new BindableProperty
            {
                PropertyName = propertyName,
                ReturnType = returnType,
                DeclaringType = declaringType,
                DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode,
                Validate = validateValue,
                Changed = propertyChanged,
                Changing = propertyChanging,
                Coerce = coerceValue,
                DefaultCreator = defaultValueCreator,
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            BindableProperty p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
            p.IsAttached = true;
            return p;
        }

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            BindableProperty p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
            p.IsReadOnly = true;
            return new BindablePropertyKey(p);
        }

        public override string ToString()
        {
            return DeclaringType?.Name + "." + PropertyName;
        }
    }

    public sealed class BindablePropertyKey
    {
        /// <summary>
        /// A null property is accepted here, whereas Xamarin.Forms throws an ArgumentNullException.
        /// </summary>
        public BindablePropertyKey(BindableProperty property)
        {
            BindableProperty = property;
        }

        public BindableProperty BindableProperty { get; }
    }

    internal static class ValueConversion
    {
        public static object Convert(object value, Type type)
        {
            return TryConvert(value, type, out object result) ? result : value;
        }

        // Converts a value to a property's type (strings through type converters, numbers, enums, implicit operators).
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (type == null || type == typeof(object))
            {
                return true;
            }
            if (value == null)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                {
                    result = Activator.CreateInstance(type);
                }
                return true;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return true;
            }
            try
            {
                string text = value as string;
                if (target == typeof(string))
                {
                    result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
                    return true;
                }
                if (target.IsEnum)
                {
                    result = text != null ? Enum.Parse(target, text.Trim(), true) : Enum.ToObject(target, value);
                    return true;
                }
                if (text != null)
                {
                    TypeConverter converter = Xaml.TypeConversion.FindConverter(target);
                    if (converter != null)
                    {
                        result = converter.ConvertFromInvariantString(text);
                        return true;
                    }
                    if (target == typeof(double) && Enum.TryParse(text.Trim(), true, out NamedSize named) && !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double _))
                    {
                        result = Device.GetNamedSize(named, typeof(Label));
                        return true;
                    }
                    if (target == typeof(Uri))
                    {
                        result = new Uri(text, UriKind.RelativeOrAbsolute);
                        return true;
                    }
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    result = System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                foreach (Type owner in new[] { target, value.GetType() })
                {
                    foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    {
                        if ((m.Name != "op_Implicit" && m.Name != "op_Explicit") || m.ReturnType != target)
                        {
                            continue;
                        }
                        Type p = m.GetParameters()[0].ParameterType;
                        if (p.IsInstanceOfType(value))
                        {
                            result = m.Invoke(null, new[] { value });
                            return true;
                        }
                        if (value is IConvertible && p.IsPrimitive && !(value is string))
                        {
                            result = m.Invoke(null, new[] { System.Convert.ChangeType(value, p, CultureInfo.InvariantCulture) });
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            result = value;
            return false;
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        internal sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public BindingBase Binding;
            public BindingExpression Expression;
            public string DynamicKey;
            public bool Applying;
            public bool FromStyle;
            public bool NestedSet;
        }

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, propertyChanged: (b, o, n) => b.BindingContextPropertyChanged());

        private readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        internal bool BindingContextExplicit;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get { return GetValue(BindingContextProperty); }
            set
            {
                BindingContextExplicit = true;
                SetValue(BindingContextProperty, value);
            }
        }

        public Dispatcher Dispatcher { get; } = new Dispatcher();

        internal Slot GetSlot(BindableProperty property, bool create)
        {
            Slot slot;
            if (!_slots.TryGetValue(property, out slot) && create)
            {
                slot = new Slot();
                if (property.DefaultCreator != null)
                {
                    slot.Value = property.DefaultCreator(this);
                }
                else
                {
                    slot.Value = property.DefaultValue;
                }
                _slots[property] = slot;
            }
            return slot;
        }

        internal IEnumerable<KeyValuePair<BindableProperty, Slot>> Slots => _slots;

        public object GetValue(BindableProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }
            Slot slot = GetSlot(property, property.DefaultCreator != null);
            return slot == null ? property.DefaultValue : slot.Value;
        }

        public bool IsSet(BindableProperty property)
        {
            Slot slot = GetSlot(property, false);
            return slot != null && slot.IsSet;
        }

        /// <summary>
        /// This stub sets a read-only property even without its key, whereas Xamarin.Forms throws
        /// an InvalidOperationException when a read-only property is set through the property
        /// itself.
        /// </summary>
        public void SetValue(BindableProperty property, object value)
        {
            // A context set directly (code or XAML) is the element's own, not inherited from its parent.
            BindingContextExplicit |= property == BindingContextProperty;
            Slot slot = GetSlot(property, true);
            if (slot.Binding != null && !slot.Applying)
            {
                BindingMode mode = slot.Binding.GetRealizedMode(property);
                if (mode == BindingMode.OneWay || mode == BindingMode.OneTime)
                {
                    RemoveBinding(property);
                }
            }
            if (!slot.Applying)
            {
                slot.DynamicKey = null;
                slot.FromStyle = false;
            }
            SetValueCore(property, value, true);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value)
        {
            SetValue(propertyKey.BindableProperty, value);
        }

        // Sets the value without disturbing bindings or dynamic resources (used by bindings, resources and styles).
        internal void SetValueFromSource(BindableProperty property, object value)
        {
            Slot slot = GetSlot(property, true);
            bool was = slot.Applying;
            slot.Applying = true;
            try
            {
                SetValueCore(property, value, false);
            }
            finally
            {
                slot.Applying = was;
            }
            // A value set by a handler while the binding applied its own is written back once the apply ends, as Xamarin.Forms does.
            if (!was && slot.NestedSet)
            {
                slot.NestedSet = false;
                slot.Expression?.WriteBack();
            }
        }

        private void SetValueCore(BindableProperty property, object value, bool fromUser)
        {
            if (!ValueConversion.TryConvert(value, property.ReturnType, out object converted))
            {
                // A value set by code that cannot be converted throws here, whereas Xamarin.Forms
                // logs a warning and leaves the property unchanged.
                if (fromUser)
                {
                    throw new ArgumentException("Value of type " + value.GetType().Name + " cannot be assigned to " + property.PropertyName + " (" + property.ReturnType.Name + ")");
                }
                return;
            }
            value = converted;
            if (property.Validate != null && !property.Validate(this, value))
            {
                throw new ArgumentException("Value is an invalid value for " + property.PropertyName, nameof(value));
            }
            if (property.Coerce != null)
            {
                value = property.Coerce(this, value);
            }
            Slot slot = GetSlot(property, true);
            object old = slot.Value;
            slot.IsSet = true;
            if (Equals(old, value))
            {
                return;
            }
            property.Changing?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            // as Xamarin.Forms does: the source is updated before the change is announced (handlers read the view model)
            if (slot.Expression != null && !slot.Applying)
            {
                slot.Expression.WriteBack();
            }
            slot.NestedSet |= fromUser && slot.Applying;
            OnPropertyChanged(property.PropertyName);
            property.Changed?.Invoke(this, old, value);
        }

        public void ClearValue(BindableProperty property)
        {
            // Unlike Xamarin.Forms, this stub does not throw when a read-only property is cleared
            // without its key, and it does not call the property's propertyChanging delegate
            // before the value changes.
            Slot slot = GetSlot(property, false);
            if (slot == null)
            {
                return;
            }
            object old = slot.Value;
            object value = property.DefaultCreator != null ? property.DefaultCreator(this) : property.DefaultValue;
            slot.IsSet = false;
            if (!Equals(old, value))
            {
                OnPropertyChanging(property.PropertyName);
                slot.Value = value;
                OnPropertyChanged(property.PropertyName);
                property.Changed?.Invoke(this, old, value);
            }
        }

        public void ClearValue(BindablePropertyKey propertyKey)
        {
            ClearValue(propertyKey.BindableProperty);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            // A null binding removes the current one in this stub, whereas Xamarin.Forms throws an
            // ArgumentNullException.
            if (binding == null)
            {
                RemoveBinding(targetProperty);
                return;
            }
            RemoveBinding(targetProperty);
            Slot slot = GetSlot(targetProperty, true);
            slot.DynamicKey = null;
            slot.FromStyle = false;
            slot.Binding = binding;
            slot.Expression = binding.CreateExpression(this, targetProperty);
            slot.Expression.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            Slot slot = GetSlot(property, false);
            if (slot?.Expression != null)
            {
                slot.Expression.Detach();
            }
            if (slot != null)
            {
                slot.Binding = null;
                slot.Expression = null;
            }
        }

        public BindingBase GetBinding(BindableProperty property)
        {
            return GetSlot(property, false)?.Binding;
        }

        protected void ApplyBindings()
        {
            foreach (Slot slot in new List<Slot>(_slots.Values))
            {
                slot.Expression?.Apply();
            }
        }

        // Bindings to an ancestor are resolved again when the place in the tree changes.
        internal void ApplyRelativeBindings()
        {
            foreach (Slot slot in new List<Slot>(_slots.Values))
            {
                if (slot.Expression != null && slot.Expression.IsRelative)
                {
                    slot.Expression.Apply();
                }
            }
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null)
            {
                return;
            }
            Slot slot = bindable.GetSlot(BindingContextProperty, true);
            if (slot.Binding != null)
            {
                slot.Expression.Apply();
                return;
            }
            if (bindable.BindingContextExplicit)
            {
                return;
            }
            bindable.SetValueFromSource(BindingContextProperty, value);
        }

        private void BindingContextPropertyChanged()
        {
            foreach (KeyValuePair<BindableProperty, Slot> pair in new List<KeyValuePair<BindableProperty, Slot>>(_slots))
            {
                if (pair.Key != BindingContextProperty && pair.Value.Expression != null)
                {
                    pair.Value.Expression.Apply();
                }
            }
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected void UnapplyBindings()
        {
            foreach (Slot slot in _slots.Values)
            {
                slot.Expression?.Detach();
            }
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, null, stringFormat));
        }
    }

    public class Dispatcher
    {
        public bool IsInvokeRequired => !Internals.UiDispatcher.IsMainThread;

        public void BeginInvokeOnMainThread(Action action)
        {
            Internals.UiDispatcher.Post(action);
        }
    }
}
