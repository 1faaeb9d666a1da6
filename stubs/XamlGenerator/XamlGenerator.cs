// Stand-in for the Xamarin.Forms XAML build task: writes InitializeComponent() and the x:Name fields of each page, and fails the
// build on an element type that no referenced assembly holds (as XamlC does).
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace XamlGenerator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlSourceGenerator : IIncrementalGenerator
    {
        private const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        private static readonly DiagnosticDescriptor UnknownType = new DiagnosticDescriptor("XAML0001", "Unknown XAML type",
            "Type {0} not found in xmlns {1}", "XamlC", DiagnosticSeverity.Error, true);
        private static readonly string[] Ignored =
        {
            "http://xamarin.com/schemas/2014/forms/design", "http://schemas.openxmlformats.org/markup-compatibility/2006",
            "http://schemas.microsoft.com/expression/blend/2008",
        };

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => new KeyValuePair<string, string>(t.Path, t.GetText(ct)?.ToString()))
                .Collect();
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) => Generate(spc, pair.Left, pair.Right));
        }

        // One source per x:Class whose partial class is compiled; when several .xaml files name it, the one beside a compiled
        // code-behind (X.xaml + X.xaml.cs) wins, else the first by path.
        private static void Generate(SourceProductionContext spc, ImmutableArray<KeyValuePair<string, string>> files, Compilation compilation)
        {
            var parsed = new List<Tuple<string, string, XElement, string>>();
            foreach (var file in files.OrderBy(f => f.Key.Replace('\\', '/'), StringComparer.Ordinal))
            {
                try
                {
                    var root = XDocument.Parse(file.Value ?? "", LoadOptions.SetLineInfo).Root;
                    var className = ((string)root.Attribute(XName.Get("Class", X2009)) ?? (string)root.Attribute(XName.Get("Class", X2006)))?.Trim();
                    if (!string.IsNullOrEmpty(className))
                    {
                        parsed.Add(Tuple.Create(file.Key, className, root, file.Value));
                    }
                }
                catch (Exception)
                {
                }
            }
            foreach (var group in parsed.GroupBy(p => p.Item2))
            {
                spc.CancellationToken.ThrowIfCancellationRequested();
                var type = compilation.Assembly.GetTypeByMetadataName(group.Key);
                if (type == null || type.ContainingType != null || type.IsGenericType || !IsPartial(type))
                {
                    continue;
                }
                var codeBehinds = new HashSet<string>(type.DeclaringSyntaxReferences.Select(r => r.SyntaxTree.FilePath.Replace('\\', '/')));
                var chosen = group.FirstOrDefault(p => codeBehinds.Contains(p.Item1.Replace('\\', '/') + ".cs")) ?? group.First();
                spc.AddSource(group.Key + ".xaml.g.cs", Emit(type, chosen.Item3, chosen.Item4, compilation));
                ReportUnknownTypes(spc, chosen.Item1, chosen.Item3, chosen.Item3, compilation);
            }
        }

        // Each element the run-time loader resolves as a type (all but the root, property elements, x:Array/Null/Static/Type/
        // Reference/Arguments, OnPlatform/OnIdiom/On, StaticResource/DynamicResource and ignored xmlns) must name a type that
        // some referenced assembly holds, as XamlC requires.
        private static void ReportUnknownTypes(SourceProductionContext spc, string path, XElement root, XElement element, Compilation compilation)
        {
            var ns = element.Name.NamespaceName;
            var local = element.Name.LocalName;
            if (Ignored.Contains(ns) || ((string)root.Attribute(XName.Get("Ignorable", Ignored[1])) ?? "").Split(' ')
                .Any(p => p.Length > 0 && root.GetNamespaceOfPrefix(p)?.NamespaceName == ns))
            {
                return;
            }
            var special = ns == X2009 || ns == X2006 ? new[] { "Array", "Null", "Static", "Type", "Reference", "Arguments" }
                : new[] { "OnPlatform", "OnIdiom", "On", "StaticResource", "DynamicResource" };
            var typeArgs = (string)element.Attribute(XName.Get("TypeArguments", X2009)) ?? (string)element.Attribute(XName.Get("TypeArguments", X2006));
            var arity = typeArgs == null ? "" : "`" + typeArgs.Split(',').Length;
            if (element != root && !local.Contains(".") && !special.Contains(local)
                && !Namespaces(ns).Any(n => compilation.GetTypesByMetadataName(n + "." + local + arity).Any()))
            {
                var line = (System.Xml.IXmlLineInfo)element;
                var position = new LinePosition(Math.Max(line.LineNumber - 1, 0), Math.Max(line.LinePosition - 1, 0));
                spc.ReportDiagnostic(Diagnostic.Create(UnknownType, Location.Create(path, default(TextSpan), new LinePositionSpan(position, position)), local, ns));
            }
            foreach (var child in element.Elements())
            {
                ReportUnknownTypes(spc, path, root, child, compilation);
            }
        }

        private static bool IsPartial(INamedTypeSymbol type)
        {
            return type.DeclaringSyntaxReferences.Any(r => r.GetSyntax() is ClassDeclarationSyntax c
                && c.Modifiers.Any(m => m.IsKind(SyntaxKind.PartialKeyword)));
        }

        private static string Emit(INamedTypeSymbol type, XElement root, string xaml, Compilation compilation)
        {
            var fields = new List<KeyValuePair<string, string>>();
            var seen = new HashSet<string>();
            CollectNames(root, compilation, fields, seen, type);
            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated/>");
            sb.AppendLine("#pragma warning disable");
            var ns = type.ContainingNamespace;
            var hasNs = ns != null && !ns.IsGlobalNamespace;
            var indent = hasNs ? "    " : "";
            if (hasNs)
            {
                sb.Append("namespace ").AppendLine(ns.ToDisplayString()).AppendLine("{");
            }
            sb.Append(indent).Append("partial class ").Append(type.Name);
            var rootType = type.BaseType?.SpecialType == SpecialType.System_Object ? ResolveType(root.Name, compilation) : null;
            sb.AppendLine(rootType != null && rootType.TypeKind == TypeKind.Class ? " : global::" + rootType.ToDisplayString() : "");
            sb.Append(indent).AppendLine("{");
            foreach (var f in fields)
            {
                sb.Append(indent).Append("    ").Append(f.Value).Append(' ').Append(Ident(f.Key)).AppendLine(";");
            }
            var hasInit = type.GetMembers("InitializeComponent").OfType<IMethodSymbol>().Any(m => m.Parameters.Length == 0);
            if (!hasInit)
            {
                sb.AppendLine();
                sb.Append(indent).AppendLine("    private void InitializeComponent()");
                sb.Append(indent).AppendLine("    {");
                sb.Append(indent).Append("        global::Xamarin.Forms.Xaml.XamlLoader.Load(this, @\"")
                    .Append(xaml.Replace("\"", "\"\"")).AppendLine("\");");
                foreach (var f in fields)
                {
                    sb.Append(indent).Append("        ").Append(Ident(f.Key)).Append(" = (").Append(f.Value.Substring(f.Value.IndexOf(' ') + 1))
                        .Append(")global::Xamarin.Forms.Xaml.XamlLoader.FindByName(this, \"").Append(f.Key).AppendLine("\");");
                }
                sb.Append(indent).AppendLine("    }");
            }
            sb.Append(indent).AppendLine("}");
            if (hasNs)
            {
                sb.AppendLine("}");
            }
            return sb.ToString();
        }

        private static void CollectNames(XElement element, Compilation compilation, List<KeyValuePair<string, string>> fields,
            HashSet<string> seen, INamedTypeSymbol owner)
        {
            var local = element.Name.LocalName;
            if (local == "DataTemplate" || local == "ControlTemplate")
            {
                return;
            }
            var name = (string)element.Attribute(XName.Get("Name", X2009)) ?? (string)element.Attribute(XName.Get("Name", X2006));
            if (!local.Contains(".") && name != null && SyntaxFacts.IsValidIdentifier(name) && name != owner.Name && seen.Add(name) && !HasMember(owner, name))
            {
                var t = ResolveType(element.Name, compilation);
                var modifier = ((string)element.Attribute(XName.Get("FieldModifier", X2009)) ?? "private").ToLowerInvariant();
                modifier = modifier == "notpublic" ? "internal" : modifier == "public" || modifier == "internal" || modifier == "protected" ? modifier : "private";
                fields.Add(new KeyValuePair<string, string>(name, modifier + " " + (t == null ? "object" : t.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat))));
            }
            foreach (var child in element.Elements())
            {
                CollectNames(child, compilation, fields, seen, owner);
            }
        }

        private static bool HasMember(INamedTypeSymbol type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.GetMembers(name).Any(m => SymbolEqualityComparer.Default.Equals(t, type) || m.DeclaredAccessibility != Accessibility.Private))
                {
                    return true;
                }
            }
            return false;
        }

        private static string Ident(string name)
        {
            return SyntaxFacts.GetKeywordKind(name) != SyntaxKind.None ? "@" + name : name;
        }

        private static INamedTypeSymbol ResolveType(XName name, Compilation compilation)
        {
            foreach (var ns in Namespaces(name.NamespaceName))
            {
                var full = ns + "." + name.LocalName;
                var t = compilation.GetTypeByMetadataName(full) ?? compilation.GetTypesByMetadataName(full).FirstOrDefault();
                if (t != null && compilation.IsSymbolAccessibleWithin(t, compilation.Assembly))
                {
                    return t;
                }
            }
            return null;
        }

        private static IEnumerable<string> Namespaces(string xmlns)
        {
            if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal) || xmlns.StartsWith("using:", StringComparison.Ordinal))
            {
                var rest = xmlns.Substring(xmlns.IndexOf(':') + 1);
                var semi = rest.IndexOf(';');
                return new[] { (semi < 0 ? rest : rest.Substring(0, semi)).Trim() };
            }
            switch (xmlns)
            {
                case "http://xamarin.com/schemas/2014/forms":
                    return new[] { "Xamarin.Forms", "Xamarin.Forms.Maps", "Xamarin.Forms.Shapes" };
                case "http://xamarin.com/schemas/2020/toolkit":
                    return new[] { "UI.Views", "Effects", "Behaviors", "Converters", "Markup", "ObjectModel", "Extensions" }
                        .Select(s => "Xamarin.CommunityToolkit." + s);
                case "http://prismlibrary.com":
                    return new[] { "Prism.Mvvm", "Prism.Navigation", "Prism.Behaviors", "Prism.Navigation.Xaml", "Prism.Services.Dialogs", "Prism.Ioc" };
                case X2006:
                case X2009:
                    return new[] { "System" };
            }
            return new string[0];
        }
    }
}
