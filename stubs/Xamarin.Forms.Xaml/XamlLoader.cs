// Stand-in for Xamarin.Forms.Xaml: the run-time XAML loader that builds a page's element tree from its XAML text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class XamlLoader
    {
        private static readonly ConditionalWeakTable<object, NameScope> Scopes = new ConditionalWeakTable<object, NameScope>();
        private static readonly bool Debug = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("JALDEZO_XAML_DEBUG"));

        // Applies the XAML to root: the root element's attributes and children go to root, the rest is created.
        public static void Load(object root, string xaml)
        {
            XElement element = XDocument.Parse(xaml).Root;
            XamlBuilder builder = new XamlBuilder(root, ScopeOf(root, true), null, new List<object>());
            builder.RegisterName(element, root);
            builder.Apply(root, element, new HashSet<string>());
            builder.RunPending();
        }

        public static T LoadFromXaml<T>(this T view, string xaml)
        {
            Load(view, xaml);
            return view;
        }

        public static object FindByName(object root, string name)
        {
            return ScopeOf(root, false)?.FindByName(name);
        }

        internal static NameScope ScopeOf(object root, bool create)
        {
            if (root is BindableObject bindable)
            {
                NameScope scope = NameScope.GetNameScope(bindable);
                if (scope == null && create)
                {
                    scope = new NameScope();
                    NameScope.SetNameScope(bindable, scope);
                }
                return scope;
            }
            return create ? Scopes.GetValue(root, r => new NameScope()) : Scopes.TryGetValue(root, out NameScope s) ? s : null;
        }

        internal static void Warn(string message)
        {
            if (Debug)
            {
                Console.Error.WriteLine("xaml: " + message);
            }
        }
    }

    // Thrown when {x:Reference} names an element not built yet; the assignment is retried at the end of the load.
    internal sealed class PendingReferenceException : Exception
    {
        public PendingReferenceException(string name) : base("x:Reference " + name + " not found")
        {
        }
    }

    internal sealed partial class XamlBuilder
    {
        internal const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        internal const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        internal static readonly object Skip = new object();
        private static readonly string[] Ignored =
        {
            "http://xamarin.com/schemas/2014/forms/design", "http://schemas.openxmlformats.org/markup-compatibility/2006",
            "http://schemas.microsoft.com/expression/blend/2008",
        };
        private static readonly string[] ContentConventions = { "Content", "Children", "Items", "Setters", "Spans", "States", "Bindings", "Conditions", "View" };

        private readonly object _root;
        private readonly NameScope _scope;
        private readonly XamlBuilder _outer;
        private readonly List<object> _ancestors;
        private readonly List<Action> _pending = new List<Action>();
        private bool _retrying;

        internal XamlBuilder(object root, NameScope scope, XamlBuilder outer, List<object> ancestors)
        {
            _root = root;
            _scope = scope;
            _outer = outer;
            _ancestors = ancestors;
        }

        internal static bool IsX(string ns)
        {
            return ns == X2009 || ns == X2006;
        }

        internal static string XAttr(XElement el, string name)
        {
            return (string)el.Attribute(XName.Get(name, X2009)) ?? (string)el.Attribute(XName.Get(name, X2006));
        }

        private static bool IsIgnored(XElement scope, string ns)
        {
            if (Ignored.Contains(ns))
            {
                return true;
            }
            XElement root = scope.Document?.Root ?? scope;
            string ignorable = (string)root.Attribute(XName.Get("Ignorable", Ignored[1]));
            return ignorable != null && ignorable.Split(' ').Any(p => p.Length > 0 && root.GetNamespaceOfPrefix(p)?.NamespaceName == ns);
        }

        internal void RunPending()
        {
            _retrying = true;
            foreach (Action action in _pending.ToList())
            {
                Try(action, "reference");
            }
            _pending.Clear();
        }

        private void Try(Action action, string what)
        {
            try
            {
                action();
            }
            catch (PendingReferenceException) when (!_retrying)
            {
                _pending.Add(action);
            }
            catch (Exception ex)
            {
                XamlLoader.Warn(what + ": " + (ex.InnerException ?? ex).Message);
            }
        }

        internal void RegisterName(XElement el, object obj)
        {
            string name = XAttr(el, "Name");
            if (name == null || obj == null)
            {
                return;
            }
            _scope.RegisterName(name, obj);
            if (obj is Element element)
            {
                if (string.IsNullOrEmpty(element.StyleId))
                {
                    element.StyleId = name;
                }
            }
            else if (obj.GetType().GetProperty("Name") is PropertyInfo p && p.PropertyType == typeof(string) && p.CanWrite
                && string.IsNullOrEmpty((string)p.GetValue(obj)))
            {
                p.SetValue(obj, name);
            }
        }

        internal object FindName(string name)
        {
            for (XamlBuilder b = this; b != null; b = b._outer)
            {
                object found = b._scope.FindByName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Creates the object an element stands for, with its attributes and children applied; Skip when it can't be made.
        internal object Build(XElement el)
        {
            try
            {
                string ns = el.Name.NamespaceName;
                string local = el.Name.LocalName;
                if (IsIgnored(el, ns))
                {
                    return Skip;
                }
                if (IsX(ns))
                {
                    object xv = BuildX(el);
                    RegisterName(el, xv == Skip ? null : xv);
                    return xv;
                }
                if (local == "OnPlatform" || local == "OnIdiom")
                {
                    return Choose(el);
                }
                Type type = ResolveType(el.Name, XAttr(el, "TypeArguments"), el);
                if (type == null)
                {
                    if (local == "StaticResource" || local == "DynamicResource")
                    {
                        return Extension(local, el.Attributes().Select(a => new KeyValuePair<string, object>(a.Name.LocalName, a.Value)).ToList(), el, null, null);
                    }
                    XamlLoader.Warn("unknown type " + el.Name);
                    return Skip;
                }
                if (type == typeof(DataTemplate) && el.Elements().Any(c => !c.Name.LocalName.Contains(".")))
                {
                    return Template(el);
                }
                HashSet<string> consumed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                object obj = Create(type, el, consumed);
                if (obj == Skip)
                {
                    return Skip;
                }
                RegisterName(el, obj);
                Apply(obj, el, consumed);
                return obj;
            }
            catch (PendingReferenceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                XamlLoader.Warn("element " + el.Name.LocalName + ": " + (ex.InnerException ?? ex).Message);
                return Skip;
            }
        }

        private object Create(Type type, XElement el, HashSet<string> consumed)
        {
            XElement args = el.Elements().FirstOrDefault(c => IsX(c.Name.NamespaceName) && c.Name.LocalName == "Arguments");
            string factory = XAttr(el, "FactoryMethod");
            if (args != null || factory != null)
            {
                object[] values = args == null ? new object[0] : args.Elements().Select(Build).Where(v => v != Skip).ToArray();
                IEnumerable<MethodBase> candidates = factory != null
                    ? type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(m => m.Name == factory)
                    : (IEnumerable<MethodBase>)type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (MethodBase m in candidates.Where(c => c.GetParameters().Length == values.Length))
                {
                    object[] converted = m.GetParameters().Select((p, i) => Convert(values[i], p.ParameterType, null, el, null)).ToArray();
                    if (!converted.Contains(Skip))
                    {
                        return m is ConstructorInfo ctor ? ctor.Invoke(converted) : m.Invoke(null, converted);
                    }
                }
                XamlLoader.Warn("no constructor for " + type.Name + " with " + values.Length + " arguments");
                return Skip;
            }
            if ((type.IsValueType || type == typeof(string)) && !el.HasElements && !string.IsNullOrWhiteSpace(el.Value))
            {
                return ConvertString(el.Value.Trim(), type, null, el, null);
            }
            if (type.IsValueType || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            // No default constructor: take the constructor whose parameters are named by attributes (Style TargetType=...).
            Dictionary<string, XAttribute> attrs = el.Attributes().Where(a => a.Name.Namespace == XNamespace.None)
                .GroupBy(a => a.Name.LocalName.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());
            foreach (ConstructorInfo ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                ParameterInfo[] ps = ctor.GetParameters();
                if (ps.All(p => attrs.ContainsKey(p.Name.ToLowerInvariant()) || p.HasDefaultValue))
                {
                    object[] values = ps.Select(p => attrs.TryGetValue(p.Name.ToLowerInvariant(), out XAttribute a)
                        ? Value(a.Value, p.ParameterType, null, el, null) : p.DefaultValue).ToArray();
                    if (!values.Contains(Skip))
                    {
                        foreach (ParameterInfo p in ps)
                        {
                            consumed.Add(p.Name);
                        }
                        return ctor.Invoke(values);
                    }
                }
            }
            XamlLoader.Warn("cannot create " + type.Name);
            return Skip;
        }

        // Applies attributes, property elements and content of el to obj.
        internal void Apply(object obj, XElement el, HashSet<string> consumed)
        {
            _ancestors.Add(obj);
            try
            {
                foreach (XAttribute a in el.Attributes().Where(a => !a.IsNamespaceDeclaration && !consumed.Contains(a.Name.LocalName))
                    .OrderBy(a => a.Name.LocalName == "Value" ? 1 : 0).ToList())
                {
                    string ns = a.Name.NamespaceName;
                    string name = a.Name.LocalName;
                    if (IsX(ns) || IsIgnored(el, ns))
                    {
                        continue;
                    }
                    int dot = name.IndexOf('.');
                    if (dot > 0)
                    {
                        XName owner = XName.Get(name.Substring(0, dot), ns.Length > 0 ? ns : el.GetDefaultNamespace().NamespaceName);
                        Try(() => SetAttached(obj, el, owner, name.Substring(dot + 1), a.Value, true), name);
                    }
                    else if (ns.Length == 0)
                    {
                        Try(() => SetMember(obj, el, name, a.Value, true), name);
                    }
                }
                bool hasContent = false;
                foreach (XElement child in el.Elements().ToList())
                {
                    string local = child.Name.LocalName;
                    if (IsIgnored(child, child.Name.NamespaceName) || (IsX(child.Name.NamespaceName) && local == "Arguments"))
                    {
                        continue;
                    }
                    if (local.Contains("."))
                    {
                        Try(() => PropertyElement(obj, el, child), local);
                        continue;
                    }
                    hasContent = true;
                    Try(() =>
                    {
                        object value = Build(child);
                        if (value != Skip)
                        {
                            AddContent(obj, el, child, value);
                        }
                    }, local);
                }
                string text = string.Concat(el.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
                if (!hasContent && text.Length > 0 && !obj.GetType().IsValueType && !(obj is string) && ContentPropertyName(obj.GetType()) is string cp)
                {
                    Try(() => SetMember(obj, el, cp, text, true), cp);
                }
            }
            finally
            {
                _ancestors.RemoveAt(_ancestors.Count - 1);
            }
        }

        private void PropertyElement(object obj, XElement el, XElement child)
        {
            string local = child.Name.LocalName;
            int dot = local.IndexOf('.');
            string prop = local.Substring(dot + 1);
            XName ownerName = XName.Get(local.Substring(0, dot), child.Name.NamespaceName);
            Type owner = ResolveType(ownerName, null, child);
            bool own = (owner == null || owner.IsInstanceOfType(obj)) && (FindProperty(obj.GetType(), prop) != null || FindBindable(obj.GetType(), prop) != null);
            List<XElement> items = child.Elements().ToList();
            if (items.Count == 0)
            {
                if (child.Value.Trim().Length == 0)
                {
                    return;
                }
                if (own)
                {
                    SetMember(obj, el, prop, child.Value.Trim(), true);
                }
                else
                {
                    SetAttached(obj, el, ownerName, prop, child.Value.Trim(), true);
                }
                return;
            }
            _ancestors.Add(obj);
            try
            {
                foreach (XElement item in items)
                {
                    Try(() =>
                    {
                        object value = Build(item);
                        if (value == Skip)
                        {
                            return;
                        }
                        if (own)
                        {
                            SetOrAdd(obj, el, item, prop, value);
                        }
                        else
                        {
                            SetAttachedOrAdd(obj, el, ownerName, prop, item, value);
                        }
                    }, local);
                }
            }
            finally
            {
                _ancestors.RemoveAt(_ancestors.Count - 1);
            }
        }

        private void AddContent(object obj, XElement el, XElement child, object value)
        {
            if (obj is ResourceDictionary rd)
            {
                AddResource(rd, child, value);
                return;
            }
            string name = ContentPropertyName(obj.GetType());
            if (name != null)
            {
                SetOrAdd(obj, el, child, name, value);
            }
            else if (!TryAdd(obj, value))
            {
                XamlLoader.Warn(obj.GetType().Name + " takes no content " + child.Name.LocalName);
            }
        }

        private void AddResource(ResourceDictionary rd, XElement child, object value)
        {
            string key = XAttr(child, "Key");
            if (key != null)
            {
                rd[key] = value;
            }
            else if (value is Style style)
            {
                rd.Add(style);
            }
            else if (value is ResourceDictionary merged)
            {
                rd.MergedDictionaries.Add(merged);
            }
            else
            {
                XamlLoader.Warn("resource without x:Key: " + child.Name.LocalName);
            }
        }

        // Sets a property to value, or adds value to the collection the property holds.
        private void SetOrAdd(object obj, XElement el, XElement child, string name, object value)
        {
            Type type = obj.GetType();
            PropertyInfo pi = FindProperty(type, name);
            BindableProperty bp = FindBindable(type, name);
            object current = pi != null && pi.GetMethod != null ? pi.GetValue(obj) : bp != null && obj is BindableObject b ? b.GetValue(bp) : null;
            Type memberType = pi?.PropertyType ?? bp?.ReturnType ?? typeof(object);
            if (current is ResourceDictionary rd && !(value is ResourceDictionary))
            {
                AddResource(rd, child, value);
                return;
            }
            bool settable = (pi != null && pi.SetMethod != null) || (bp != null && !bp.IsReadOnly && obj is BindableObject);
            bool fits = memberType.IsInstanceOfType(value) || ((value is BindingBase || value is DynamicResource || value is string)
                && !(current is IEnumerable && !(current is string)));
            if (current != null && !(current is string) && (!fits || !settable) && TryAdd(current, value))
            {
                return;
            }
            if (current == null && !fits && !memberType.IsAbstract && !memberType.IsInterface && typeof(IEnumerable).IsAssignableFrom(memberType))
            {
                object list = Activator.CreateInstance(memberType);
                if (TryAdd(list, value))
                {
                    Assign(obj, bp, pi, memberType, list, el);
                    return;
                }
            }
            Assign(obj, bp, pi, memberType, value, el);
        }

        private static bool TryAdd(object collection, object value)
        {
            if (collection is IList list && !(collection is Array))
            {
                list.Add(value);
                return true;
            }
            MethodInfo add = collection.GetType().GetMethods().Concat(collection.GetType().GetInterfaces().SelectMany(i => i.GetMethods()))
                .FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            if (add == null)
            {
                return false;
            }
            add.Invoke(collection, new[] { value });
            return true;
        }

        private static string ContentPropertyName(Type type)
        {
            foreach (object a in type.GetCustomAttributes(true))
            {
                if (a.GetType().Name == "ContentPropertyAttribute" && a.GetType().GetProperty("Name")?.GetValue(a) is string name)
                {
                    return name;
                }
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                return null;
            }
            return ContentConventions.FirstOrDefault(n => FindProperty(type, n) != null);
        }

        // A DataTemplate's body is built again for each item, in its own name scope, with the page's resources in reach.
        private object Template(XElement el)
        {
            XElement body = el.Elements().First(c => !c.Name.LocalName.Contains(".") && !IsIgnored(c, c.Name.NamespaceName));
            List<object> captured = _ancestors.ToList();
            DataTemplate template = new DataTemplate(() =>
            {
                XamlBuilder builder = new XamlBuilder(_root, new NameScope(), this, captured.ToList());
                object content = builder.Build(body);
                if (content is BindableObject bindable)
                {
                    NameScope.SetNameScope(bindable, builder._scope);
                }
                builder.RunPending();
                return content == Skip ? null : content;
            });
            RegisterName(el, template);
            return template;
        }

        private void WireEvent(object obj, EventInfo ev, string handler)
        {
            MethodInfo method = null;
            for (Type t = _root.GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == handler).OrderBy(m => m.GetParameters().Length == 2 ? 0 : 1).FirstOrDefault();
            }
            Delegate d = method == null ? null : Delegate.CreateDelegate(ev.EventHandlerType, method.IsStatic ? null : _root, method, false);
            if (d == null)
            {
                XamlLoader.Warn("no handler " + handler + " for " + ev.Name);
                return;
            }
            ev.GetAddMethod(true).Invoke(obj, new object[] { d });
        }
    }
}
