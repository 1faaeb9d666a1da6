// Stand-in for Xamarin.Forms: the XAML support types shared by the app's code and the XAML loader (markup extensions, attributes, type converters).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type)
        {
            ConverterTypeName = type.AssemblyQualifiedName;
            ConverterType = type;
        }

        public TypeConverterAttribute(string typeName)
        {
            ConverterTypeName = typeName;
            ConverterType = Type.GetType(typeName);
        }

        public string ConverterTypeName { get; }
        public Type ConverterType { get; }
    }

    public abstract class TypeConverter
    {
        public virtual bool CanConvertFrom(Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public virtual object ConvertFromInvariantString(string value)
        {
            throw new NotSupportedException();
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }

        public PreserveAttribute(bool allMembers, bool conditional)
        {
            AllMembers = allMembers;
            Conditional = conditional;
        }

        public bool AllMembers;
        public bool Conditional;
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportFontAttribute : Attribute
    {
        public ExportFontAttribute(string fontFileName)
        {
            FontFileName = fontFileName;
        }

        public string FontFileName { get; }
        public string Alias { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName)
        {
            EffectType = effectType;
            UniqueName = uniqueName;
        }

        public Type EffectType { get; }
        public string UniqueName { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name)
        {
            ShortName = name;
        }

        public string ShortName { get; }
    }
}

namespace Xamarin.Forms.Internals
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }

        public PreserveAttribute(bool allMembers, bool conditional)
        {
            AllMembers = allMembers;
            Conditional = conditional;
        }

        public bool AllMembers;
        public bool Conditional;
    }
}

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }

    public interface IXamlTypeResolver
    {
        Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);
        bool TryResolve(string qualifiedTypeName, out Type type);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AcceptEmptyServiceProviderAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [Flags]
    public enum XamlCompilationOptions { Skip = 1 << 0, Compile = 1 << 1 }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        /// <summary>
        /// This stub's parameter lacks [CallerFilePath], so a bare [XamlFilePath] leaves FilePath
        /// empty here, unlike Xamarin.Forms, where the compiler fills in the path of the source
        /// file that carries the attribute.
        /// </summary>
        public XamlFilePathAttribute(string filePath = "")
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message)
        {
        }

        public XamlParseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    // Finds the TypeConverter a type (or a property) names through [TypeConverter].
    public static class TypeConversion
    {
        private static readonly Dictionary<Type, TypeConverter> Cache = new Dictionary<Type, TypeConverter>();

        public static TypeConverter FindConverter(MemberInfo member)
        {
            TypeConverterAttribute a = member?.GetCustomAttribute<TypeConverterAttribute>();
            return a?.ConverterType == null ? null : (TypeConverter)Activator.CreateInstance(a.ConverterType);
        }

        public static TypeConverter FindConverter(Type type)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(type, out TypeConverter converter))
                {
                    TypeConverterAttribute a = type.GetCustomAttribute<TypeConverterAttribute>();
                    converter = a?.ConverterType != null && typeof(TypeConverter).IsAssignableFrom(a.ConverterType)
                        ? (TypeConverter)Activator.CreateInstance(a.ConverterType) : null;
                    Cache[type] = converter;
                }
                return converter;
            }
        }
    }
}

namespace Xamarin.Forms.Xaml.Internals
{
    // The services a markup extension is given while the XAML loader builds a page.
    public class XamlServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void Add(Type type, object service)
        {
            _services[type] = service;
        }

        public object GetService(Type serviceType)
        {
            return _services.TryGetValue(serviceType, out object service) ? service : null;
        }
    }

    public class SimpleValueTargetProvider : IProvideValueTarget, IRootObjectProvider
    {
        public SimpleValueTargetProvider(object targetObject, object targetProperty, object rootObject)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
            RootObject = rootObject;
        }

        public object TargetObject { get; }
        public object TargetProperty { get; }
        public object RootObject { get; }
    }
}

namespace Xamarin.Forms.StyleSheets
{
    public sealed class StyleSheet
    {
        /// <summary>
        /// This stub ignores the stylesheet text and returns an empty StyleSheet with no rules,
        /// unlike Xamarin.Forms, which parses the CSS text into style rules and throws on malformed
        /// input.
        /// </summary>
        public static StyleSheet FromString(string stylesheet)
        {
            return new StyleSheet();
        }
    }
}
