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

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperties(AnyInstance).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
                if (p != null)
                {
                    return p;
                }
            }
            return null;
        }

        internal static BindableProperty FindBindable(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.GetField(name + "Property", AnyStatic) is FieldInfo f && f.FieldType == typeof(BindableProperty))
                {
                    return (BindableProperty)f.GetValue(null);
                }
            }
            return null;
        }

        private static EventInfo FindEvent(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                EventInfo e = t.GetEvent(name, AnyInstance);
                if (e != null)
                {
                    return e;
                }
            }
            return null;
        }

        private static bool IsMarkup(string text)
        {
            return text != null && text.TrimStart().StartsWith("{", StringComparison.Ordinal);
        }

        private void SetMember(object obj, XElement el, string name, string text, bool fromText)
        {
            Type type = obj.GetType();
            if (!IsMarkup(text) && FindEvent(type, name) is EventInfo ev)
            {
                WireEvent(obj, ev, text.Trim());
                return;
            }
            PropertyInfo pi = FindProperty(type, name);
            BindableProperty bp = FindBindable(type, name);
            if (pi == null && bp == null)
            {
                XamlLoader.Warn("no property " + type.Name + "." + name);
                return;
            }
            Type memberType = pi?.PropertyType ?? bp.ReturnType;
            if (name == "Value" && FindProperty(type, "Property") is PropertyInfo pp && pp.PropertyType == typeof(BindableProperty)
                && pp.GetValue(obj) is BindableProperty target)
            {
                memberType = target.ReturnType;
            }
            object value = IsMarkup(text) ? Eval(text, el, obj, memberType) : text;
            if (value != Skip)
            {
                Assign(obj, bp, pi, memberType, value, el);
            }
        }

        private object Value(string text, Type type, MemberInfo member, XElement el, object target)
        {
            object v = IsMarkup(text) ? Eval(text, el, target, type) : text;
            return v is BindingBase || v is DynamicResource ? v : Convert(v, type, member, el, target);
        }

        private void Assign(object obj, BindableProperty bp, PropertyInfo pi, Type memberType, object value, XElement el)
        {
            BindableObject bindable = obj as BindableObject;
            if (obj is Setter && (value is BindingBase || value is DynamicResource))
            {
                pi.SetValue(obj, value);
                return;
            }
            if (value is BindingBase binding && !typeof(BindingBase).IsAssignableFrom(memberType))
            {
                if (bp != null && bindable != null)
                {
                    bindable.SetBinding(bp, binding);
                }
                else
                {
                    XamlLoader.Warn("cannot bind " + obj.GetType().Name + "." + pi?.Name);
                }
                return;
            }
            if (value is DynamicResource dynamic)
            {
                if (bp != null && obj is Element element)
                {
                    element.SetDynamicResource(bp, dynamic.Key);
                    return;
                }
                value = Resource(dynamic.Key);
            }
            value = Convert(value, memberType, pi, el, obj);
            if (value == Skip)
            {
                return;
            }
            if (bp != null && bindable != null && !bp.IsReadOnly)
            {
                bindable.SetValue(bp, value);
            }
            else if (pi?.SetMethod != null)
            {
                pi.SetMethod.Invoke(obj, new[] { value });
            }
            else
            {
                XamlLoader.Warn("read-only " + obj.GetType().Name + "." + pi?.Name);
            }
        }

        private static Type AttachedType(Type owner, string prop, out BindableProperty bp, out MethodInfo setter)
        {
            bp = FindBindable(owner, prop);
            setter = owner.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .FirstOrDefault(m => m.Name == "Set" + prop && m.GetParameters().Length == 2);
            return setter?.GetParameters()[1].ParameterType ?? bp?.ReturnType;
        }

        private void SetAttached(object obj, XElement el, XName ownerName, string prop, string text, bool fromText)
        {
            Type owner = ResolveType(ownerName, null, el);
            if (owner != null && owner.IsInstanceOfType(obj) && (FindProperty(obj.GetType(), prop) != null || FindEvent(obj.GetType(), prop) != null))
            {
                SetMember(obj, el, prop, text, true);
                return;
            }
            if (owner == null)
            {
                XamlLoader.Warn("unknown attached property owner " + ownerName.LocalName);
                return;
            }
            Type valueType = AttachedType(owner, prop, out BindableProperty bp, out MethodInfo setter);
            if (valueType == null)
            {
                XamlLoader.Warn("unknown attached property " + ownerName.LocalName + "." + prop);
                return;
            }
            object value = IsMarkup(text) ? Eval(text, el, obj, valueType) : text;
            if (value != Skip)
            {
                AssignAttached(obj, bp, setter, valueType, value, el);
            }
        }

        private void SetAttachedOrAdd(object obj, XElement el, XName ownerName, string prop, XElement item, object value)
        {
            Type owner = ResolveType(ownerName, null, el);
            if (owner == null)
            {
                XamlLoader.Warn("unknown attached property owner " + ownerName.LocalName);
                return;
            }
            Type valueType = AttachedType(owner, prop, out BindableProperty bp, out MethodInfo setter);
            if (valueType == null)
            {
                XamlLoader.Warn("unknown attached property " + ownerName.LocalName + "." + prop);
                return;
            }
            if (!valueType.IsInstanceOfType(value) && !(value is BindingBase) && !(value is string))
            {
                object current = bp != null && obj is BindableObject b ? b.GetValue(bp)
                    : owner.GetMethod("Get" + prop, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, new[] { obj });
                if (current == null && !valueType.IsAbstract && !valueType.IsInterface && typeof(System.Collections.IEnumerable).IsAssignableFrom(valueType))
                {
                    current = Activator.CreateInstance(valueType);
                    AssignAttached(obj, bp, setter, valueType, current, el);
                }
                if (current != null && TryAdd(current, value))
                {
                    return;
                }
            }
            AssignAttached(obj, bp, setter, valueType, value, el);
        }

        private void AssignAttached(object obj, BindableProperty bp, MethodInfo setter, Type valueType, object value, XElement el)
        {
            BindableObject bindable = obj as BindableObject;
            if (value is BindingBase binding && bp != null && bindable != null)
            {
                bindable.SetBinding(bp, binding);
                return;
            }
            if (value is DynamicResource dynamic)
            {
                if (bp != null && obj is Element element)
                {
                    element.SetDynamicResource(bp, dynamic.Key);
                    return;
                }
                value = Resource(dynamic.Key);
            }
            value = Convert(value, valueType, setter, el, obj);
            if (value == Skip)
            {
                return;
            }
            if (bp != null && bindable != null)
            {
                bindable.SetValue(bp, value);
            }
            else if (setter != null && setter.GetParameters()[0].ParameterType.IsInstanceOfType(obj))
            {
                setter.Invoke(null, new[] { obj, value });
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
            Type found = null;
            foreach (string ns in Namespaces(name.NamespaceName))
            {
                found = FindType(ns + "." + name.LocalName + (args != null ? "`" + args.Length : ""));
                if (found != null)
                {
                    break;
                }
            }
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

        internal static Type ResolveTypeName(string name, XElement scope)
        {
            name = name.Trim();
            int colon = name.IndexOf(':');
            XNamespace ns = colon < 0 ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(name.Substring(0, colon));
            if (ns == null)
            {
                return null;
            }
            string local = name.Substring(colon + 1);
            Type type = ResolveType(XName.Get(local, ns.NamespaceName), null, scope);
            int dot = local.LastIndexOf('.');
            if (type == null && dot > 0)
            {
                type = ResolveTypeName(name.Substring(0, colon + 1 + dot), scope)?.GetNestedType(local.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic);
            }
            return type;
        }

        private static IEnumerable<string> Namespaces(string xmlns)
        {
            if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal) || xmlns.StartsWith("using:", StringComparison.Ordinal))
            {
                string rest = xmlns.Substring(xmlns.IndexOf(':') + 1);
                int semi = rest.IndexOf(';');
                return new[] { (semi < 0 ? rest : rest.Substring(0, semi)).Trim() };
            }
            switch (xmlns)
            {
                case "http://xamarin.com/schemas/2014/forms":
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
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = asm.GetType(fullName, false);
                    if (t != null)
                    {
                        return t;
                    }
                }
                if (_loadedAll)
                {
                    return null;
                }
                // Assemblies load lazily: on the first miss, load the application's own ones from its folder.
                _loadedAll = true;
                string[] skip = { "System.", "Microsoft.", "netstandard", "mscorlib", "xunit", "testhost", "NuGet." };
                foreach (string path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string name = Path.GetFileNameWithoutExtension(path);
                    if (!skip.Any(s => name.StartsWith(s, StringComparison.OrdinalIgnoreCase)))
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
        }

        // x: elements: x:String, x:Int32, x:Double, x:Boolean..., x:Null, x:Array, x:Static, x:Type, x:Reference.
        private object BuildX(XElement el)
        {
            string local = el.Name.LocalName;
            if (local == "Null")
            {
                return null;
            }
            if (local == "Array")
            {
                Type itemType = ResolveTypeName((string)el.Attribute("Type") ?? "x:Object", el) ?? typeof(object);
                object[] items = el.Elements().Select(Build).Where(v => v != Skip).Select(v => Convert(v, itemType, null, el, null)).Where(v => v != Skip).ToArray();
                Array array = Array.CreateInstance(itemType, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (local == "Static" || local == "Type" || local == "Reference")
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

        // <OnPlatform x:TypeArguments="T" Android="..."> / <On Platform="iOS, Android" Value="..."/> and <OnIdiom ...>.
        private object Choose(XElement el)
        {
            string typeArgs = XAttr(el, "TypeArguments");
            Type type = typeArgs == null ? null : ResolveTypeName(typeArgs, el);
            string want = el.Name.LocalName == "OnPlatform" ? Device.RuntimePlatform : Device.Idiom.ToString();
            object chosen = Skip;
            object fallback = Skip;
            foreach (XAttribute a in el.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
            {
                if (a.Name.LocalName.Equals(want, StringComparison.OrdinalIgnoreCase))
                {
                    chosen = a.Value;
                }
                else if (a.Name.LocalName == "Default")
                {
                    fallback = a.Value;
                }
            }
            foreach (XElement child in el.Elements().SelectMany(c => c.Name.LocalName.Contains(".") && !c.Name.LocalName.EndsWith(".Platforms") ? new[] { c } : c.Elements().Prepend(c)))
            {
                string local = child.Name.LocalName;
                bool match = local == "On" ? ((string)child.Attribute("Platform") ?? "").Split(',').Any(p => p.Trim().Equals(want, StringComparison.OrdinalIgnoreCase))
                    : local.EndsWith("." + want, StringComparison.OrdinalIgnoreCase);
                if (match && chosen == Skip)
                {
                    XElement body = child.Elements().FirstOrDefault(c => !c.Name.LocalName.EndsWith(".Value")) ?? child.Elements().FirstOrDefault()?.Elements().FirstOrDefault();
                    chosen = (string)child.Attribute("Value") ?? (body != null ? Build(body) : child.Value);
                }
            }
            object value = chosen != Skip ? chosen : fallback;
            if (value is string s)
            {
                object v = IsMarkup(s) ? Eval(s, el, null, type) : s;
                return type != null ? Convert(v, type, null, el, null) : v;
            }
            return value;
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
            string body = text.Substring(1, text.Length - (text.EndsWith("}", StringComparison.Ordinal) ? 2 : 1)).Trim();
            int i = 0;
            while (i < body.Length && !char.IsWhiteSpace(body[i]) && body[i] != ',')
            {
                i++;
            }
            name = body.Substring(0, i);
            args = new List<KeyValuePair<string, object>>();
            while (i < body.Length)
            {
                StringBuilder sb = new StringBuilder();
                string key = null;
                int depth = 0;
                char quote = '\0';
                bool quoted = false;
                for (; i < body.Length; i++)
                {
                    char c = body[i];
                    if (quote != '\0')
                    {
                        if (c == quote)
                        {
                            quote = '\0';
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        continue;
                    }
                    if (c == ',' && depth == 0)
                    {
                        i++;
                        break;
                    }
                    if (quoted && char.IsWhiteSpace(c))
                    {
                        continue;
                    }
                    if (c == '\\' && i + 1 < body.Length)
                    {
                        sb.Append(body[++i]);
                        continue;
                    }
                    if ((c == '\'' || c == '"') && depth == 0 && sb.ToString().Trim().Length == 0)
                    {
                        sb.Clear();
                        quote = c;
                        quoted = true;
                        continue;
                    }
                    if (c == '=' && depth == 0 && key == null)
                    {
                        key = sb.ToString().Trim();
                        sb.Clear();
                        continue;
                    }
                    depth += c == '{' ? 1 : c == '}' ? -1 : 0;
                    sb.Append(c);
                }
                string v = quoted ? sb.ToString() : sb.ToString().Trim();
                if (key != null || v.Length > 0 || quoted)
                {
                    args.Add(new KeyValuePair<string, object>(key, !quoted && v.StartsWith("{", StringComparison.Ordinal) ? new Markup(v) : (object)v));
                }
            }
        }

        private static object Arg(List<KeyValuePair<string, object>> args, string key)
        {
            return args.FirstOrDefault(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase)).Value ?? args.FirstOrDefault(a => a.Key == null).Value;
        }

        private string ArgText(List<KeyValuePair<string, object>> args, string key, XElement el)
        {
            object raw = Arg(args, key);
            return raw is Markup m ? Eval(m.Text, el, null, typeof(string)) as string : (string)raw;
        }

        private object Extension(XName name, List<KeyValuePair<string, object>> args, XElement el, object target, Type type)
        {
            string local = name.LocalName;
            if (IsX(name.NamespaceName) || name.NamespaceName == "http://xamarin.com/schemas/2014/forms")
            {
                switch (local)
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
            }
            switch (local)
            {
                case "Binding":
                case "TemplateBinding":
                    Binding binding = new Binding(".");
                    foreach (KeyValuePair<string, object> a in args)
                    {
                        SetNamed(binding, a.Key ?? "Path", a.Value, el);
                    }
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
            foreach (KeyValuePair<string, object> a in args.Where(a => a.Key != null))
            {
                SetNamed(ext, a.Key, a.Value, el);
            }
            if (!(ext is IMarkupExtension me))
            {
                return ext;
            }
            XamlServiceProvider services = new XamlServiceProvider();
            SimpleValueTargetProvider provider = new SimpleValueTargetProvider(target, type, _root);
            services.Add(typeof(IProvideValueTarget), provider);
            services.Add(typeof(IRootObjectProvider), provider);
            return me.ProvideValue(services);
        }

        private void SetNamed(object obj, string key, object raw, XElement el)
        {
            PropertyInfo pi = FindProperty(obj.GetType(), key);
            if (pi == null)
            {
                XamlLoader.Warn("no property " + obj.GetType().Name + "." + key);
                return;
            }
            object value = Convert(raw is Markup m ? Eval(m.Text, el, obj, pi.PropertyType) : raw, pi.PropertyType, pi, el, obj);
            if (value != Skip)
            {
                pi.SetValue(obj, value);
            }
        }

        private static object Static(string member, XElement el)
        {
            int dot = member.LastIndexOf('.');
            Type type = dot > 0 ? ResolveTypeName(member.Substring(0, dot), el) : null;
            string name = member.Substring(dot + 1);
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.GetField(name, AnyStatic) is FieldInfo f)
                {
                    return f.GetValue(null);
                }
                if (t.GetProperty(name, AnyStatic) is PropertyInfo p)
                {
                    return p.GetValue(null);
                }
            }
            XamlLoader.Warn("x:Static " + member + " not found");
            return Skip;
        }

        // {StaticResource key}: the resources of the elements being built (innermost first), the root's, then the application's.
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
            Type type = null;
            string targetName = (string)el.Attribute("TargetName");
            XElement te = targetName == null ? null : el.Document?.Descendants().FirstOrDefault(d => XAttr(d, "Name") == targetName);
            if (te != null)
            {
                type = ResolveType(te.Name, XAttr(te, "TypeArguments"), te);
            }
            for (int i = _ancestors.Count - 1; i >= 0 && type == null; i--)
            {
                object a = _ancestors[i];
                if (FindProperty(a.GetType(), "TargetType") is PropertyInfo tp && tp.PropertyType == typeof(Type) && tp.GetValue(a) is Type tt)
                {
                    type = tt;
                }
                else if (a is VisualElement)
                {
                    type = a.GetType();
                }
            }
            return type == null ? null : FindBindable(type, name);
        }

        internal object Convert(object value, Type type, MemberInfo member, XElement el, object target)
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
                if (u == typeof(string))
                {
                    return System.Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                if (u.IsEnum)
                {
                    return Enum.ToObject(u, value);
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(u))
                {
                    return System.Convert.ChangeType(value, u, CultureInfo.InvariantCulture);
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

        internal object ConvertString(string s, Type type, MemberInfo member, XElement el, object target)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return s;
            }
            Type u = Nullable.GetUnderlyingType(type);
            if (u != null)
            {
                if (s.Trim().Length == 0)
                {
                    return null;
                }
                type = u;
            }
            string v = s.Trim();
            try
            {
                object converted = ByConverterAttribute(member, type, v);
                if (converted != Skip)
                {
                    return converted;
                }
                if (type.IsEnum)
                {
                    long bits = 0;
                    foreach (string part in v.Split(',', '|'))
                    {
                        bits |= System.Convert.ToInt64(Enum.Parse(type, part.Trim().Substring(part.Trim().LastIndexOf('.') + 1), true));
                    }
                    return Enum.ToObject(type, bits);
                }
                if (type == typeof(Type))
                {
                    return ResolveTypeName(v, el) ?? Skip;
                }
                if (type == typeof(BindableProperty))
                {
                    return SetterProperty(v, el) ?? Skip;
                }
                if (type == typeof(char))
                {
                    return s.Length > 0 ? s[0] : '\0';
                }
                if (type.IsPrimitive || type == typeof(decimal))
                {
                    if ((type == typeof(double) || type == typeof(float)) && Enum.TryParse(v.Replace("NamedSize.", ""), true, out NamedSize size)
                        && !double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double _))
                    {
                        return System.Convert.ChangeType(Device.GetNamedSize(size, target?.GetType() ?? typeof(Label)), type, CultureInfo.InvariantCulture);
                    }
                    return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
                }
                if (type == typeof(TimeSpan))
                {
                    return TimeSpan.Parse(v, CultureInfo.InvariantCulture);
                }
                if (type == typeof(DateTime))
                {
                    return DateTime.Parse(v, CultureInfo.InvariantCulture);
                }
                if (type == typeof(Uri))
                {
                    return new Uri(v, UriKind.RelativeOrAbsolute);
                }
                if (type == typeof(GridLength))
                {
                    return v.Equals("auto", StringComparison.OrdinalIgnoreCase) ? GridLength.Auto : v.EndsWith("*", StringComparison.Ordinal)
                        ? new GridLength(v.Length == 1 ? 1 : double.Parse(v.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star)
                        : new GridLength(double.Parse(v, CultureInfo.InvariantCulture));
                }
                if (type.Name.EndsWith("DefinitionCollection", StringComparison.Ordinal))
                {
                    object list = Activator.CreateInstance(type);
                    MethodInfo add = type.GetMethods().First(m => m.Name == "Add" && m.GetParameters().Length == 1);
                    Type itemType = add.GetParameters()[0].ParameterType;
                    foreach (string part in v.Split(','))
                    {
                        object item = Activator.CreateInstance(itemType);
                        (itemType.GetProperty("Height") ?? itemType.GetProperty("Width")).SetValue(item, ConvertString(part, typeof(GridLength), null, el, null));
                        add.Invoke(list, new[] { item });
                    }
                    return list;
                }
                if (typeof(ImageSource).IsAssignableFrom(type))
                {
                    ImageSource source = v.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || v.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                        ? ImageSource.FromUri(new Uri(v)) : ImageSource.FromFile(v);
                    return type.IsInstanceOfType(source) ? source : Skip;
                }
                object named = type.GetMember(v, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)
                    .Select(m => m is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)m).GetValue(null)).FirstOrDefault(type.IsInstanceOfType);
                if (named != null)
                {
                    return named;
                }
                MethodInfo parse = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                    (m.Name == "op_Implicit" || m.Name == "Parse" || (m.Name == "FromHex" && v.StartsWith("#", StringComparison.Ordinal)))
                    && type.IsAssignableFrom(m.ReturnType) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
                if (parse != null)
                {
                    return parse.Invoke(null, new object[] { v });
                }
                string[] parts = v.Split(',');
                double[] numbers = parts.Select(p => p.Trim().Equals("AutoSize", StringComparison.OrdinalIgnoreCase) ? -1
                    : double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == parts.Length && c.GetParameters().All(p => p.ParameterType == typeof(double)));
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

        // A [TypeConverter] on the property or on its type wins.
        private static object ByConverterAttribute(MemberInfo member, Type type, string value)
        {
            IEnumerable<object> attributes = (member?.GetCustomAttributes(true) ?? new object[0]).Concat(type.GetCustomAttributes(true));
            foreach (object a in attributes.Where(a => a.GetType().Name == "TypeConverterAttribute"))
            {
                Type converterType = a.GetType().GetProperties().Where(p => p.Name != "TypeId").Select(p => p.GetValue(a))
                    .Select(x => x as Type ?? (x is string n && n.Length > 0 ? Type.GetType(n) : null)).FirstOrDefault(x => x != null);
                MethodInfo convert = converterType?.GetMethod("ConvertFromInvariantString", new[] { typeof(string) });
                if (convert != null)
                {
                    return convert.Invoke(Activator.CreateInstance(converterType), new object[] { value });
                }
            }
            return Skip;
        }
    }
}
