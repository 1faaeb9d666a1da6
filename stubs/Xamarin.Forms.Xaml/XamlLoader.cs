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

        // Applies the XAML to root: the root element's attributes and children go to root, the other elements are created.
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

        /// <summary>
        /// A failure in this stub is printed only when JALDEZO_XAML_DEBUG is set to a non-empty
        /// value, and the element or assignment is then skipped while the load goes on; the
        /// Xamarin.Forms loader instead throws a XamlParseException, for example for a type it
        /// cannot find.
        /// </summary>
        internal static void Warn(string message)
        {
            if (Debug)
            {
                Console.Error.WriteLine("xaml: " + message);
            }
        }
    }

    // Thrown when {x:Reference} names an element not built yet; the assignment is tried again at the end of the load.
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
        internal const string Forms = "http://xamarin.com/schemas/2014/forms";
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
            XElement root = scope.Document?.Root ?? scope;
            string ignorable = (string)root.Attribute(XName.Get("Ignorable", Ignored[1]));
            return Ignored.Contains(ns) || (ignorable != null && ignorable.Split(' ').Any(p => p.Length > 0 && root.GetNamespaceOfPrefix(p)?.NamespaceName == ns));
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

        // Runs one assignment; a failure only skips it (and a forward x:Reference waits for the end of the load).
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
            if (name == null || obj == null || obj == Skip)
            {
                return;
            }
            _scope.RegisterName(name, obj);
            if (obj is Element element)
            {
                element.StyleId = string.IsNullOrEmpty(element.StyleId) ? name : element.StyleId;
            }
            else if (obj.GetType().GetProperty("Name") is PropertyInfo p && p.PropertyType == typeof(string) && p.CanWrite
                && string.IsNullOrEmpty((string)p.GetValue(obj)))
            {
                p.SetValue(obj, name);
            }
        }

        private object FindName(string name)
        {
            return _scope.FindByName(name) ?? _outer?.FindName(name);
        }

        // Creates the object an element stands for, with its attributes and children applied; Skip when it can't be made.
        private object Build(XElement el)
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
                    RegisterName(el, xv);
                    return xv;
                }
                if (local == "OnPlatform" || local == "OnIdiom")
                {
                    return Choose(el);
                }
                Type type = ResolveType(el.Name, XAttr(el, "TypeArguments"), el);
                if (type == null && (local == "StaticResource" || local == "DynamicResource"))
                {
                    return Extension(el.Name, el.Attributes().Select(a => new KeyValuePair<string, object>(a.Name.LocalName, a.Value)).ToList(), el, null, null);
                }
                if (type == null)
                {
                    // An element whose type cannot be resolved is dropped, along with its
                    // children, and the rest of the page still loads, unlike Xamarin.Forms, which
                    // throws a XamlParseException here.
                    XamlLoader.Warn("unknown type " + el.Name);
                    return Skip;
                }
                if (type == typeof(DataTemplate) && el.Elements().Any(c => !c.Name.LocalName.Contains(".")))
                {
                    return Template(el);
                }
                HashSet<string> consumed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                object obj = Create(type, el, consumed);
                if (obj != Skip)
                {
                    RegisterName(el, obj);
                    Apply(obj, el, consumed);
                }
                return obj;
            }
            catch (Exception ex) when (!(ex is PendingReferenceException))
            {
                XamlLoader.Warn("element " + el.Name.LocalName + ": " + (ex.InnerException ?? ex).Message);
                return Skip;
            }
        }

        // Default constructor, x:Arguments, x:FactoryMethod, or a constructor whose parameters attributes name (Style TargetType=...).
        private object Create(Type type, XElement el, HashSet<string> consumed)
        {
            XElement args = el.Elements().FirstOrDefault(c => IsX(c.Name.NamespaceName) && c.Name.LocalName == "Arguments");
            string factory = XAttr(el, "FactoryMethod");
            bool byName = args == null && factory == null;
            if (byName && (type.IsValueType || type == typeof(string)) && !el.HasElements && el.Value.Trim().Length > 0)
            {
                return ConvertString(el.Value, type, null, el, null);
            }
            if (byName && (type.IsValueType || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null))
            {
                return Activator.CreateInstance(type, true);
            }
            object[] values = args?.Elements().Select(Build).Where(v => v != Skip).ToArray() ?? new object[0];
            Dictionary<string, string> named = el.Attributes().Where(a => a.Name.Namespace == XNamespace.None)
                .GroupBy(a => a.Name.LocalName.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First().Value);
            IEnumerable<MethodBase> candidates = factory != null
                ? type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(m => m.Name == factory)
                : (IEnumerable<MethodBase>)type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (MethodBase m in candidates.OrderByDescending(c => c.GetParameters().Length))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] converted = !byName ? (ps.Length == values.Length ? ps.Select((p, i) => Convert(values[i], p.ParameterType, null, el, null)).ToArray() : null)
                    : ps.All(p => named.ContainsKey(p.Name.ToLowerInvariant()))
                        ? ps.Select(p => Value(named[p.Name.ToLowerInvariant()], p.ParameterType, el, null)).ToArray() : null;
                if (converted != null && !converted.Contains(Skip))
                {
                    consumed.UnionWith(byName ? ps.Select(p => p.Name) : new string[0]);
                    return m is ConstructorInfo ctor ? ctor.Invoke(converted) : m.Invoke(null, converted);
                }
            }
            XamlLoader.Warn("cannot create " + type.Name);
            return Skip;
        }

        // Applies the attributes, property elements and content of el to obj.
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
                    int dot = name.IndexOf('.');
                    if (!IsX(ns) && !IsIgnored(el, ns) && (dot > 0 || ns.Length == 0))
                    {
                        XName owner = dot < 0 ? null : XName.Get(name.Substring(0, dot), ns.Length > 0 ? ns : el.GetDefaultNamespace().NamespaceName);
                        Try(() => SetText(obj, el, owner, name.Substring(dot + 1), a.Value), name);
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
                    hasContent |= !local.Contains(".");
                    Try(() =>
                    {
                        if (local.Contains("."))
                        {
                            PropertyElement(obj, el, child);
                        }
                        else if (Build(child) is object value && value != Skip)
                        {
                            AddContent(obj, el, child, value);
                        }
                    }, local);
                }
                string text = string.Concat(el.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
                if (!hasContent && text.Length > 0 && !obj.GetType().IsValueType && !(obj is string) && ContentPropertyName(obj.GetType()) is string cp)
                {
                    Try(() => SetText(obj, el, null, cp, text), cp);
                }
            }
            finally
            {
                _ancestors.RemoveAt(_ancestors.Count - 1);
            }
        }

        // <Owner.Property>: a property of obj, or an attached property (Grid.RowDefinitions, VisualStateManager.VisualStateGroups).
        private void PropertyElement(object obj, XElement el, XElement child)
        {
            string local = child.Name.LocalName;
            int dot = local.IndexOf('.');
            XName owner = XName.Get(local.Substring(0, dot), child.Name.NamespaceName);
            string name = local.Substring(dot + 1);
            List<XElement> items = child.Elements().ToList();
            if (items.Count == 0)
            {
                if (child.Value.Trim().Length > 0)
                {
                    SetText(obj, el, owner, name, child.Value.Trim());
                }
                return;
            }
            Member member = FindMember(obj, el, owner, name);
            if (member == null)
            {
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
                        if (value != Skip)
                        {
                            SetOrAdd(member, item, value, el);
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
            string name = obj is ResourceDictionary ? null : ContentPropertyName(obj.GetType());
            if (obj is ResourceDictionary rd)
            {
                AddResource(rd, child, value);
            }
            else if (name != null)
            {
                SetOrAdd(FindMember(obj, el, null, name), child, value, el);
            }
            else if (!TryAdd(obj, value))
            {
                XamlLoader.Warn(obj.GetType().Name + " takes no content " + child.Name.LocalName);
            }
        }

        private static void AddResource(ResourceDictionary rd, XElement child, object value)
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

        // Sets the member to value, or adds value to the collection (or resource dictionary) the member holds.
        private void SetOrAdd(Member m, XElement child, object value, XElement el)
        {
            if (m == null)
            {
                return;
            }
            object current = m.Get();
            if (current is ResourceDictionary rd && !(value is ResourceDictionary))
            {
                AddResource(rd, child, value);
                return;
            }
            bool isList = current is IEnumerable && !(current is string);
            bool fits = m.Type.IsInstanceOfType(value) || (!isList && (value is BindingBase || value is DynamicResource || value is string));
            if (isList && (!fits || !m.CanSet) && TryAdd(current, value))
            {
                return;
            }
            if (current == null && !fits && !m.Type.IsAbstract && !m.Type.IsInterface && typeof(IEnumerable).IsAssignableFrom(m.Type))
            {
                object list = Activator.CreateInstance(m.Type);
                if (TryAdd(list, value))
                {
                    value = list;
                }
            }
            Assign(m, value, el);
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
            add?.Invoke(collection, new[] { value });
            return add != null;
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
            return typeof(IList).IsAssignableFrom(type) ? null : ContentConventions.FirstOrDefault(n => FindProperty(type, n) != null);
        }

        // A DataTemplate's body is built again for each item, in its own name scope, with the page's resources and names in reach.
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

        // Event="Handler": the root's method of that name, of any access.
        private void WireEvent(object obj, EventInfo ev, string handler)
        {
            MethodInfo method = Walk(_root.GetType(), t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
                | BindingFlags.Static | BindingFlags.DeclaredOnly).Where(m => m.Name == handler).OrderBy(m => m.GetParameters().Length == 2 ? 0 : 1).FirstOrDefault());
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
