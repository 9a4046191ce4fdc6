/*
 * Keeps per-type reflection results for public instance properties and implemented interfaces in
 * two static dictionaries, each guarded by a lock on itself. Each type is scanned only the first
 * time it is asked for. Property names are matched case-insensitively. When a derived type hides a
 * base property with new, both share a name, and IsHidingMember makes the hiding one win.
 * GetProperty resolves a name, or a property lambda, through the same cache and returns null when
 * the name is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Renlerio.Core.Extensions;

namespace Renlerio.Core.Cache
{
    public static class PropertyCache
    {
        static readonly Dictionary<Type, Dictionary<string, PropertyInfo>> Properties = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
        static readonly Dictionary<Type, Dictionary<string, Type>> Interfaces = new Dictionary<Type, Dictionary<string, Type>>();

        public static Dictionary<string, PropertyInfo> GetProperties(Type type)
        {
            // Building the map calls IsHidingMember, which looks up the base type through
            // GetProperty and so takes this lock again on the same thread. Monitor locks allow
            // that re-entry.
            lock (Properties)
            {
                Dictionary<string, PropertyInfo> result;

                if (!Properties.TryGetValue(type, out result))
                {
                    // Reflection returns both the hiding and the hidden property under one name,
                    // so they are grouped first to avoid duplicate keys. Sorting by descending
                    // true-before-false keeps the hiding property.
                    result = type
                        .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .GroupBy(x => x.Name)
                        .ToDictionary(x => x.Key, x => x.OrderByDescending(p => p.IsHidingMember()).First(), StringComparer.OrdinalIgnoreCase);

                    Properties.Add(type, result);
                }

                return result;
            }
        }

        public static Dictionary<string, Type> GetInterfaces(Type type)
        {
            lock (Interfaces)
            {
                Dictionary<string, Type> result;

                if (!Interfaces.TryGetValue(type, out result))
                {
                    // Grouped by name because two interfaces can share one, such as IComparable<int>
                    // and IComparable<string>; the first of them is kept.
                    result = type
                        .GetInterfaces()
                        .GroupBy(x => x.Name)
                        .ToDictionary(x => x.Key, x => x.First());

                    Interfaces.Add(type, result);
                }

                return result;
            }
        }

        public static PropertyInfo GetProperty(Type type, string propertyName)
        {
            PropertyInfo property;

            GetProperties(type).TryGetValue(propertyName, out property);

            return property;
        }

        public static PropertyInfo GetProperty<TModel>(Expression<Func<TModel, object>> property)
        {
            var name = property.GetPropertyName();

            return GetProperty(typeof(TModel), name);
        }

        /// <summary>
        /// True when the base type has a same-named property whose getter traces back to a
        /// different original declaration, as with new. An override shares its base getter's base
        /// definition, so it yields false.
        /// </summary>
        static bool IsHidingMember(this PropertyInfo self)
        {
            if (self.DeclaringType != null)
            {
                var baseType = self.DeclaringType.BaseType;
                if (baseType != null)
                {
                    var parent = GetProperty(baseType, self.Name);
                    if (parent == null)
                    {
                        return false;
                    }

                    if (parent.DeclaringType == self.DeclaringType)
                    {
                        return false;
                    }

                    var parentProperty = parent.GetGetMethod().GetBaseDefinition();
                    var property = self.GetGetMethod().GetBaseDefinition();

                    return parentProperty.DeclaringType != property.DeclaringType;
                }
            }

            return false;
        }
    }
}
