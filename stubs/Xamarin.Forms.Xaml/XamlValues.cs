// Stand-in for Xamarin.Forms.Xaml: members, markup extensions, type lookup and value conversion for the XAML loader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;

namespace Xamarin.Forms.Xaml
{
    // A nested markup extension inside another one's arguments, evaluated when its value is needed.
    internal sealed class Markup
    {
        public Markup(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    internal sealed partial class XamlBuilder
    {
        private const BindingFlags AnyStatic = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
        private const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>();
        private static bool _loadedAll;

        // A settable thing of an object: its property (bindable or plain), its event, or an attached property Owner.Name.
        private sealed class Member
        {
            public object Obj;
            public string Name;
            public Type Type;
            public BindableProperty Bindable;
            public PropertyInfo Property;
            public MethodInfo Setter;
            public MethodInfo Getter;
            public EventInfo Event;

            public bool CanSet => Property?.SetMethod != null || Setter != null || (Bindable != null && !Bindable.IsReadOnly && Obj is BindableObject);

            public object Get()
            {
                return Property?.GetMethod != null ? Property.GetValue(Obj) : Bindable != null && Obj is BindableObject b ? b.GetValue(Bindable)
                    : Getter?.Invoke(null, new[] { Obj });
            }
        }

        // The first non-null answer of find over type and its base types.
        private static T Walk<T>(Type type, Func<Type, T> find) where T : class
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (find(t) is T found)
                {
                    return found;
                }
            }
            return null;
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            return Walk(type, t => t.GetProperties(AnyInstance).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0));
        }

        internal static BindableProperty FindBindable(Type type, string name)
        {
            return Walk(type, t => t.GetField(name + "Property", AnyStatic) is FieldInfo f && f.FieldType == typeof(BindableProperty) ? (BindableProperty)f.GetValue(null) : null);
        }

        private static EventInfo FindEvent(Type type, string name)
        {
            return Walk(type, t => t.GetEvent(name, AnyInstance));
        }

        private static bool IsMarkup(string text)
        {
            return text != null && text.TrimStart().StartsWith("{", StringComparison.Ordinal);
        }

        // The member name of obj, or the attached property owner.name when obj doesn't have it itself.
        private Member FindMember(object obj, XElement el, XName owner, string name)
        {
            Type type = obj.GetType();
            Type ownerType = owner == null ? null : ResolveType(owner, null, el);
            Member m = new Member { Obj = obj, Name = name };
            if (owner == null || ((ownerType == null || ownerType.IsInstanceOfType(obj))
                && (FindProperty(type, name) != null || FindBindable(type, name) != null || FindEvent(type, name) != null)))
            {
                m.Property = FindProperty(type, name);
                m.Bindable = FindBindable(type, name);
                m.Event = FindEvent(type, name);
                m.Type = m.Property?.PropertyType ?? m.Bindable?.ReturnType;
                if (name == "Value" && FindProperty(type, "Property") is PropertyInfo pp && pp.PropertyType == typeof(BindableProperty)
                    && pp.GetValue(obj) is BindableProperty target)
                {
                    m.Type = target.ReturnType;
                }
            }
            else if (ownerType != null)
            {
                MethodInfo[] methods = ownerType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                m.Bindable = FindBindable(ownerType, name);
                m.Setter = methods.FirstOrDefault(x => x.Name == "Set" + name && x.GetParameters().Length == 2);
                m.Getter = methods.FirstOrDefault(x => x.Name == "Get" + name && x.GetParameters().Length == 1);
                m.Type = m.Setter?.GetParameters()[1].ParameterType ?? m.Bindable?.ReturnType;
            }
            if (m.Type == null && m.Event == null)
            {
                // A name with no property, bindable property or event gives null in this stub, so
                // the attribute or property element is ignored; Xamarin.Forms throws a
                // XamlParseException for it instead.
                XamlLoader.Warn("no property " + (owner?.LocalName ?? type.Name) + "." + name);
                return null;
            }
            return m;
        }

        private void SetText(object obj, XElement el, XName owner, string name, string text)
        {
            Member m = FindMember(obj, el, owner, name);
            if (m?.Event != null && !IsMarkup(text))
            {
                WireEvent(obj, m.Event, text.Trim());
                return;
            }
            object value = m?.Type == null ? Skip : IsMarkup(text) ? Eval(text, el, obj, m.Type) : text;
            if (value != Skip)
            {
                Assign(m, value, el);
            }
        }

        private void Assign(Member m, object value, XElement el)
        {
            BindableObject bindable = m.Obj as BindableObject;
            if (m.Obj is Setter && (value is BindingBase || value is DynamicResource))
            {
                m.Property.SetValue(m.Obj, value);
                return;
            }
            if (value is BindingBase binding && !typeof(BindingBase).IsAssignableFrom(m.Type))
            {
                if (m.Bindable != null && bindable != null)
                {
                    bindable.SetBinding(m.Bindable, binding);
                }
                else
                {
                    XamlLoader.Warn("cannot bind " + m.Obj.GetType().Name + "." + m.Name);
                }
                return;
            }
            if (value is DynamicResource dynamic)
            {
                if (m.Bindable != null && m.Obj is Element element)
                {
                    element.SetDynamicResource(m.Bindable, dynamic.Key);
                    return;
                }
                value = Resource(dynamic.Key);
            }
            value = Convert(value, m.Type, (MemberInfo)m.Property ?? m.Getter, el, m.Obj);
            if (value == Skip)
            {
                return;
            }
            if (m.Bindable != null && bindable != null && !m.Bindable.IsReadOnly)
            {
                bindable.SetValue(m.Bindable, value);
            }
            else if (m.Property?.SetMethod != null)
            {
                m.Property.SetMethod.Invoke(m.Obj, new[] { value });
            }
            else if (m.Setter != null)
            {
                m.Setter.Invoke(null, new[] { m.Obj, value });
            }
            else
            {
                XamlLoader.Warn("read-only " + m.Obj.GetType().Name + "." + m.Name);
            }
        }

        // Type lookup by xmlns over every loaded assembly (assembly= is ignored).
        internal static Type ResolveType(XName name, string typeArgs, XElement scope)
        {
            string key = name + "|" + typeArgs;
            lock (TypeCache)
            {
                if (TypeCache.TryGetValue(key, out Type cached))
                {
                    return cached;
                }
            }
            string[] args = typeArgs?.Split(',').Select(a => a.Trim()).ToArray();
            Type found = Namespaces(name.NamespaceName).Select(ns => FindType(ns + "." + name.LocalName + (args != null ? "`" + args.Length : "")))
                .FirstOrDefault(t => t != null);
            if (found != null && args != null)
            {
                Type[] types = args.Select(a => ResolveTypeName(a, scope)).ToArray();
                found = types.Contains(null) ? null : found.MakeGenericType(types);
            }
            lock (TypeCache)
            {
                TypeCache[key] = found;
            }
            return found;
        }

        // "prefix:Name" (or "Name" in the default xmlns, or "prefix:Outer.Nested").
        internal static Type ResolveTypeName(string name, XElement scope)
        {
            name = name.Trim();
            int colon = name.IndexOf(':');
            XNamespace ns = colon < 0 ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(name.Substring(0, colon));
            string local = name.Substring(colon + 1);
            Type type = ns == null ? null : ResolveType(XName.Get(local, ns.NamespaceName), null, scope);
            int dot = local.LastIndexOf('.');
            return type ?? (ns == null || dot < 0 ? null
                : ResolveTypeName(name.Substring(0, colon + 1 + dot), scope)?.GetNestedType(local.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic));
        }

        private static IEnumerable<string> Namespaces(string xmlns)
        {
            if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal) || xmlns.StartsWith("using:", StringComparison.Ordinal))
            {
                string rest = xmlns.Substring(xmlns.IndexOf(':') + 1);
                return new[] { rest.Split(';')[0].Trim() };
            }
            switch (xmlns)
            {
                case Forms:
                    return new[] { "Xamarin.Forms", "Xamarin.Forms.Maps", "Xamarin.Forms.Shapes" };
                case "http://xamarin.com/schemas/2020/toolkit":
                    return new[] { "UI.Views", "Effects", "Behaviors", "Converters", "Markup", "ObjectModel", "Extensions" }.Select(s => "Xamarin.CommunityToolkit." + s);
                case "http://prismlibrary.com":
                    return new[] { "Prism.Mvvm", "Prism.Navigation", "Prism.Behaviors", "Prism.Navigation.Xaml", "Prism.Services.Dialogs", "Prism.Ioc" };
                case X2006:
                case X2009:
                    return new[] { "System" };
            }
            return new string[0];
        }

        private static Type FindType(string fullName)
        {
            while (true)
            {
                Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
                if (found != null || _loadedAll)
                {
                    return found;
                }
                // Assemblies load lazily: on the first miss, load the application's own ones from its folder.
                _loadedAll = true;
                string[] skip = { "System.", "Microsoft.", "netstandard", "mscorlib", "xunit", "testhost", "NuGet." };
                foreach (string name in Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Select(Path.GetFileNameWithoutExtension)
                    .Where(n => !skip.Any(s => n.StartsWith(s, StringComparison.OrdinalIgnoreCase))))
                {
                    try
                    {
                        Assembly.Load(new AssemblyName(name));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        // x: elements: x:String, x:Int32, x:Double, x:Boolean..., x:Null, x:Array, x:Static, x:Type, x:Reference.
        private object BuildX(XElement el)
        {
            string local = el.Name.LocalName;
            if (local == "Array")
            {
                Type itemType = ResolveTypeName((string)el.Attribute("Type") ?? "x:Object", el) ?? typeof(object);
                object[] items = el.Elements().Select(Build).Select(v => Convert(v, itemType, null, el, null)).Where(v => v != Skip).ToArray();
                Array array = Array.CreateInstance(itemType, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (local == "Null" || local == "Static" || local == "Type" || local == "Reference")
            {
                return Extension(el.Name, el.Attributes().Where(a => a.Name.Namespace == XNamespace.None)
                    .Select(a => new KeyValuePair<string, object>(a.Name.LocalName, a.Value)).ToList(), el, null, null);
            }
            Type type = ResolveType(el.Name, null, el);
            if (type == null)
            {
                XamlLoader.Warn("unknown x:" + local);
                return Skip;
            }
            return type == typeof(object) ? new object() : ConvertString(el.Value, type, null, el, null);
        }

        // <OnPlatform x:TypeArguments="T" Android="..."> or <On Platform="iOS, Android" Value="..."/> children; <OnIdiom Phone="..."> alike.
        private object Choose(XElement el)
        {
            string typeArgs = XAttr(el, "TypeArguments");
            Type type = typeArgs == null ? null : ResolveTypeName(typeArgs, el);
            string want = el.Name.LocalName == "OnPlatform" ? Device.RuntimePlatform : Device.Idiom.ToString();
            object value = (string)el.Attribute(want);
            foreach (XElement on in el.Elements().SelectMany(c => c.Name.LocalName == "On" ? new[] { c } : c.Elements()).Where(c => c.Name.LocalName == "On"))
            {
                if (value == null && ((string)on.Attribute("Platform") ?? "").Split(',').Any(p => p.Trim() == want))
                {
                    XElement body = on.Descendants().FirstOrDefault(d => !d.Name.LocalName.Contains("."));
                    value = (string)on.Attribute("Value") ?? (body != null ? Build(body) : on.Value);
                }
            }
            value = value ?? (string)el.Attribute("Default");
            if (value is string s)
            {
                value = IsMarkup(s) ? Eval(s, el, null, type) : s;
            }
            return value == null ? Skip : type != null ? Convert(value, type, null, el, null) : value;
        }

        private object Value(string text, Type type, XElement el, object target)
        {
            object v = IsMarkup(text) ? Eval(text, el, target, type) : text;
            return v is BindingBase || v is DynamicResource ? v : Convert(v, type, null, el, target);
        }

        private object Eval(string text, XElement el, object target, Type type)
        {
            text = text.Trim();
            if (text.StartsWith("{}", StringComparison.Ordinal))
            {
                return text.Substring(2);
            }
            Parse(text, out string name, out List<KeyValuePair<string, object>> args);
            int colon = name.IndexOf(':');
            XNamespace ns = colon < 0 ? el.GetDefaultNamespace() : el.GetNamespaceOfPrefix(name.Substring(0, colon)) ?? XNamespace.None;
            return Extension(XName.Get(name.Substring(colon + 1), ns.NamespaceName), args, el, target, type);
        }

        // Splits "{Name a, K=v, K2={Nested ...}, K3='quoted, text'}" into its name and arguments (key null: positional).
        private static void Parse(string text, out string name, out List<KeyValuePair<string, object>> args)
        {
            string body = text.Trim().Substring(1);
            body = body.EndsWith("}", StringComparison.Ordinal) ? body.Substring(0, body.Length - 1) : body;
            int i = body.IndexOfAny(new[] { ' ', '\t', '\r', '\n', ',' });
            name = i < 0 ? body.Trim() : body.Substring(0, i);
            args = new List<KeyValuePair<string, object>>();
            foreach (string item in i < 0 ? new List<string>() : SplitTop(body.Substring(i), ',', int.MaxValue))
            {
                List<string> kv = SplitTop(item, '=', 2);
                string v = kv[kv.Count - 1].Trim();
                bool quoted = v.Length > 1 && (v[0] == '\'' || v[0] == '"') && v[v.Length - 1] == v[0];
                if (kv.Count == 2 || v.Length > 0)
                {
                    args.Add(new KeyValuePair<string, object>(kv.Count == 2 ? kv[0].Trim() : null,
                        quoted ? v.Substring(1, v.Length - 2) : v.StartsWith("{", StringComparison.Ordinal) ? new Markup(v) : (object)v));
                }
            }
        }

        // Splits text at sep outside braces and quotes, into at most max parts.
        private static List<string> SplitTop(string text, char sep, int max)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                quote = quote != '\0' ? (c == quote ? '\0' : quote) : (c == '\'' || c == '"') && depth == 0 ? c : '\0';
                depth += quote != '\0' ? 0 : c == '{' ? 1 : c == '}' ? -1 : 0;
                if (quote == '\0' && depth == 0 && c == sep && parts.Count < max - 1)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        private string ArgText(List<KeyValuePair<string, object>> args, string key, XElement el)
        {
            object raw = args.FirstOrDefault(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase)).Value ?? args.FirstOrDefault(a => a.Key == null).Value;
            return raw is Markup m ? Eval(m.Text, el, null, typeof(string)) as string : (string)raw;
        }

        private object Extension(XName name, List<KeyValuePair<string, object>> args, XElement el, object target, Type type)
        {
            string local = name.LocalName;
            bool x = IsX(name.NamespaceName) || name.NamespaceName == Forms;
            switch (x ? local : "")
            {
                case "Null":
                    return null;
                case "Type":
                    return ResolveTypeName(ArgText(args, "TypeName", el), el) ?? Skip;
                case "Static":
                    return Static(ArgText(args, "Member", el), el);
                case "Reference":
                    string refName = ArgText(args, "Name", el);
                    return FindName(refName) ?? throw new PendingReferenceException(refName);
            }
            switch (local)
            {
                case "Binding":
                case "TemplateBinding":
                    Binding binding = new Binding(".");
                    args.ForEach(a => SetNamed(binding, a.Key ?? "Path", a.Value, el));
                    return binding;
                case "StaticResource":
                    return Resource(ArgText(args, "Key", el));
                case "DynamicResource":
                    return new DynamicResource(ArgText(args, "Key", el));
                case "OnPlatform":
                case "OnIdiom":
                    string want = local == "OnPlatform" ? Device.RuntimePlatform : Device.Idiom.ToString();
                    object raw = args.FirstOrDefault(a => string.Equals(a.Key, want, StringComparison.OrdinalIgnoreCase)).Value
                        ?? args.FirstOrDefault(a => a.Key == "Default" || a.Key == null).Value;
                    object value = raw is Markup m ? Eval(m.Text, el, target, type) : raw;
                    return raw == null ? Skip : type != null ? Convert(value, type, null, el, target) : value;
            }
            Type extType = ResolveType(XName.Get(local + "Extension", name.NamespaceName), null, el) ?? ResolveType(name, null, el);
            if (extType == null)
            {
                XamlLoader.Warn("unknown markup extension " + name.LocalName);
                return Skip;
            }
            object[] positional = args.Where(a => a.Key == null).Select(a => a.Value is Markup pm ? Eval(pm.Text, el, null, null) : a.Value).ToArray();
            ConstructorInfo ctor = extType.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == positional.Length);
            object ext = ctor == null ? Activator.CreateInstance(extType, true)
                : ctor.Invoke(ctor.GetParameters().Select((p, i) => Convert(positional[i], p.ParameterType, null, el, null)).ToArray());
            args.Where(a => a.Key != null).ToList().ForEach(a => SetNamed(ext, a.Key, a.Value, el));
            if (!(ext is IMarkupExtension extension))
            {
                return ext;
            }
            XamlServiceProvider services = new XamlServiceProvider();
            SimpleValueTargetProvider provider = new SimpleValueTargetProvider(target, type, _root);
            services.Add(typeof(IProvideValueTarget), provider);
            services.Add(typeof(IRootObjectProvider), provider);
            return extension.ProvideValue(services);
        }

        private void SetNamed(object obj, string key, object raw, XElement el)
        {
            PropertyInfo pi = FindProperty(obj.GetType(), key);
            object value = pi == null ? Skip : Convert(raw is Markup m ? Eval(m.Text, el, obj, pi.PropertyType) : raw, pi.PropertyType, pi, el, obj);
            if (value != Skip)
            {
                pi.SetValue(obj, value);
            }
        }

        // {x:Static prefix:Type.Member}: a static field, constant or property, public or not.
        private static object Static(string member, XElement el)
        {
            int dot = member.LastIndexOf('.');
            string name = member.Substring(dot + 1);
            MemberInfo found = Walk(dot > 0 ? ResolveTypeName(member.Substring(0, dot), el) : null,
                t => (MemberInfo)t.GetField(name, AnyStatic) ?? t.GetProperty(name, AnyStatic));
            if (found == null)
            {
                XamlLoader.Warn("x:Static " + member + " not found");
            }
            return found is FieldInfo f ? f.GetValue(null) : found is PropertyInfo p ? p.GetValue(null) : Skip;
        }

        // {StaticResource key}: the resources of the elements being built (innermost first), the root's parents, then the application's.
        private object Resource(string key)
        {
            for (int i = _ancestors.Count - 1; i >= 0; i--)
            {
                object a = _ancestors[i];
                ResourceDictionary rd = a as ResourceDictionary ?? (a as VisualElement)?.Resources ?? (a as Application)?.Resources;
                if (rd != null && rd.TryGetValue(key, out object value))
                {
                    return value;
                }
            }
            if (_root is Element element && element.TryGetResource(key, out object found))
            {
                return found;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out found))
            {
                return found;
            }
            // A missing key yields Skip, so the target keeps its current value; the StaticResource
            // extension of Xamarin.Forms throws a XamlParseException when the key is not found.
            XamlLoader.Warn("resource not found: " + key);
            return Skip;
        }

        // Setter/Trigger Property="Name": found on TargetName's element, the nearest TargetType, or the element being styled.
        private BindableProperty SetterProperty(string name, XElement el)
        {
            int dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                Type owner = ResolveTypeName(name.Substring(0, dot), el);
                return owner == null ? null : FindBindable(owner, name.Substring(dot + 1));
            }
            string targetName = (string)el.Attribute("TargetName");
            XElement te = targetName == null ? null : el.Document?.Descendants().FirstOrDefault(d => XAttr(d, "Name") == targetName);
            Type type = te == null ? null : ResolveType(te.Name, XAttr(te, "TypeArguments"), te);
            for (int i = _ancestors.Count - 1; i >= 0 && type == null; i--)
            {
                object a = _ancestors[i];
                type = FindProperty(a.GetType(), "TargetType") is PropertyInfo tp && tp.PropertyType == typeof(Type) ? tp.GetValue(a) as Type
                    : a is VisualElement ? a.GetType() : null;
            }
            return type == null ? null : FindBindable(type, name);
        }

        private object Convert(object value, Type type, MemberInfo member, XElement el, object target)
        {
            if (value == Skip || value == null || type == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string s)
            {
                return ConvertString(s, type, member, el, target);
            }
            Type u = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (u == typeof(string) || u.IsEnum || (value is IConvertible && typeof(IConvertible).IsAssignableFrom(u)))
                {
                    return u.IsEnum ? Enum.ToObject(u, value) : System.Convert.ChangeType(value, u, CultureInfo.InvariantCulture);
                }
                MethodInfo op = u.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .FirstOrDefault(m => m.Name == "op_Implicit" && u.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (op != null)
                {
                    return op.Invoke(null, new[] { value });
                }
            }
            catch (Exception)
            {
            }
            XamlLoader.Warn("cannot convert " + value.GetType().Name + " to " + type.Name);
            return Skip;
        }

        // Text to a value: a [TypeConverter] on the property or its type wins; then enums (flags "A,B"), Type, BindableProperty,
        // numbers (or NamedSize names), TimeSpan, Uri, static members by name (Color.Red, LayoutOptions.Center), FromHex/Parse/implicit
        // operators, and constructors of doubles ("1,2,3,4").
        private object ConvertString(string s, Type type, MemberInfo member, XElement el, object target)
        {
            Type u = Nullable.GetUnderlyingType(type);
            if (type == typeof(string) || type == typeof(object) || (u != null && s.Trim().Length == 0))
            {
                return u != null ? null : s;
            }
            type = u ?? type;
            string v = s.Trim();
            try
            {
                foreach (object a in (member?.GetCustomAttributes(true) ?? new object[0]).Concat(type.GetCustomAttributes(true)).Where(a => a.GetType().Name == "TypeConverterAttribute"))
                {
                    Type converterType = a.GetType().GetProperties().Where(p => p.Name != "TypeId").Select(p => p.GetValue(a))
                        .Select(o => o as Type ?? (o is string n && n.Length > 0 ? Type.GetType(n) : null)).FirstOrDefault(o => o != null);
                    if (converterType?.GetMethod("ConvertFromInvariantString", new[] { typeof(string) }) is MethodInfo convert)
                    {
                        return convert.Invoke(Activator.CreateInstance(converterType), new object[] { v });
                    }
                }
                if (type.IsEnum)
                {
                    return Enum.ToObject(type, v.Split(',', '|').Select(p => p.Trim()).Aggregate(0L, (bits, p) => bits | System.Convert.ToInt64(Enum.Parse(type, p.Substring(p.LastIndexOf('.') + 1), true))));
                }
                if (type == typeof(Type) || type == typeof(BindableProperty))
                {
                    return (type == typeof(Type) ? ResolveTypeName(v, el) : (object)SetterProperty(v, el)) ?? Skip;
                }
                if (type == typeof(char))
                {
                    return s.Length > 0 ? s[0] : '\0';
                }
                if (type.IsPrimitive || type == typeof(decimal))
                {
                    object number = double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double _)
                        || !Enum.TryParse(v.Replace("NamedSize.", ""), true, out NamedSize size) ? v : (object)Device.GetNamedSize(size, target?.GetType() ?? typeof(Label));
                    return System.Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                }
                if (type == typeof(TimeSpan) || type == typeof(DateTime) || type == typeof(Uri))
                {
                    return type == typeof(Uri) ? new Uri(v, UriKind.RelativeOrAbsolute) : type == typeof(TimeSpan)
                        ? (object)TimeSpan.Parse(v, CultureInfo.InvariantCulture) : DateTime.Parse(v, CultureInfo.InvariantCulture);
                }
                object byName = type.GetMember(v, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)
                    .Select(m => m is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)m).GetValue(null)).FirstOrDefault(type.IsInstanceOfType);
                if (byName != null)
                {
                    return byName;
                }
                MethodInfo parse = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                    (m.Name == "op_Implicit" || m.Name == "Parse" || (m.Name == "FromHex" && v.StartsWith("#", StringComparison.Ordinal)))
                    && type.IsAssignableFrom(m.ReturnType) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
                if (parse != null)
                {
                    return parse.Invoke(null, new object[] { v });
                }
                double[] numbers = v.Split(',').Select(p => p.Trim().Equals("AutoSize", StringComparison.OrdinalIgnoreCase) ? -1
                    : double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == numbers.Length && c.GetParameters().All(p => p.ParameterType == typeof(double)));
                if (ctor != null && !numbers.Any(double.IsNaN))
                {
                    return ctor.Invoke(numbers.Cast<object>().ToArray());
                }
            }
            catch (Exception ex)
            {
                XamlLoader.Warn("cannot convert '" + s + "' to " + type.Name + ": " + (ex.InnerException ?? ex).Message);
                return Skip;
            }
            XamlLoader.Warn("cannot convert '" + s + "' to " + type.Name);
            return Skip;
        }
    }
}
