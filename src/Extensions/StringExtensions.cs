using System;
using System.ComponentModel;
using System.Globalization;

namespace Renlerio.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Converts the text to T with the type's own converter, e.g. a claim value to a Guid.
        /// </summary>
        public static T ConvertTo<T>(this string value)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
        }

        /// <summary>
        /// Upper-cases the first character, so "name" gives "Name"; throws on null.
        /// </summary>
        public static string ToPascalCase(this string value)
        {
            return value.Length == 0 ? value : char.ToUpperInvariant(value[0]) + value.Substring(1);
        }

        /// <summary>
        /// Lower-cases the first character, so "FirstName" gives "firstName"; throws on null.
        /// </summary>
        public static string ToCamelCase(this string value)
        {
            return value.Length == 0 ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);
        }

        public static bool IsGUID(this string value)
        {
            return Guid.TryParse(value, out _);
        }

        public static bool IsNumeric(this string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out _);
        }
    }
}
