// Stand-in for Xamarin.Forms: the element tree, name scopes and resource lookup.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        private static readonly List<WeakReference<Element>> DynamicUsers = new List<WeakReference<Element>>();
        private readonly List<Element> _logicalChildren = new List<Element>();
        private Element _parent;
        private ObservableCollection<Effect> _effects;

        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        public Element()
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; }
        public string StyleId { get; set; }

        public string AutomationId
        {
            get { return (string)GetValue(AutomationIdProperty); }
            set { SetValue(AutomationIdProperty, value); }
        }

        public string ClassId
        {
            get { return (string)GetValue(ClassIdProperty); }
            set { SetValue(ClassIdProperty, value); }
        }

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        public event EventHandler ParentChanged;

        public Element Parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value)
                {
                    return;
                }
                OnPropertyChanging(nameof(Parent));
                _parent = value;
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
                ParentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Element RealParent => _parent;

        public ReadOnlyCollection<Element> LogicalChildren => new ReadOnlyCollection<Element>(_logicalChildren);

        // The children the renderer walks (layouts, content holders, pages, headers and footers).
        public virtual IEnumerable<Element> VisualChildren => _logicalChildren;

        public IList<Effect> Effects
        {
            get
            {
                if (_effects == null)
                {
                    _effects = new ObservableCollection<Effect>();
                    _effects.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null)
                        {
                            foreach (Effect effect in e.NewItems)
                            {
                                effect.AttachTo(this);
                            }
                        }
                        if (e.OldItems != null)
                        {
                            foreach (Effect effect in e.OldItems)
                            {
                                effect.DetachFrom(this);
                            }
                        }
                    };
                }
                return _effects;
            }
        }

        protected virtual void OnParentSet()
        {
            if (_parent != null && !BindingContextExplicit)
            {
                SetInheritedBindingContext(this, _parent.BindingContext);
            }
            RefreshResources();
        }

        // Re-resolves dynamic resources and implicit styles here and below (after the place in the tree changed).
        internal void RefreshResources()
        {
            ApplyRelativeBindings();
            ApplyDynamicResources(null);
            OnResourcesRefreshed();
            foreach (Element child in VisualChildrenSafe())
            {
                child.RefreshResources();
            }
        }

        internal virtual void OnResourcesRefreshed()
        {
        }

        private List<Element> VisualChildrenSafe()
        {
            List<Element> list = new List<Element>(_logicalChildren);
            foreach (Element e in VisualChildren)
            {
                if (e != null && !list.Contains(e))
                {
                    list.Add(e);
                }
            }
            return list;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (Element child in VisualChildrenSafe())
            {
                SetInheritedBindingContext(child, BindingContext);
            }
            if (_effects != null)
            {
                foreach (Effect effect in _effects)
                {
                    SetInheritedBindingContext(effect, BindingContext);
                }
            }
            OnChildrenBindingContextChanged();
            base.OnBindingContextChanged();
        }

        internal virtual void OnChildrenBindingContextChanged()
        {
        }

        protected internal void AddLogicalChild(Element child)
        {
            if (child == null || _logicalChildren.Contains(child))
            {
                return;
            }
            _logicalChildren.Add(child);
            OnChildAdded(child);
        }

        protected internal void InsertLogicalChild(int index, Element child)
        {
            if (child == null || _logicalChildren.Contains(child))
            {
                return;
            }
            _logicalChildren.Insert(Math.Min(index, _logicalChildren.Count), child);
            OnChildAdded(child);
        }

        protected internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !_logicalChildren.Remove(child))
            {
                return;
            }
            OnChildRemoved(child);
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child)
        {
            if (child.Parent == this)
            {
                child.Parent = null;
            }
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        // Adopts a child held in a bindable property (Content, Header...): old one released, new one parented.
        internal void ReplaceChild(object oldValue, object newValue)
        {
            RemoveLogicalChild(oldValue as Element);
            AddLogicalChild(newValue as Element);
        }

        /// <summary>
        /// Unlike Xamarin.Forms, this stub searches the name scope on this element and then the
        /// scope on each parent, moving up past any scope that lacks the name. It returns null when
        /// the name is found nowhere, including when no scope exists at all. Xamarin.Forms looks
        /// only in the nearest name scope and throws InvalidOperationException when the element is
        /// in no name scope.
        /// </summary>
        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                NameScope scope = NameScope.GetNameScope(e);
                if (scope != null)
                {
                    object found = scope.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public T FindByName<T>(string name)
        {
            object found = FindByName(name);
            return found is T t ? t : default(T);
        }

        internal virtual ResourceDictionary LocalResources => null;

        // Looks the key up in this element's resources, then its parents', then the application's.
        public bool TryGetResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                ResourceDictionary rd = e.LocalResources;
                if (rd != null && rd.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            Application app = Application.Current;
            if (app != null && app.HasResources && app.Resources.TryGetValue(key, out value))
            {
                return true;
            }
            value = null;
            return false;
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            RemoveBinding(property);
            Slot slot = GetSlot(property, true);
            slot.DynamicKey = key;
            slot.FromStyle = false;
            lock (DynamicUsers)
            {
                if (!DynamicUsers.Any(w => w.TryGetTarget(out Element e) && e == this))
                {
                    DynamicUsers.Add(new WeakReference<Element>(this));
                }
            }
            ApplyDynamicResources(key);
        }

        public void RemoveDynamicResource(BindableProperty property)
        {
            Slot slot = GetSlot(property, false);
            if (slot != null)
            {
                slot.DynamicKey = null;
            }
        }

        internal void ApplyDynamicResources(string key)
        {
            foreach (KeyValuePair<BindableProperty, Slot> pair in Slots.ToList())
            {
                string k = pair.Value.DynamicKey;
                if (k != null && (key == null || k == key) && TryGetResource(k, out object value))
                {
                    SetValueFromSource(pair.Key, value);
                }
            }
        }

        // Called when any resource dictionary's value for key changes.
        internal static void ResourceChanged(string key)
        {
            List<Element> users = new List<Element>();
            lock (DynamicUsers)
            {
                DynamicUsers.RemoveAll(w => !w.TryGetTarget(out Element _));
                foreach (WeakReference<Element> w in DynamicUsers)
                {
                    if (w.TryGetTarget(out Element e))
                    {
                        users.Add(e);
                    }
                }
            }
            foreach (Element e in users)
            {
                e.ApplyDynamicResources(key);
            }
        }

        public IPlatformElementConfiguration<T, Element> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, Element>(this);
        }

        public IEnumerable<Element> Descendants()
        {
            foreach (Element child in VisualChildrenSafe())
            {
                yield return child;
                foreach (Element d in child.Descendants())
                {
                    yield return d;
                }
            }
        }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element)
        {
            Element = element;
        }

        public Element Element { get; }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
        private readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public void RegisterName(string name, object scopedElement)
        {
            // Registering a name that is already present silently replaces the earlier object
            // here, whereas Xamarin.Forms throws ArgumentException for a duplicate name.
            _names[name] = scopedElement;
        }

        public void UnregisterName(string name)
        {
            _names.Remove(name);
        }

        public object FindByName(string name)
        {
            return name != null && _names.TryGetValue(name, out object o) ? o : null;
        }

        public static NameScope GetNameScope(BindableObject bindable)
        {
            return bindable.GetValue(NameScopeProperty) as NameScope;
        }

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            bindable.SetValue(NameScopeProperty, value);
        }
    }

    // A dynamic resource reference (a style setter's value or a XAML {DynamicResource key}).
    public class DynamicResource
    {
        public DynamicResource(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
