// Stand-in for Xamarin.Forms: bindings (paths, modes, converters, string formats, sources) and their live expressions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public static readonly object DoNothing = new object();

        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }

        internal BindingMode GetRealizedMode(BindableProperty property)
        {
            return Mode == BindingMode.Default ? property.DefaultBindingMode : Mode;
        }

        internal abstract BindingExpression CreateExpression(BindableObject target, BindableProperty property);

        internal object FormatValue(object value)
        {
            if (value == null && TargetNullValue != null)
            {
                return TargetNullValue;
            }
            if (!string.IsNullOrEmpty(StringFormat) && value != null)
            {
                return string.Format(CultureInfo.CurrentCulture, StringFormat, value);
            }
            return value;
        }
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null, object source = null)
        {
            // A null or blank path is accepted here and later read as the source itself, whereas
            // Xamarin.Forms throws from this constructor for a null or blank path.
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property)
        {
            return new BindingExpression(this, target, property);
        }
    }

    public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }

        // The object the binding reads from: the target itself or its n-th ancestor of the type.
        internal object Find(BindableObject target)
        {
            if (Mode == RelativeBindingSourceMode.Self)
            {
                return target;
            }
            // A TemplatedParent source gives null in this stub, so such a binding never resolves,
            // whereas Xamarin.Forms looks up the templated parent.
            if (Mode == RelativeBindingSourceMode.TemplatedParent || AncestorType == null)
            {
                return null;
            }
            int level = 0;
            for (Element e = (target as Element)?.Parent; e != null; e = e.Parent)
            {
                if (AncestorType.IsInstanceOfType(e) && ++level >= AncestorLevel)
                {
                    return e;
                }
            }
            return null;
        }
    }

    [ContentProperty("Bindings")]
    public sealed class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();
        public IMultiValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property)
        {
            return new MultiBindingExpression(this, target, property);
        }
    }

    // A helper bindable object that receives the value of one inner binding of a MultiBinding.
    internal sealed class BindingProxy : BindableObject
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(BindingProxy), null,
            propertyChanged: (b, o, n) => ((BindingProxy)b).Changed?.Invoke());

        public Action Changed;
    }

    internal class BindingExpression
    {
        protected readonly BindableObject Target;
        protected readonly BindableProperty Property;
        private readonly Binding _binding;
        private readonly List<INotifyPropertyChanged> _watched = new List<INotifyPropertyChanged>();
        private readonly List<INotifyCollectionChanged> _watchedCollections = new List<INotifyCollectionChanged>();
        private bool _detached;
        private bool _writing;
        private object _oneTimeSource;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property)
        {
            _binding = binding;
            Target = target;
            Property = property;
        }

        protected BindingExpression(BindableObject target, BindableProperty property)
        {
            Target = target;
            Property = property;
        }

        internal bool IsRelative => _binding?.Source is RelativeBindingSource;

        private object SourceObject
        {
            get
            {
                if (_binding.Source is RelativeBindingSource relative)
                {
                    return relative.Find(Target);
                }
                if (_binding.Source != null)
                {
                    return _binding.Source;
                }
                if (Property == BindableObject.BindingContextProperty)
                {
                    return (Target as Element)?.Parent?.BindingContext;
                }
                return Target.BindingContext;
            }
        }

        // The path walked from the source; an ancestor's binding context is reached through its BindingContext property.
        private List<string> Path
        {
            get
            {
                List<string> parts = ParsePath(_binding.Path);
                if (_binding.Source is RelativeBindingSource relative && relative.Mode == RelativeBindingSourceMode.FindAncestorBindingContext)
                {
                    parts.Insert(0, "BindingContext");
                }
                return parts;
            }
        }

        internal static List<string> ParsePath(string path)
        {
            List<string> parts = new List<string>();
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == ".")
            {
                return parts;
            }
            foreach (string raw in path.Trim().Split('.'))
            {
                string part = raw.Trim();
                int bracket = part.IndexOf('[');
                if (bracket > 0)
                {
                    parts.Add(part.Substring(0, bracket));
                    part = part.Substring(bracket);
                }
                while (part.StartsWith("["))
                {
                    int close = part.IndexOf(']');
                    parts.Add(part.Substring(0, close + 1));
                    part = part.Substring(close + 1);
                }
                if (part.Length > 0)
                {
                    parts.Add(part);
                }
            }
            return parts;
        }

        internal static bool TryGetPart(object obj, string part, out object value)
        {
            value = null;
            if (obj == null)
            {
                return false;
            }
            Type type = obj.GetType();
            if (part.StartsWith("["))
            {
                string index = part.Substring(1, part.Length - 2).Trim();
                if (obj is IList list && int.TryParse(index, out int i))
                {
                    if (i < 0 || i >= list.Count)
                    {
                        return false;
                    }
                    value = list[i];
                    return true;
                }
                foreach (PropertyInfo indexer in type.GetProperties())
                {
                    ParameterInfo[] ps = indexer.GetIndexParameters();
                    if (ps.Length == 1)
                    {
                        try
                        {
                            object key = ValueConversion.Convert(index, ps[0].ParameterType);
                            value = indexer.GetValue(obj, new[] { key });
                            return true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return false;
            }
            PropertyInfo property = FindProperty(type, part);
            if (property != null && property.CanRead)
            {
                value = property.GetValue(obj);
                return true;
            }
            FieldInfo field = type.GetField(part, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                value = field.GetValue(obj);
                return true;
            }
            return false;
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    return p;
                }
            }
            return null;
        }

        private void Unwatch()
        {
            foreach (INotifyPropertyChanged n in _watched)
            {
                n.PropertyChanged -= OnSourceChanged;
            }
            foreach (INotifyCollectionChanged c in _watchedCollections)
            {
                c.CollectionChanged -= OnCollectionChanged;
            }
            _watched.Clear();
            _watchedCollections.Clear();
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            // OneWayToSource does not follow the source's last property (only the objects on the way to it), as in Xamarin.Forms.
            if (_writing || _binding.GetRealizedMode(Property) == BindingMode.OneWayToSource && _watched.Count > 0 && ReferenceEquals(sender, _watched[_watched.Count - 1]))
            {
                return;
            }
            // Only a change of a property on the path (or of all, or of an indexer on it) is followed, as in Xamarin.Forms.
            if (!string.IsNullOrEmpty(e.PropertyName) && !Path.Contains(e.PropertyName) && !(e.PropertyName.StartsWith("Item") && Path.Exists(p => p.StartsWith("["))))
            {
                return;
            }
            Internals.UiDispatcher.RunOnUi(Apply);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Internals.UiDispatcher.RunOnUi(Apply);
        }

        // Walks the path, watching every object on the way; returns false when the path cannot be resolved.
        private bool Resolve(out object value, out object lastOwner, out string lastPart)
        {
            Unwatch();
            List<string> parts = Path;
            object current = SourceObject;
            lastOwner = null;
            lastPart = null;
            value = current;
            if (current == null && (_binding.Source == null || IsRelative))
            {
                return false;
            }
            for (int i = 0; i < parts.Count; i++)
            {
                if (current is INotifyPropertyChanged npc)
                {
                    npc.PropertyChanged += OnSourceChanged;
                    _watched.Add(npc);
                }
                if (parts[i].StartsWith("[") && current is INotifyCollectionChanged ncc)
                {
                    ncc.CollectionChanged += OnCollectionChanged;
                    _watchedCollections.Add(ncc);
                }
                lastOwner = current;
                lastPart = parts[i];
                if (!TryGetPart(current, parts[i], out object next))
                {
                    value = null;
                    return false;
                }
                current = next;
            }
            value = current;
            return true;
        }

        public virtual void Apply()
        {
            if (_detached)
            {
                return;
            }
            BindingMode mode = _binding.GetRealizedMode(Property);
            if (mode == BindingMode.OneTime)
            {
                object source = SourceObject;
                if (source != null && ReferenceEquals(source, _oneTimeSource))
                {
                    return;
                }
                _oneTimeSource = source;
            }
            bool ok = Resolve(out object value, out object owner, out string part);
            if (mode == BindingMode.OneWayToSource)
            {
                if (ok || owner != null)
                {
                    WriteBack();
                }
                return;
            }
            if (!ok)
            {
                if (_binding.FallbackValue != null)
                {
                    SetTarget(_binding.FallbackValue);
                }
                else if (SourceObject == null || owner != null && part.StartsWith("["))
                {
                    // a property the source doesn't have leaves the target as it is
                    SetTarget(Property.DefaultValue);
                }
                return;
            }
            if (_binding.Converter != null)
            {
                value = _binding.Converter.Convert(value, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (value == BindableProperty.UnsetValue)
            {
                value = _binding.FallbackValue ?? Property.DefaultValue;
            }
            if (value == BindingBase.DoNothing)
            {
                return;
            }
            SetTarget(_binding.FormatValue(value));
        }

        protected void SetTarget(object value)
        {
            Target.SetValueFromSource(Property, value);
        }

        public virtual void WriteBack()
        {
            BindingMode mode = _binding.GetRealizedMode(Property);
            if (_detached || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource))
            {
                return;
            }
            List<string> parts = Path;
            if (parts.Count == 0)
            {
                return;
            }
            object owner = SourceObject;
            for (int i = 0; i < parts.Count - 1; i++)
            {
                if (!TryGetPart(owner, parts[i], out owner) || owner == null)
                {
                    return;
                }
            }
            if (owner == null)
            {
                return;
            }
            string last = parts[parts.Count - 1];
            object value = Target.GetValue(Property);
            try
            {
                _writing = true;
                if (last.StartsWith("["))
                {
                    string index = last.Substring(1, last.Length - 2);
                    if (owner is IList list && int.TryParse(index, out int i))
                    {
                        list[i] = Convert(value, typeof(object));
                    }
                    return;
                }
                PropertyInfo p = FindProperty(owner.GetType(), last);
                if (p == null || !p.CanWrite)
                {
                    return;
                }
                object converted = Convert(value, p.PropertyType);
                if (converted == BindingBase.DoNothing)
                {
                    return;
                }
                object current = p.CanRead ? p.GetValue(owner) : null;
                converted = ValueConversion.Convert(converted, p.PropertyType);
                if (!Equals(current, converted))
                {
                    p.SetValue(owner, converted);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                _writing = false;
            }
        }

        private object Convert(object value, Type type)
        {
            if (_binding.Converter != null)
            {
                return _binding.Converter.ConvertBack(value, type, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            return value;
        }

        public virtual void Detach()
        {
            _detached = true;
            Unwatch();
        }
    }

    internal sealed class MultiBindingExpression : BindingExpression
    {
        private readonly MultiBinding _binding;
        private readonly List<BindingProxy> _proxies = new List<BindingProxy>();

        public MultiBindingExpression(MultiBinding binding, BindableObject target, BindableProperty property)
            : base(target, property)
        {
            _binding = binding;
            foreach (BindingBase inner in binding.Bindings)
            {
                BindingProxy proxy = new BindingProxy();
                _proxies.Add(proxy);
            }
        }

        public override void Apply()
        {
            object[] values = new object[_proxies.Count];
            for (int i = 0; i < _proxies.Count; i++)
            {
                BindingProxy proxy = _proxies[i];
                proxy.Changed = null;
                if (_binding.Bindings[i] is Binding b && b.Source == null)
                {
                    proxy.BindingContext = Target.BindingContext;
                }
                if (proxy.GetBinding(BindingProxy.ValueProperty) == null)
                {
                    proxy.SetBinding(BindingProxy.ValueProperty, _binding.Bindings[i]);
                }
                values[i] = proxy.GetValue(BindingProxy.ValueProperty);
                proxy.Changed = Apply;
            }
            object value = values;
            if (_binding.Converter != null)
            {
                value = _binding.Converter.Convert(values, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            else if (!string.IsNullOrEmpty(_binding.StringFormat))
            {
                SetTarget(string.Format(CultureInfo.CurrentCulture, _binding.StringFormat, values));
                return;
            }
            if (value == BindingBase.DoNothing)
            {
                return;
            }
            SetTarget(_binding.FormatValue(value == BindableProperty.UnsetValue ? _binding.FallbackValue : value));
        }

        /// <summary>
        /// The body is empty, so a TwoWay or OneWayToSource MultiBinding never updates its sources
        /// in this stub, whereas Xamarin.Forms passes the target value through the converter's
        /// ConvertBack to the inner bindings.
        /// </summary>
        public override void WriteBack()
        {
        }

        public override void Detach()
        {
            foreach (BindingProxy proxy in _proxies)
            {
                proxy.Changed = null;
                proxy.RemoveBinding(BindingProxy.ValueProperty);
            }
        }
    }
}
