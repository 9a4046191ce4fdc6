/*
 * Exposes SimpleTypeConverter.IsSubclassOfRawGeneric as an extension on the type being checked.
 */
using System;
using Renlerio.Core.Serialization.Converters;

namespace Renlerio.Core.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsSubclassOfRawGeneric(this Type toCheck, Type generic)
        {
            // The arguments are swapped because the converter takes the generic definition first.
            return SimpleTypeConverter.IsSubclassOfRawGeneric(generic, toCheck);
        }
    }
}
