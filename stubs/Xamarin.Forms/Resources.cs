// Stand-in for Xamarin.Forms: resource dictionaries, styles, setters, templates, behaviors, effects and triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly ObservableCollection<ResourceDictionary> _merged = new ObservableCollection<ResourceDictionary>();

        public ResourceDictionary()
        {
            _merged.CollectionChanged += (s, e) => Element.ResourceChanged(null);
        }

        internal object Owner { get; set; }
        /// <summary>
        /// This is a plain settable property in this stub. In Xamarin.Forms, setting Source from
        /// code to a different value throws InvalidOperationException, because it is meant to be
        /// set only from XAML.
        /// </summary>
        public Uri Source { get; set; }
        public ICollection<ResourceDictionary> MergedDictionaries => _merged;
        public ICollection<string> Keys => _values.Keys;
        public ICollection<object> Values => _values.Values;
        public int Count => _values.Count;

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out object value))
                {
                    return value;
                }
                throw new KeyNotFoundException("The resource '" + key + "' is not present in the dictionary.");
            }
            set
            {
                _values[key] = value;
                Element.ResourceChanged(key);
            }
        }

        public void Add(string key, object value)
        {
            if (_values.ContainsKey(key))
            {
                throw new ArgumentException("A resource with the key '" + key + "' is already present in the ResourceDictionary.");
            }
            _values[key] = value;
            Element.ResourceChanged(key);
        }

        public void Add(Style implicitStyle)
        {
            // This stub ignores the style's Class and silently overwrites any existing entry under
            // the type name. Xamarin.Forms files a style that has a Class under a class-style key
            // instead, and it throws ArgumentException when a second implicit style is added for
            // the same type.
            this[implicitStyle.TargetType.FullName] = implicitStyle;
        }

        public void Add(ResourceDictionary mergedResourceDictionary)
        {
            _merged.Add(mergedResourceDictionary);
        }

        public bool ContainsKey(string key)
        {
            return TryGetValue(key, out object _);
        }

        public bool Remove(string key)
        {
            return _values.Remove(key);
        }

        public void Clear()
        {
            _values.Clear();
        }

        public bool TryGetValue(string key, out object value)
        {
            if (key != null && _values.TryGetValue(key, out value))
            {
                return true;
            }
            for (int i = _merged.Count - 1; i >= 0; i--)
            {
                if (_merged[i].TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }

        // Applies the value as a style value: local values win over it.
        internal void Apply(BindableObject target, bool force)
        {
            if (Property == null)
            {
                return;
            }
            if (TargetName != null && target is Element e)
            {
                target = e.FindByName(TargetName) as BindableObject ?? target;
            }
            BindableObject.Slot slot = target.GetSlot(Property, true);
            if (!force && slot.IsSet && !slot.FromStyle)
            {
                return;
            }
            if (Value is BindingBase binding)
            {
                target.SetBinding(Property, binding);
            }
            else if (Value is DynamicResource dynamic && target is Element element)
            {
                element.SetDynamicResource(Property, dynamic.Key);
            }
            else
            {
                target.SetValueFromSource(Property, Value);
            }
            slot.FromStyle = true;
        }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType)
        {
            // This stub has no null check here, while Xamarin.Forms throws ArgumentNullException
            // for a null targetType.
            TargetType = targetType;
        }

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public string BaseResourceKey { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public bool CanCascade { get; set; }
        public string Class { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();

        internal void ApplyTo(BindableObject target)
        {
            Style basedOn = BasedOn;
            if (basedOn == null && BaseResourceKey != null && target is Element e && e.TryGetResource(BaseResourceKey, out object found))
            {
                basedOn = found as Style;
            }
            basedOn?.ApplyTo(target);
            foreach (Setter setter in Setters)
            {
                setter.Apply(target, false);
            }
            if (target is VisualElement ve)
            {
                foreach (Behavior b in Behaviors)
                {
                    ve.Behaviors.Add(b);
                }
                foreach (TriggerBase t in Triggers)
                {
                    ve.Triggers.Add(t);
                }
            }
        }
    }

    // The template's factory, as XamlC-built code sets it.
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public class DataTemplate : IDataTemplate
    {
        private readonly Dictionary<BindableProperty, BindingBase> _bindings = new Dictionary<BindableProperty, BindingBase>();
        private readonly Dictionary<BindableProperty, object> _values = new Dictionary<BindableProperty, object>();

        public DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate;
        }

        public DataTemplate(Type type)
        {
            LoadTemplate = () => Activator.CreateInstance(type);
        }

        public Func<object> LoadTemplate { get; set; }
        public IDictionary<BindableProperty, BindingBase> Bindings => _bindings;
        public IDictionary<BindableProperty, object> Values => _values;

        public void SetBinding(BindableProperty property, BindingBase binding)
        {
            _bindings[property] = binding;
        }

        public void SetValue(BindableProperty property, object value)
        {
            _values[property] = value;
        }

        public object CreateContent()
        {
            // In this stub, a null LoadTemplate gives null content. Xamarin.Forms throws
            // InvalidOperationException in that case, and also when CreateContent is called on a
            // DataTemplateSelector.
            object content = LoadTemplate?.Invoke();
            if (content is BindableObject bindable)
            {
                foreach (KeyValuePair<BindableProperty, object> v in _values)
                {
                    bindable.SetValue(v.Key, v.Value);
                }
                foreach (KeyValuePair<BindableProperty, BindingBase> b in _bindings)
                {
                    bindable.SetBinding(b.Key, b.Value);
                }
            }
            return content;
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            DataTemplate template = OnSelectTemplate(item, container);
            while (template is DataTemplateSelector selector)
            {
                template = selector.OnSelectTemplate(item, container);
            }
            return template;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public abstract class Behavior : BindableObject
    {
        protected Behavior() : this(typeof(BindableObject))
        {
        }

        internal Behavior(Type associatedType)
        {
            AssociatedType = associatedType;
        }

        protected Type AssociatedType { get; }

        internal void AttachTo(BindableObject bindable)
        {
            // This stub calls the hook without any checks. Xamarin.Forms first throws
            // ArgumentNullException for a null bindable, and InvalidOperationException when the
            // bindable is not an instance of AssociatedType.
            OnAttachedTo(bindable);
        }

        internal void DetachFrom(BindableObject bindable)
        {
            OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(BindableObject bindable)
        {
        }

        protected virtual void OnDetachingFrom(BindableObject bindable)
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            OnAttachedTo((T)bindable);
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            OnDetachingFrom((T)bindable);
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(T bindable)
        {
        }

        protected virtual void OnDetachingFrom(T bindable)
        {
        }
    }

    public class Effect : BindableObject
    {
        public string ResolveId { get; protected set; }
        public Element Element { get; private set; }
        public bool IsAttached => Element != null;

        internal void AttachTo(Element element)
        {
            Element = element;
            SetInheritedBindingContext(this, element.BindingContext);
            OnAttached();
        }

        internal void DetachFrom(Element element)
        {
            OnDetached();
            Element = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetached()
        {
        }

        public static Effect Resolve(string name)
        {
            // This stub always returns a RoutingEffect that carries the name. Xamarin.Forms
            // instead creates the effect registered under that name, and falls back to an effect
            // that does nothing when no effect is registered.
            return new RoutingEffect(name);
        }
    }

    public class RoutingEffect : Effect
    {
        protected internal RoutingEffect(string effectId)
        {
            ResolveId = effectId;
        }
    }

    public abstract class TriggerBase : BindableObject
    {
        internal TriggerBase(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
        public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();
        public bool IsSealed { get; set; }

        internal virtual void AttachTo(VisualElement element)
        {
        }

        internal virtual void Refresh(VisualElement element)
        {
        }
    }

    // Applies its setters while its condition holds and puts the old values back when it stops holding.
    public abstract class ConditionTriggerBase : TriggerBase
    {
        private readonly Dictionary<VisualElement, Dictionary<BindableProperty, object>> _saved = new Dictionary<VisualElement, Dictionary<BindableProperty, object>>();

        internal ConditionTriggerBase(Type targetType) : base(targetType)
        {
        }

        internal abstract bool Holds(VisualElement element);

        internal override void Refresh(VisualElement element)
        {
            bool holds = Holds(element);
            bool active = _saved.ContainsKey(element);
            if (holds && !active)
            {
                Dictionary<BindableProperty, object> old = new Dictionary<BindableProperty, object>();
                foreach (Setter s in Setters)
                {
                    old[s.Property] = element.GetValue(s.Property);
                    s.Apply(element, true);
                }
                _saved[element] = old;
            }
            else if (!holds && active)
            {
                foreach (KeyValuePair<BindableProperty, object> pair in _saved[element])
                {
                    element.SetValueFromSource(pair.Key, pair.Value);
                }
                _saved.Remove(element);
            }
        }

        internal static bool Matches(object actual, object expected)
        {
            if (Equals(actual, expected))
            {
                return true;
            }
            if (actual == null || expected == null)
            {
                return false;
            }
            return Equals(ValueConversion.Convert(expected, actual.GetType()), actual);
        }
    }

    [ContentProperty("Setters")]
    public sealed class DataTrigger : ConditionTriggerBase
    {
        private readonly Dictionary<VisualElement, BindingProxy> _proxies = new Dictionary<VisualElement, BindingProxy>();

        public DataTrigger(Type targetType) : base(targetType)
        {
        }

        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override void AttachTo(VisualElement element)
        {
            if (Binding == null || _proxies.ContainsKey(element))
            {
                return;
            }
            BindingProxy proxy = new BindingProxy();
            _proxies[element] = proxy;
            proxy.BindingContext = element.BindingContext;
            proxy.SetBinding(BindingProxy.ValueProperty, Binding);
            proxy.Changed = () => Refresh(element);
            Refresh(element);
        }

        internal override void Refresh(VisualElement element)
        {
            if (_proxies.TryGetValue(element, out BindingProxy proxy) && proxy.BindingContext != element.BindingContext)
            {
                proxy.BindingContext = element.BindingContext;
            }
            base.Refresh(element);
        }

        internal override bool Holds(VisualElement element)
        {
            return _proxies.TryGetValue(element, out BindingProxy proxy) && Matches(proxy.GetValue(BindingProxy.ValueProperty), Value);
        }
    }

    [ContentProperty("Setters")]
    public sealed class Trigger : ConditionTriggerBase
    {
        public Trigger(Type targetType) : base(targetType)
        {
        }

        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal override void AttachTo(VisualElement element)
        {
            element.PropertyChanged += (s, e) =>
            {
                if (Property != null && e.PropertyName == Property.PropertyName)
                {
                    Refresh(element);
                }
            };
            Refresh(element);
        }

        internal override bool Holds(VisualElement element)
        {
            return Property != null && Matches(element.GetValue(Property), Value);
        }
    }

    public abstract class Condition
    {
        internal abstract void Attach(VisualElement element, Action changed);
        internal abstract bool Holds(VisualElement element);
    }

    public sealed class BindingCondition : Condition
    {
        private readonly Dictionary<VisualElement, BindingProxy> _proxies = new Dictionary<VisualElement, BindingProxy>();

        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override void Attach(VisualElement element, Action changed)
        {
            if (Binding == null || _proxies.ContainsKey(element))
            {
                return;
            }
            BindingProxy proxy = new BindingProxy();
            _proxies[element] = proxy;
            proxy.BindingContext = element.BindingContext;
            proxy.SetBinding(BindingProxy.ValueProperty, Binding);
            proxy.Changed = changed;
        }

        internal override bool Holds(VisualElement element)
        {
            if (!_proxies.TryGetValue(element, out BindingProxy proxy))
            {
                return false;
            }
            if (proxy.BindingContext != element.BindingContext)
            {
                proxy.BindingContext = element.BindingContext;
            }
            return ConditionTriggerBase.Matches(proxy.GetValue(BindingProxy.ValueProperty), Value);
        }
    }

    public sealed class PropertyCondition : Condition
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal override void Attach(VisualElement element, Action changed)
        {
            element.PropertyChanged += (s, e) =>
            {
                if (Property != null && e.PropertyName == Property.PropertyName)
                {
                    changed();
                }
            };
        }

        internal override bool Holds(VisualElement element)
        {
            return Property != null && ConditionTriggerBase.Matches(element.GetValue(Property), Value);
        }
    }

    [ContentProperty("Setters")]
    public sealed class MultiTrigger : ConditionTriggerBase
    {
        public MultiTrigger(Type targetType) : base(targetType)
        {
        }

        public IList<Condition> Conditions { get; } = new List<Condition>();

        internal override void AttachTo(VisualElement element)
        {
            foreach (Condition c in Conditions)
            {
                c.Attach(element, () => Refresh(element));
            }
            Refresh(element);
        }

        internal override bool Holds(VisualElement element)
        {
            return Conditions.Count > 0 && Conditions.All(c => c.Holds(element));
        }
    }

    [ContentProperty("Actions")]
    public sealed class EventTrigger : TriggerBase
    {
        public EventTrigger() : base(typeof(BindableObject))
        {
        }

        /// <summary>
        /// Nothing in this stub hooks up the named event, so Actions never run here. In
        /// Xamarin.Forms, attaching an EventTrigger subscribes to that event and invokes each
        /// action when the event fires.
        /// </summary>
        public string Event { get; set; }
        public IList<TriggerAction> Actions { get; } = new List<TriggerAction>();
    }

    public abstract class TriggerAction
    {
        protected internal abstract void Invoke(object sender);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : BindableObject
    {
        protected internal override void Invoke(object sender)
        {
            Invoke((T)sender);
        }

        protected abstract void Invoke(T sender);
    }
}
