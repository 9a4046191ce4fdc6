/*
 * Maps the names of public, non-generic value types in the System namespace of the core library,
 * plus String, to their Type, ignoring case. "int32" gives Int32, while "int" or unknown names
 * give null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renlerio.Core.Cache
{
    public static class TypeCache
    {
        static readonly Dictionary<string, Type> TypeLookup = LoadTypeLookup();

        static Dictionary<string, Type> LoadTypeLookup()
        {
            Dictionary<string, Type> lookup = Assembly.GetAssembly(typeof(string))
                .GetTypes()
                .Where(t => t.IsPublic && t.IsValueType && !t.IsGenericType && t.Namespace == "System")
                .ToDictionary(t => t.Name, t => t, StringComparer.OrdinalIgnoreCase);

            // String is a reference type, so the filter above leaves it out.
            lookup.Add(nameof(String), typeof(string));

            return lookup;
        }

        public static Type GetType(string typeName)
        {
            if (!TypeLookup.TryGetValue(typeName, out var type))
            {
                return null;
            }

            return type;
        }
    }
}
