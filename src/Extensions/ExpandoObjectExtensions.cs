/*
 * Sets members on an ExpandoObject through its IDictionary view. AddProperty overwrites an
 * existing name where a plain Add would throw, and AddProperties copies every key of an Expander
 * through AddProperty.
 */
using System.Collections.Generic;
using System.Dynamic;
using Renlerio.Core.Models;

namespace Renlerio.Core.Extensions
{
    public static class ExpandoObjectExtensions
    {
        public static void AddProperty(this ExpandoObject expando, string propertyName, object propertyValue)
        {
            IDictionary<string, object> expandoDict = expando;

            if (expandoDict.ContainsKey(propertyName))
                expandoDict[propertyName] = propertyValue;
            else
                expandoDict.Add(propertyName, propertyValue);
        }

        public static void AddProperties(this ExpandoObject expando, Expander expander)
        {
            foreach (string key in expander.Keys)
            {
                expander.TryGetValue(key, out var value);
                expando.AddProperty(key, value);
            }
        }
    }
}
