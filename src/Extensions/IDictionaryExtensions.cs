/*
 * Returns the value for a key, first storing a new TValue when the key is absent, so later calls
 * return that same instance.
 */
using System.Collections.Generic;

namespace Renlerio.Core.Extensions
{
    public static class IDictionaryExtensions
    {
        public static TValue GetOrCreateEntry<TKey, TValue>(this IDictionary<TKey, TValue> values, TKey key) where TValue : new()
        {
            if (!values.TryGetValue(key, out TValue value))
            {
                value = new TValue();
                values[key] = value;
            }

            return value;
        }
    }
}
