/*
 * Makes Newtonsoft read every public string property through a value provider that turns null into
 * "", while other properties keep the default handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JaldeZo.Helpers
{
    /// <summary>
    /// A contract resolver that writes string properties that are null as empty strings.
    /// </summary>
    public class NullToEmptyStringResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            // Builds the list from the type's public properties by reflection instead of from the
            // base's member list, then lets the base configure each one.
            return type.GetProperties()
                .Select(p =>
                {
                    var jp = base.CreateProperty(p, memberSerialization);
                    if (p.PropertyType == typeof(string))
                        jp.ValueProvider = new NullToEmptyStringValueProvider(p);
                    return jp;
                }).ToList();
        }

        class NullToEmptyStringValueProvider : IValueProvider
        {
            readonly PropertyInfo _memberInfo;

            public NullToEmptyStringValueProvider(PropertyInfo memberInfo)
            {
                _memberInfo = memberInfo;
            }

            public object GetValue(object target)
            {
                // Because "" is not null, NullValueHandling.Ignore no longer drops these strings:
                // Name = null is written as "Name": "".
                return _memberInfo.GetValue(target) ?? "";
            }

            public void SetValue(object target, object value)
            {
                // Read-only properties are skipped during deserialization rather than throwing.
                if (_memberInfo.CanWrite)
                    _memberInfo.SetValue(target, value);
            }
        }
    }
}
